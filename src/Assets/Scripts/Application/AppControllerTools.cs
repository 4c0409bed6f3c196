/*
 * Holds persistent player progress and the app-wide context. GameContext writes its fields to
 * PlayerPrefs under fixed keys and reads them back, using 0 defaults. AppControllerContext loads
 * the Resources configuration, the version text, options and saved progress in that order, then
 * switches audio to Menu mode. It also tracks the current game type, difficulty mode and second
 * character for the session.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using static EpisodeController;

public class GameContext
{
    public bool gameStarted;
    public bool tutorialFinished;
    public int pistolUpgrade;
    public int shotgunUpgrade;
    public int grenadeLauncherUpgrade;
    public int machinegunUpgrade;
	public int upgradePoints;
    /// <summary>
    /// Stored as a count under MissionsCount plus one DecidedMission{i} key per entry, so entry 2
    /// goes to DecidedMission2.
    /// </summary>
    public int[] decidedMissions = new int[0];
	public int xp;

	public int playerSkin;
	public int predatorSkin;
	public int missionsCompleted;

    public void Save()
    {
        PlayerPrefs.SetInt("GameStarted", gameStarted ? 1 : 0);
        PlayerPrefs.SetInt("TutorialFinished", tutorialFinished ? 1 : 0);
        PlayerPrefs.SetInt("PistolUpgrade", pistolUpgrade);
        PlayerPrefs.SetInt("ShotgunUpgrade", shotgunUpgrade);
        PlayerPrefs.SetInt("GrenadeLauncherUpgrade", grenadeLauncherUpgrade);
        PlayerPrefs.SetInt("MachineGunUpgrade", machinegunUpgrade);
		PlayerPrefs.SetInt("UpgradePoints", upgradePoints);
        PlayerPrefs.SetInt("MissionsCount", decidedMissions.Length);
		PlayerPrefs.SetInt("MissionsCompleted", missionsCompleted);
		PlayerPrefs.SetInt("XP", xp);


		for (int i = 0; i < decidedMissions.Length; ++i)
        {
            PlayerPrefs.SetInt("DecidedMission" + i, decidedMissions[i]);
        }
    }

    public void Load()
    {
        gameStarted = PlayerPrefs.GetInt("GameStarted", 0) == 1;
        tutorialFinished = PlayerPrefs.GetInt("TutorialFinished", 0) == 1;
        pistolUpgrade = PlayerPrefs.GetInt("PistolUpgrade", 0);
        shotgunUpgrade = PlayerPrefs.GetInt("ShotgunUpgrade", 0);
        grenadeLauncherUpgrade = PlayerPrefs.GetInt("GrenadeLauncherUpgrade", 0);
        machinegunUpgrade = PlayerPrefs.GetInt("MachineGunUpgrade", 0);
		upgradePoints = PlayerPrefs.GetInt("UpgradePoints", 0);
		missionsCompleted = PlayerPrefs.GetInt("MissionsCompleted", 0);
		xp = PlayerPrefs.GetInt("XP", 0);
        int missionsCount = PlayerPrefs.GetInt("MissionsCount", 0);
        // The array size comes from the saved count, and any missing entry key reads as 0.
        decidedMissions = new int[missionsCount];
        for (int i = 0; i < missionsCount; ++i)
        {
            decidedMissions[i] = PlayerPrefs.GetInt("DecidedMission" + i, 0);
        }
    }
}

public class AppControllerContext : AppControllerBase
{
    public enum GameModeE
    {
        Normal,
        Hard,
        CoopEasy
    }

    public enum GameTypeE
    {
        Single,
        Multiplayer
    }

	public GameTypeE CurrentGameType = GameTypeE.Single;
	public GameModeE CurrentGameMode = GameModeE.Normal;
	public CharacterTypeE secondCharacterType = CharacterTypeE.None;
	/// <summary>
	/// True when the game started from multiplayer, meaning co-op where no GameMode is selected.
	/// </summary>
	public bool customChangeGameType = false; // if game started from multy - we in co-op -> no selecting GameMode

	public GameContext currentContext { get; private set; }
    public Options options { get; private set; }
    public Configuration config { get; private set; }
	public string Version { get; set; }
    
    public void Init()
    {
        LoadConfiguration();
        LoadOptions();
        LoadGameContext();
        // Audio switches to menu mode only after options and context are loaded.
        AppController.instance.audio.SwitchAudioMode(AppControllerAudio.AudioMode.Menu);
    }

    private void LoadConfiguration()
    {
        config = Resources.Load<Configuration>("Configuration");
		// Reads the TextAsset named version from Resources and uses its text as the version
		// string.
		Version = (Resources.Load("version") as TextAsset).ToString();
		Debug.Log("application version" + Version);
    }

    private void LoadGameContext()
    {
        currentContext = new GameContext();
        currentContext.Load();
    }

    /// <summary>
    /// Replaces progress with defaults and writes them straight to PlayerPrefs, so the next Load
    /// sees a fresh game.
    /// </summary>
    public void ResetGameContext()
    {
        currentContext = new GameContext();
        currentContext.Save();
    }

    public bool IsSaveGameAvailable()
    {
        return currentContext.gameStarted;
    }

    private void LoadOptions()
    {
        options = new Options();
        options.Load();
    }

    public void UpdateCurrentGameMode(int difficulty)
    {
		// Clamping to 0..1 limits this to Normal or Hard; for example 5 becomes Hard and CoopEasy
		// cannot be chosen here.
		difficulty = Mathf.Clamp(difficulty, 0, 1);
		CurrentGameMode = (GameModeE)difficulty;
    }

	public void ResetGameMode()
	{
		CurrentGameMode = GameModeE.Normal;
	}
}
