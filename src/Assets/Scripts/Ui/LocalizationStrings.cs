/*
 * Holds the string keys and category prefixes the menus use to look up translated text, plus a
 * helper that turns a key into display text. Callers pass a key and usually a category. Get joins
 * them, asks the I2 Localization ScriptLocalization for that term, and falls back to the bare key
 * when the lookup returns an empty string. Init separately fills a private dictionary of English
 * strings for a subset of the keys, at most once per run.
 */
using System.Collections.Generic;

namespace Ui
{
    public class LocalizationStrings
    {
        /// <summary>
        /// English texts filled by Init, keyed by the key constants below without any category
        /// prefix.
        /// </summary>
        private static Dictionary<string, string> localizationDictionary = new Dictionary<string, string>();

        /// <summary>
        /// Get prepends a category directly to the key, so each prefix ends with a slash; for
        /// example, Category_UI plus MAINMENU_CONTINUE gives the term "UI/MainMenu/Continue".
        /// </summary>
        public static string Category_FSM = "FSM/";
        public static string Category_CUTSCENE = "Cutscenes/";
        public static string Category_Interactable = "Interactable/";
        public static string Category_UI = "UI/";
        public static string Category_OBJECTIVES = "UI/Objectives/";
        public static string Category_Characters = "Character descriptions/";
        public static string Category_TWITCH = "UI/Twitch/";
        public static string Category_KEYBOARD = "UI/Keyboard/";

        /// <summary>
        /// Keys are public static fields rather than constants, so they can be reassigned; Init and
        /// Get use whatever value they hold at the moment of the call.
        /// </summary>
        public static string MAINMENU_CONTINUE = "MainMenu/Continue";
        public static string MAINMENU_NEWGAME = "MainMenu/NewGame";

        public static string OPTIONS_VIDEO_CATEGORY_TITLE = "Options/VideoTitle";
        public static string OPTIONS_AUDIO_CATEGORY_TITLE = "Options/AudioTitle";
        public static string OPTIONS_CONTROLS_CATEGORY_TITLE = "Options/ControlsTitle";
        public static string OPTIONS_GAMEPLAY_CATEGORY_TITLE = "Options/GameplayTitle";
        public static string OPTIONS_VIDEO_WINDOWMODE_FULLSCREEN = "Video/FullScreen";
        public static string OPTIONS_VIDEO_WINDOWMODE_WINDOWED = "Video/Windowed";
        public static string OPTIONS_ON_MODE = "Options/On";
        public static string OPTIONS_ON_OFF = "Options/Off";

        public static string OPTIONS_DIFFICULTY_MEDIUM = "Options/Medium";
        public static string OPTIONS_DIFFICULTY_HARD = "Options/Hard";
        public static string OPTIONS_DIFFICULTY_COOPEASY = "Options/CoopEasy";

        public static string PROFILESMENU_CURRENT = "PlayMenu/Current";
        public static string PROFILESMENU_EMPTY = "PlayMenu/Empty";
        public static string PROFILESMENU_SLOT = "PlayMenu/Slot";
        /// <summary>
        /// Has the same text as MAINMENU_NEWGAME, so both keys resolve to the same term.
        /// </summary>
        public static string PROFILESMENU_NEWGAME = "MainMenu/NewGame";
        public static string MAINMENU_SAVEGAMENAME = "MainMenu/SlotName";
        public static string MAINMENU_CHARACTERTYPE = "MainMenu/CharacterType";
        public static string MAINMENU_LASTPLAYERDATE = "MainMenu/LastPlayerDate";
        public static string MAINMENU_LASTOPENLOC = "MainMenu/LastOpenLocation";

        public static string OPTIONS_WARNING_RESET_VIDEOSETTINGS = "Options/WarningResetVideo";
        public static string OPTIONS_WARNING_RESET_AUDIOSETTINGS = "Options/WarningResetAudio";
        public static string OPTIONS_WARNING_RESET_CONTROLSSETTINGS = "Options/WarningResetControls";
        public static string OPTIONS_WARNING_RESET_GAMEPLAYSETTINGS = "Options/WarningResetGameplay";

        public static string PLAYMENU_WARNING_DELETE_CURRENTSLOT = "PlayMenu/WarningDeleteCurrentSlot";

        public static string MAINMENU_EXIT_WARNING = "MainMenu/ExitWarning";
        public static string MAINMENU_EXIT_LEVEL_WARNING = "MainMenu/ExitLevel";

        public static string INGAME_PICKUP_ACTOR = "InGame/ActorPickup";
        public static string INGAME_DROP_ACTOR = "MainMenu/ActorDrop";

        /// <summary>
        /// Guards Init. Dictionary.Add throws on a key that is already present, so a second
        /// unguarded pass would fail on its first Add.
        /// </summary>
        private static bool inited = false;

        /// <summary>
        /// The flag is set before any entry is added. Each key added here must have distinct text,
        /// or Add throws; for example, MAINMENU_NEWGAME and PROFILESMENU_NEWGAME could not both be
        /// added.
        /// </summary>
        public static void Init()
        {
            if (!inited)
            {
                inited = true;
                localizationDictionary.Add(MAINMENU_CONTINUE, "Continue");
                localizationDictionary.Add(MAINMENU_NEWGAME, "Start New Game");
                localizationDictionary.Add(OPTIONS_WARNING_RESET_VIDEOSETTINGS, "Do you really want to reset video settings?");
                localizationDictionary.Add(OPTIONS_WARNING_RESET_AUDIOSETTINGS, "Do you really want to reset audio settings?");
                localizationDictionary.Add(OPTIONS_WARNING_RESET_CONTROLSSETTINGS, "Do you really want to reset controls settings?");
                localizationDictionary.Add(OPTIONS_VIDEO_CATEGORY_TITLE, "VIDEO");
                localizationDictionary.Add(OPTIONS_AUDIO_CATEGORY_TITLE, "AUDIO");
                localizationDictionary.Add(OPTIONS_CONTROLS_CATEGORY_TITLE, "CONTROLS");
                localizationDictionary.Add(PLAYMENU_WARNING_DELETE_CURRENTSLOT, "Do you really want to delete current savegame slot?\n All progress on this save game will be lost!");
                localizationDictionary.Add(MAINMENU_EXIT_WARNING, "Do you really want to quit the game?");
                localizationDictionary.Add(INGAME_PICKUP_ACTOR, "Move body");
                localizationDictionary.Add(INGAME_DROP_ACTOR, "drop body");
            }
        }

        /// <summary>
        /// The category defaults to empty, which looks the key up with no prefix. For example,
        /// Get(MAINMENU_NEWGAME, Category_UI) asks for "UI/MainMenu/NewGame"; if that yields an
        /// empty string, the caller gets "MainMenu/NewGame", so a missing translation shows the key
        /// instead of blank text.
        /// </summary>
        public static string Get(string key, string category = "")
        {
            string loc = I2.Loc.ScriptLocalization.Get(category + key);
            if (loc.Equals(string.Empty))
            {
                loc = key;
            }
            return loc;
        }
    }
}
