// Stand-in of Steamworks.NET's SteamUserStats and SteamRemoteStorage: the user's stats, achievements and cloud files kept in memory.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        // What Steam holds for the user; tests may read them.
        public static readonly Dictionary<string, int> Stats = new Dictionary<string, int>();
        public static readonly HashSet<string> Achievements = new HashSet<string>();

        public static bool RequestCurrentStats()
        {
            if (!SteamAPI.s_Initialized) return false;
            SteamAPI.Post(new UserStatsReceived_t { m_eResult = EResult.k_EResultOK });
            return true;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            // Stats can be read here without first waiting for the RequestCurrentStats callback,
            // which Steamworks requires.
            pData = 0;
            lock (Stats) return SteamAPI.s_Initialized && Stats.TryGetValue(pchName, out pData);
        }

        public static bool SetStat(string pchName, int nData)
        {
            if (!SteamAPI.s_Initialized) return false;
            lock (Stats) Stats[pchName] = nData;
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            // An unknown achievement name still returns true here; Steamworks returns false.
            lock (Achievements) pbAchieved = SteamAPI.s_Initialized && Achievements.Contains(pchName);
            return SteamAPI.s_Initialized;
        }

        public static bool SetAchievement(string pchName)
        {
            if (!SteamAPI.s_Initialized) return false;
            lock (Achievements) Achievements.Add(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            // No UserStatsStored_t callback is posted here, unlike Steamworks.
            if (!SteamAPI.s_Initialized) return false;
            return true;
        }
    }

    public static class SteamRemoteStorage
    {
        public static readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();

        public static bool FileExists(string pchFile)
        {
            lock (Files) return SteamAPI.s_Initialized && Files.ContainsKey(pchFile);
        }

        public static int GetFileSize(string pchFile)
        {
            lock (Files) return SteamAPI.s_Initialized && Files.TryGetValue(pchFile, out byte[] data) ? data.Length : 0;
        }

        public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead)
        {
            lock (Files)
            {
                if (!SteamAPI.s_Initialized || !Files.TryGetValue(pchFile, out byte[] data)) return 0;
                int n = Math.Min(cubDataToRead, data.Length);
                Array.Copy(data, pvData, n);
                return n;
            }
        }

        public static bool FileWrite(string pchFile, byte[] pvData, int cubData)
        {
            if (!SteamAPI.s_Initialized) return false;
            var data = new byte[cubData];
            Array.Copy(pvData, data, cubData);
            lock (Files) Files[pchFile] = data;
            return true;
        }
    }
}
