/*
 * Loads user settings from an INI file and pushes them into the Unity screen, quality and
 * post-processing settings and into the app's audio, language and game mode. It also writes them
 * back and supplies localized option lists for the settings UI. LoadFields prefers the saved copy
 * under Application.persistentDataPath and falls back to the bundled "UserSettings" resource. It
 * clamps the float values into 0..1 and stores everything in a single OptionsValues instance that
 * ApplyOptions then applies. Load must run before any list getter, since Load is what fills the
 * localized lists those getters read.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using Ui;
using System.Collections.Generic;

public class Options
{
    /// <summary>
    /// Save and LoadFields both combine this name with Application.persistentDataPath, so a saved
    /// file takes precedence over the bundled resource on the next load.
    /// </summary>
    private static readonly string OPTIONS_SAVE_FILE_NAME = "UserSettings.txt";

    public static readonly float DEFAULT_MASTER_VOLUME = 1.0f;
    public static readonly float DEFAULT_MUSIC_VOLUME = 1.0f;
    public static readonly float DEFAULT_SOUND_VOLUME = 1.0f;
    public static readonly float DEFAULT_VOICE_VOLUME = 1.0f;

    /// <summary>
    /// Integer flags act as booleans: ApplyOptions treats mute == 1 as muted and postprocess == 1
    /// as enabled, and any other value counts as off.
    /// </summary>
    public static readonly int DEFAULT_MUTE = 0;
    public static readonly int DEFAULT_SUBTITLES = 1;
    public static readonly string DEFAULT_LANGUAGE = "English";
    public static readonly int DEFAULT_AVAILABLE_ACTIONS_HELP = 1;
    public static readonly int DEFAULT_GAMEPAD_VIBRATION = 1;
    public static readonly int DEFAULT_POSTPROCESS = 1;
    public static readonly float DEFAULT_BRIGHTNESS_MOD = 1.0f;
    public static readonly int DEFAULT_DIFFICULTY = 0;
    /// <summary>
    /// Screen mode 0 means fullscreen: ApplyOptions passes screenMode == 0 to Screen.SetResolution,
    /// and InitDefaults maps Screen.fullScreen to 0.
    /// </summary>
    public static readonly int DEFAULT_SCREENMODE = 0;
    public static readonly int DEFAULT_VSYNC = 0;


    /// <summary>
    /// Live settings, replaced by reference in LoadFields and ApplyOptions; an OptionsValues passed
    /// to ApplyOptions becomes this instance, so later edits to that object change the live
    /// settings too.
    /// </summary>
    public OptionsValues values;
    /// <summary>
    /// GetCurrentLanguageIndex returns a position in this list, so its order decides which index
    /// the UI sees for each language.
    /// </summary>
    private List<string> avalableLanguageList = new List<string>() {
        "English",
        "Polish",
        "Russian",
        "German",
        "French",
        "Spanish",
        "PortugueseBrazilian",
        "ChineseSimplified",
        "Japanese",
        "Korean"
    };
    /// <summary>
    /// Filled only by Load; before that, GetScreenModesAsStringList returns an empty list. Entry 0
    /// is fullscreen and entry 1 is windowed, matching screenMode.
    /// </summary>
    private List<DynamicLocalizedString> windowModeList = new List<DynamicLocalizedString>();
    private List<DynamicLocalizedString> onOffModeList = new List<DynamicLocalizedString>();
    /// <summary>
    /// Entries 0, 1 and 2 are addressed by index in the single-player and coop difficulty getters,
    /// so Load must add them in this order.
    /// </summary>
    private List<DynamicLocalizedString> difficultyModeList = new List<DynamicLocalizedString>();


    /// <summary>
    /// These section and key names form the on-disk format; if one changes, entries already saved
    /// under the old name are no longer read and fall back to their defaults.
    /// </summary>
    private static readonly string VIDEO_SECTION = "VIDEO";
    private static readonly string AUDIO_SECTION = "AUDIO";
    private static readonly string INPUT_SECTION = "INPUT";
    private static readonly string GAMEPLAY_SECTION = "GAMEPLAY";
    private static readonly string RESOLUTION_KEY = "resolution";
    private static readonly string SCREENMODE_KEY = "screenmode";
    private static readonly string VSYNC_KEY = "vsync";
    private static readonly string BRIGHTNESS_KEY = "brightness";
    private static readonly string POSTPROCESS_KEY = "postprocess";

    private static readonly string MASTER_VOLUME_KEY = "mastervolume";
    private static readonly string MUSIC_KEY = "music";
    private static readonly string SOUND_KEY = "sound";
    private static readonly string VOICE_KEY = "voice";

    private static readonly string MUTE_KEY = "mute";
    private static readonly string SUBTITLES_KEY = "subtitles";
    private static readonly string LANGUAGE_KEY = "language";

    private static readonly string PLAYER_INPUT_KEY = "playerInputKey";
    private static readonly string PLAYER_INPUT_VAL = "playerInputVal";


    private static readonly string GAMEPLAY_AVAILBLE_ACTIONS_KEY = "availableActionsHelp";
    private static readonly string GAMEPLAY_GAMEPAD_VIBRATION_KEY = "gamepadVibration";
    private static readonly string GAMEPLAY_DIFFICULTY_MODE_KEY = "difficulty";
    private static readonly string GAMEPLAY_PLAYER1_INVERT_Y = "player1InvertY";
    private static readonly string GAMEPLAY_PLAYER1_INVERT_X = "player1InvertX";
    private static readonly string GAMEPLAY_PLAYER2_INVERT_Y = "player2InvertY";
    private static readonly string GAMEPLAY_PLAYER2_INVERT_X = "player2InvertX";

    /// <summary>
    /// Looked up once on the first UpdateBrightness call and cached; it stays null if no camera is
    /// found.
    /// </summary>
    private PostProcessingBehaviour postProcessingBehaviour;

    /// <summary>
    /// Plain value holder for every setting. Save and LoadFields map each field to one INI key, so
    /// a new field also needs handling there, in CloneValues and in InitDefaults.
    /// </summary>
    public class OptionsValues
    {
        public float masterVolume;
        public float musicVolume;
        public float effectsVolume;
        public float voiceVolume;
        public int mute;
        public int subtitles;
        public string language;

        public string resolution;
        public int screenMode;
        public int vsync;
        public float brightness;
        public int postprocess;

        public string playerInputKey;
        public string playerInputVal;
        public int availableActionsHelp;
        public int gamepadVibration;
        public int difficulty;
        public int player1InverY;
        public int player1InverX;
        public int player2InverY;
        public int player2InverX;

        public OptionsValues()
        {
        }

        /// <summary>
        /// Copies field by field. All fields are numbers or strings, and strings are immutable, so
        /// editing the clone never changes the original.
        /// </summary>
        public static OptionsValues CloneValues(OptionsValues old)
        {
            OptionsValues ret = new OptionsValues();

            ret.masterVolume = old.masterVolume;
            ret.musicVolume = old.musicVolume;
            ret.effectsVolume = old.effectsVolume;
            ret.voiceVolume = old.voiceVolume;
            ret.mute = old.mute;
            ret.subtitles = old.subtitles;
            ret.language = old.language;

            ret.resolution = old.resolution;
            ret.screenMode = old.screenMode;
            ret.vsync = old.vsync;
            ret.brightness = old.brightness;
            ret.postprocess = old.postprocess;
            ret.playerInputKey = old.playerInputKey;
            ret.playerInputVal = old.playerInputVal;
            ret.availableActionsHelp = old.availableActionsHelp;
            ret.gamepadVibration = old.gamepadVibration;
            ret.difficulty = old.difficulty;
            ret.player1InverY = old.player1InverY;
            ret.player1InverX = old.player1InverX;
            ret.player2InverY = old.player2InverY;
            ret.player2InverX = old.player2InverX;

            return ret;
        }
    }

    public Options()
    {
    }

    /// <summary>
    /// LoadFields must run before ApplyOptions, since ApplyOptions reads the freshly loaded values.
    /// The localized lists are built after that.
    /// </summary>
    public void Load()
    {
        LoadFields();
        ApplyOptions(values);

        windowModeList.Add(new DynamicLocalizedString(LocalizationStrings.OPTIONS_VIDEO_WINDOWMODE_FULLSCREEN, LocalizationStrings.Category_UI));
        windowModeList.Add(new DynamicLocalizedString(LocalizationStrings.OPTIONS_VIDEO_WINDOWMODE_WINDOWED, LocalizationStrings.Category_UI));

        onOffModeList.Add(new DynamicLocalizedString(LocalizationStrings.OPTIONS_ON_OFF, LocalizationStrings.Category_UI));
        onOffModeList.Add(new DynamicLocalizedString(LocalizationStrings.OPTIONS_ON_MODE, LocalizationStrings.Category_UI));

        difficultyModeList.Add(new DynamicLocalizedString(LocalizationStrings.OPTIONS_DIFFICULTY_MEDIUM, LocalizationStrings.Category_UI));
        difficultyModeList.Add(new DynamicLocalizedString(LocalizationStrings.OPTIONS_DIFFICULTY_HARD, LocalizationStrings.Category_UI));
        difficultyModeList.Add(new DynamicLocalizedString(LocalizationStrings.OPTIONS_DIFFICULTY_COOPEASY, LocalizationStrings.Category_UI));
    }

    /// <summary>
    /// Builds defaults from constants plus the current window: resolution becomes Screen.width +
    /// "x" + Screen.height, for example "1920x1080".
    /// </summary>
    private void InitDefaults()
    {
        values = new OptionsValues();
        values.masterVolume = DEFAULT_MASTER_VOLUME;
        values.musicVolume = DEFAULT_MUSIC_VOLUME;
        values.effectsVolume = DEFAULT_SOUND_VOLUME;
        values.voiceVolume = DEFAULT_VOICE_VOLUME;
        values.mute = DEFAULT_MUTE;
        values.subtitles = DEFAULT_SUBTITLES;
        values.language = DEFAULT_LANGUAGE;
        values.resolution = Screen.width + "x" + Screen.height;

        values.screenMode = Screen.fullScreen ? 0 : 1;

        values.vsync = DEFAULT_VSYNC;
        values.brightness = DEFAULT_BRIGHTNESS_MOD;
        values.availableActionsHelp = DEFAULT_AVAILABLE_ACTIONS_HELP;
        values.gamepadVibration = DEFAULT_GAMEPAD_VIBRATION;
        values.difficulty = DEFAULT_DIFFICULTY;
        values.player1InverY = 0;
        values.player1InverX = 0;
        values.player2InverY = 0;
        values.player2InverX = 0;
    }

    /// <summary>
    /// Logs the values, then writes every field of values into the persistent file under its
    /// section and key.
    /// </summary>
    public void Save()
    {
        PrintValues();

        string ini = System.IO.Path.Combine(Application.persistentDataPath, OPTIONS_SAVE_FILE_NAME);

        // open
        INIParser ini2 = new INIParser();
        ini2.Open(ini);

        ini2.WriteValue(VIDEO_SECTION, RESOLUTION_KEY, values.resolution);
        ini2.WriteValue(VIDEO_SECTION, SCREENMODE_KEY, values.screenMode);
        ini2.WriteValue(VIDEO_SECTION, VSYNC_KEY, values.vsync);
        // Floats are written through the double overload, which matches how LoadFields reads them
        // back as double before casting to float.
        ini2.WriteValue(VIDEO_SECTION, BRIGHTNESS_KEY, (double)values.brightness);
        ini2.WriteValue(VIDEO_SECTION, POSTPROCESS_KEY, values.postprocess);

        ini2.WriteValue(AUDIO_SECTION, MASTER_VOLUME_KEY, (double)values.masterVolume);
        ini2.WriteValue(AUDIO_SECTION, MUSIC_KEY, (double)values.musicVolume);
        ini2.WriteValue(AUDIO_SECTION, SOUND_KEY, (double)values.effectsVolume);
        ini2.WriteValue(AUDIO_SECTION, VOICE_KEY, (double)values.voiceVolume);
        ini2.WriteValue(AUDIO_SECTION, MUTE_KEY, values.mute);
        ini2.WriteValue(AUDIO_SECTION, SUBTITLES_KEY, values.subtitles);
        ini2.WriteValue(AUDIO_SECTION, LANGUAGE_KEY, values.language);

        ini2.WriteValue(INPUT_SECTION, PLAYER_INPUT_KEY, values.playerInputKey);
        ini2.WriteValue(INPUT_SECTION, PLAYER_INPUT_VAL, values.playerInputVal);

        ini2.WriteValue(GAMEPLAY_SECTION, GAMEPLAY_AVAILBLE_ACTIONS_KEY, values.availableActionsHelp);
        ini2.WriteValue(GAMEPLAY_SECTION, GAMEPLAY_GAMEPAD_VIBRATION_KEY, values.gamepadVibration);
        ini2.WriteValue(GAMEPLAY_SECTION, GAMEPLAY_DIFFICULTY_MODE_KEY, values.difficulty);

        ini2.WriteValue(GAMEPLAY_SECTION, GAMEPLAY_PLAYER1_INVERT_Y, values.player1InverY);
        ini2.WriteValue(GAMEPLAY_SECTION, GAMEPLAY_PLAYER1_INVERT_X, values.player1InverX);
        ini2.WriteValue(GAMEPLAY_SECTION, GAMEPLAY_PLAYER2_INVERT_Y, values.player2InverY);
        ini2.WriteValue(GAMEPLAY_SECTION, GAMEPLAY_PLAYER2_INVERT_X, values.player2InverX);

        ini2.Close();
    }

    /// <summary>
    /// Starts from a fresh OptionsValues and reads each key, falling back to that key's default
    /// when the entry is missing.
    /// </summary>
    private void LoadFields()
    {
        values = new OptionsValues();

        // The bundled asset is loaded even when a saved file exists; it is used only when the
        // saved file is absent.
        TextAsset ini = Resources.Load<TextAsset>("UserSettings");
        string savedIni = System.IO.Path.Combine(Application.persistentDataPath, OPTIONS_SAVE_FILE_NAME);

        // open
        INIParser ini2 = new INIParser();
        if (System.IO.File.Exists(savedIni)) ini2.Open(savedIni); else ini2.Open(ini);

        // The fallback uses Screen.currentResolution (the display), unlike InitDefaults, which
        // uses the window size.
        values.resolution = ini2.ReadValue(VIDEO_SECTION, RESOLUTION_KEY, GetNativeScreenWight() + "x" + GetNativeScreenHeight());
        values.screenMode = ini2.ReadValue(VIDEO_SECTION, SCREENMODE_KEY, DEFAULT_SCREENMODE);
        values.vsync = ini2.ReadValue(VIDEO_SECTION, VSYNC_KEY, DEFAULT_VSYNC);
        // Clamps to 0..1, so a stored 1.5 becomes 1.0 and -0.2 becomes 0.0. The same applies to
        // the four volumes below.
        values.brightness = Mathf.Clamp((float)ini2.ReadValue(VIDEO_SECTION, BRIGHTNESS_KEY, (double)DEFAULT_BRIGHTNESS_MOD), 0.0f, 1.0f);
        values.postprocess = ini2.ReadValue(VIDEO_SECTION, POSTPROCESS_KEY, DEFAULT_POSTPROCESS);

        values.masterVolume = Mathf.Clamp((float)ini2.ReadValue(AUDIO_SECTION, MASTER_VOLUME_KEY, (double)DEFAULT_MASTER_VOLUME), 0.0f, 1.0f);
        values.musicVolume = Mathf.Clamp((float)ini2.ReadValue(AUDIO_SECTION, MUSIC_KEY, (double)DEFAULT_MUSIC_VOLUME), 0.0f, 1.0f);
        values.effectsVolume = Mathf.Clamp((float)ini2.ReadValue(AUDIO_SECTION, SOUND_KEY, (double)DEFAULT_SOUND_VOLUME), 0.0f, 1.0f);
        values.voiceVolume = Mathf.Clamp((float)ini2.ReadValue(AUDIO_SECTION, VOICE_KEY, (double)DEFAULT_VOICE_VOLUME), 0.0f, 1.0f);
        values.mute = ini2.ReadValue(AUDIO_SECTION, MUTE_KEY, DEFAULT_MUTE);
        values.subtitles = ini2.ReadValue(AUDIO_SECTION, SUBTITLES_KEY, DEFAULT_SUBTITLES);
        values.language = ini2.ReadValue(AUDIO_SECTION, LANGUAGE_KEY, DEFAULT_LANGUAGE);

        // Input bindings are stored as two opaque strings and default to empty.
        values.playerInputKey = ini2.ReadValue(INPUT_SECTION, PLAYER_INPUT_KEY, string.Empty);
        values.playerInputVal = ini2.ReadValue(INPUT_SECTION, PLAYER_INPUT_VAL, string.Empty);

        values.availableActionsHelp = ini2.ReadValue(GAMEPLAY_SECTION, GAMEPLAY_AVAILBLE_ACTIONS_KEY, DEFAULT_AVAILABLE_ACTIONS_HELP);
        values.gamepadVibration = ini2.ReadValue(GAMEPLAY_SECTION, GAMEPLAY_GAMEPAD_VIBRATION_KEY, DEFAULT_GAMEPAD_VIBRATION);

        values.difficulty = ini2.ReadValue(GAMEPLAY_SECTION, GAMEPLAY_DIFFICULTY_MODE_KEY, DEFAULT_DIFFICULTY);

        values.player1InverY = ini2.ReadValue(GAMEPLAY_SECTION, GAMEPLAY_PLAYER1_INVERT_Y, 0);
        values.player1InverX = ini2.ReadValue(GAMEPLAY_SECTION, GAMEPLAY_PLAYER1_INVERT_X, 0);
        values.player2InverY = ini2.ReadValue(GAMEPLAY_SECTION, GAMEPLAY_PLAYER2_INVERT_Y, 0);
        values.player2InverX = ini2.ReadValue(GAMEPLAY_SECTION, GAMEPLAY_PLAYER2_INVERT_X, 0);


        // ApplyOptions splits this string on 'x' and parses both halves, so an empty entry is
        // replaced with the current window size.
        if (values.resolution == string.Empty)
        {
            values.resolution = Screen.width + "x" + Screen.height;
        }
    }

    /// <summary>
    /// Takes over newValues as the live settings, then applies them to the screen, post-processing,
    /// vsync, audio volumes, language, mute and game mode.
    /// </summary>
    public void ApplyOptions(OptionsValues newValues)
    {
        values = newValues;
        Debug.Log("ApplyOptions postprocess = " + newValues.postprocess);
        // The resolution must have the form "WxH": "1280x720" splits into "1280" and "720". Any
        // other shape makes int.Parse or the index into resolutions throw.
        string[] resolutions = values.resolution.Split('x');
        Screen.SetResolution(int.Parse(resolutions[0]), int.Parse(resolutions[1]), values.screenMode == 0);
        UpdateBrightness(newValues.brightness, newValues.postprocess == 1);
        // The integer goes straight to Unity's vSyncCount: 0 turns vsync off and 1 syncs on every
        // vertical blank.
        QualitySettings.vSyncCount = newValues.vsync;
        AppController.instance.audio.SetParamVolum(newValues);
        AppController.instance.SetApplicationLanguage(newValues.language);
        AppController.instance.audio.Mute(newValues.mute == 1);

        AppController.instance.context.UpdateCurrentGameMode(values.difficulty);
    }

    /// <summary>
    /// Finds the camera by the "MainCamera" tag and falls back to the episode's current camera. If
    /// neither yields a PostProcessingBehaviour, neither brightness nor the post-process toggle is
    /// applied.
    /// </summary>
    private void UpdateBrightness(float newValuesBrightness, bool enablePostProcess)
    {
        if (postProcessingBehaviour == null)
        {
            GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
            if (mainCamera == null)
            {
                mainCamera = EpisodeController.instance.cameras.currentCamera.cam.gameObject;
            }
            if (mainCamera != null)
            {
                Camera camera = mainCamera.GetComponent<Camera>();
                postProcessingBehaviour = camera.GetComponent<PostProcessingBehaviour>();
            }
        }

        if (postProcessingBehaviour != null)
        {
            // The settings object is read, changed and assigned back through the property, so the
            // profile stores the new gamma.
            var settings = postProcessingBehaviour.profile.colorGrading.settings;
            // Maps brightness to gamma inversely: brightness 1.0 gives 0.5 + (1 - 0.5) = 1.0, 0.5
            // gives 1.25 and 0.0 gives 1.5, so the clamped range 0..1 yields 1.5..1.0.
            var ph2Gamma = 0.5f + (1 - newValuesBrightness / 2.0f);
            settings.ph2Gamma = ph2Gamma;
            postProcessingBehaviour.profile.colorGrading.settings = settings;

            Debug.Log("set postprocess enable " + enablePostProcess);
            postProcessingBehaviour.enabled = enablePostProcess;
        }
    }

    /// <summary>
    /// Unity can list the same size several times at different refresh rates, so duplicates are
    /// dropped and the first-seen order is kept.
    /// </summary>
    public List<string> GetResolutionsAsStringList()
    {
        List<string> values = new List<string>();

        foreach (Resolution res in Screen.resolutions)
        {
            var str = res.width + "x" + res.height;
            if (!values.Contains(str))
            {
                values.Add(str);
            }
        }
        return values;
    }

    /// <summary>
    /// Reads the display's current resolution, not the game window's; LoadFields uses it for the
    /// default resolution.
    /// </summary>
    public static int GetNativeScreenHeight()
    {
        return Screen.currentResolution.height;
    }

    public static int GetNativeScreenWight()
    {
        return Screen.currentResolution.width;
    }

    /// <summary>
    /// Reads each DynamicLocalizedString's Value at call time, so the texts follow the current
    /// language, and positions match screenMode.
    /// </summary>
    public List<string> GetScreenModesAsStringList()
    {
        List<string> result = new List<string>();

        windowModeList.ForEach((DynamicLocalizedString w) => result.Add(w.Value));

        return result;
    }

    /// <summary>
    /// The two on/off entries sit at indexes 0 and 1, which line up with the 0/1 integer flags
    /// stored for vsync, mute, subtitles and actions help.
    /// </summary>
    public List<string> GetVsyncModesAsStringList()
    {
        return GetOnOffValues();
    }

    public List<string> GetMuteAsStringList()
    {
        return GetOnOffValues();
    }

    /// <summary>
    /// Returns the list itself rather than a copy, so a caller that modifies it also changes what
    /// GetCurrentLanguageIndex searches.
    /// </summary>
    public List<string> GetAvailableLanguages()
    {
        return avalableLanguageList;
    }

    public List<string> GetSubtitleAsStringList()
    {
        return GetOnOffValues();
    }

    public List<string> GetAvailableActionsAsStringList()
    {
        return GetOnOffValues();
    }

    public List<string> GetDiffcultyModeListAllTypes()
    {
        return GetDifficultyValuesAll();
    }

    public List<string> GetDiffcultyModeListSingleGame()
    {
        return GetDifficultyValuesSigleMode();
    }

    public List<string> GetDiffcultyModeListCoopGame()
    {
        return GetDifficultyValuesCoopMode();
    }

    /// <summary>
    /// Builds a new list on each call, so callers can modify the result freely.
    /// </summary>
    private List<string> GetOnOffValues()
    {
        List<string> result = new List<string>();
        onOffModeList.ForEach((DynamicLocalizedString w) => result.Add(w.Value));
        return result;
    }

    private List<string> GetDifficultyValuesAll()
    {
        List<string> result = new List<string>();

        difficultyModeList.ForEach((DynamicLocalizedString w) => result.Add(w.Value));
        return result;
    }

    /// <summary>
    /// Takes difficulty entries 0 and 1. It needs Load to have run first, otherwise indexing the
    /// empty list throws ArgumentOutOfRangeException.
    /// </summary>
    private List<string> GetDifficultyValuesSigleMode()
    {
        List<string> result = new List<string>();

        result.Add(difficultyModeList[0].Value);
        result.Add(difficultyModeList[1].Value);

        return result;
    }

    /// <summary>
    /// Takes entries 0 and 2, so the second position in this result refers to entry 2 of
    /// difficultyModeList, not entry 1.
    /// </summary>
    private List<string> GetDifficultyValuesCoopMode()
    {
        List<string> result = new List<string>();

        result.Add(difficultyModeList[0].Value);
        result.Add(difficultyModeList[2].Value);

        return result;
    }

    /// <summary>
    /// Debug dump written before each Save, showing what is about to be written to disk.
    /// </summary>
    private void PrintValues()
    {
        Debug.Log("{values.resolution:" + values.resolution + ",values.screenMode:" + values.screenMode + ",values.vsync:" + values.vsync + ",values.brightness:" + values.brightness + ",values.postprocess:" + values.postprocess +
            ",values.masterVolume:" + values.masterVolume + ",values.musicVolume:" + values.musicVolume + ",values.effectsVolume:" + values.effectsVolume + ",values.voiceVolume:" + values.voiceVolume + ",values.mute:" + values.mute + ",values.subtitles:" + values.subtitles + ",values.language:" + values.language +
            ",values.availableActionsHelp:" + values.availableActionsHelp + ",values.gamepadVibration:" + values.gamepadVibration + ",values.difficulty:" + values.difficulty + "}");
    }

    /// <summary>
    /// Linear search over the language list, comparing case-sensitively with Equals. If the stored
    /// language is not listed, it returns 0, the same index as the first entry.
    /// </summary>
    public int GetCurrentLanguageIndex()
    {
        int index = 0;
        foreach (string curentLanguage in GetAvailableLanguages())
        {
            if (curentLanguage.Equals(values.language))
            {
                return index;
            }
            index++;
        }
        return 0;
    }
}
