/*
 * Copies StatsAndAchievements' public int fields whose names start with Num to and from Steam
 * stats of the same names. It also stores the kill-all level numbers and hidden task names as
 * lines of a UTF-8 file in Steam remote storage. Init must run first: it registers this object as
 * UserStats.Instance and reloads both sets from that file. Save writes the whole file back.
 */
using System.Linq;
using System.Reflection;
using System.Text;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.Controllers.Misc;
using Steamworks;

// The player's stats on Steam: the achievement counters as Steam stats (named like the Num* fields)
// and the unique kill-all levels and hidden tasks in a Steam Cloud file.
public class SteamStats : UserStats
{
    private const string FileName = "userstats.txt";

    /// <summary>
    /// Found once by reflection; a field's name is used unchanged as the Steam stat name.
    /// </summary>
    private static readonly FieldInfo[] counters = typeof(StatsAndAchievements)
        .GetFields(BindingFlags.Public | BindingFlags.Instance)
        .Where(f => f.FieldType == typeof(int) && f.Name.StartsWith("Num"))
        .ToArray();

    private static SteamStats instance;

    public static new SteamStats Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SteamStats();
            }
            return instance;
        }
    }

    public void Init()
    {
        UserStats.Instance = this;
        // Cleared first, so a repeated Init replaces the sets instead of merging them; with no
        // file, both stay empty.
        killAllLevels.Clear();
        hiddenTasks.Clear();
        if (!SteamRemoteStorage.FileExists(FileName))
        {
            return;
        }
        byte[] data = new byte[SteamRemoteStorage.GetFileSize(FileName)];
        // Only the bytes actually read are decoded.
        int read = SteamRemoteStorage.FileRead(FileName, data, data.Length);
        foreach (string line in Encoding.UTF8.GetString(data, 0, read).Split('\n'))
        {
            int level;
            // A "K:" line whose number does not parse, the empty line after the final newline, and
            // any other text are all skipped.
            if (line.StartsWith("K:") && int.TryParse(line.Substring(2), out level))
            {
                killAllLevels.Add(level);
            }
            else if (line.StartsWith("H:"))
            {
                hiddenTasks.Add(line.Substring(2));
            }
        }
    }

    public void ReadStats(StatsAndAchievements stats)
    {
        foreach (FieldInfo field in counters)
        {
            int value;
            // A stat Steam cannot return leaves the field's current value unchanged.
            if (SteamUserStats.GetStat(field.Name, out value))
            {
                field.SetValue(stats, value);
            }
        }
    }

    public void WriteStats(StatsAndAchievements stats)
    {
        foreach (FieldInfo field in counters)
        {
            // SetStat updates Steam's local copy; no StoreStats call is made here.
            SteamUserStats.SetStat(field.Name, (int)field.GetValue(stats));
        }
    }

    protected override void Save()
    {
        var text = new StringBuilder();
        foreach (int level in killAllLevels)
        {
            // One "K:" or "H:" line per entry, the format Init reads back.
            text.Append("K:").Append(level).Append('\n');
        }
        foreach (string task in hiddenTasks)
        {
            text.Append("H:").Append(task).Append('\n');
        }
        byte[] data = Encoding.UTF8.GetBytes(text.ToString());
        SteamRemoteStorage.FileWrite(FileName, data, data.Length);
    }
}
