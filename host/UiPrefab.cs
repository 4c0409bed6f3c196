/*
 * Builds the whole ui hierarchy in code, starting from a "UiController" root that carries the ui
 * and objectives controllers, an event system, a prompt cache and a camera, with one child per
 * screen. Each screen goes through Screen, which adds a canvas, an animator whose states report
 * back to the screen, the screen component, then its custom parts, then Fill. Fill uses reflection
 * to give each still-empty serialized field a child object of the right type, recursing a bounded
 * number of levels. Buttons are wired by name through PersistentCall, which binds its listener in
 * Awake. ResultLog reports changes on the result screen to the log, and UiInputModule turns
 * Rewired's ui actions into submit and move events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Ui.CharacterSelect;
using Assets.Scripts.Ui.Combo;
using Assets.Scripts.Ui.GameResult;
using Assets.Scripts.Ui.LevelSelect;
using Assets.Scripts.Ui.TwitchScreen;
using Kino;
using Rewired;
using Ui.Base;
using Ui.Credits;
using Ui.GameLoader;
using Ui.GameResult;
using Ui.HowToPlay;
using Ui.InGamePause;
using Ui.Ingame;
using Ui;
using Ui.Intro;
using Ui.LevelSelect;
using Ui.MainMenu;
using Ui.Options;
using Ui.SplashScreen;
using Ui.Technical;
using Ui.Titles;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.StreetMenu;

namespace Host
{
    // The "UiController" prefab: the ui root with its event system, prompt cache and camera, and every screen as the code finds it.
    public static class UiPrefab
    {
        /// <summary>
        /// Screens are built in a fixed order because later steps read parts made by earlier ones,
        /// such as the result screen's new character panel, which the character screen links to
        /// later.
        /// </summary>
        public static GameObject Build()
        {
            var root = new GameObject("UiController");
            root.AddComponent<Ui.UiController.UiController>();
            // The objectives controller gets its bank as soon as the component exists, before any
            // screen is made.
            root.AddComponent<LevelObjectivesController>().Bank = ObjectiveBank();
            var events = Child(root, "EventSystem");
            events.AddComponent<EventSystem>();
            events.AddComponent<UiInputModule>();
            Child(root, "PromptCache").AddComponent<DynamicPropmtImageCache>();
            Child(root, "UiCamera").AddComponent<Camera>();

            // The result screen first: other screens' objective panels take its statistics panel in their Awake.
            var result = Screen<GameResultUi>(root, "GameResultUi", g =>
            {
                // Assigned inside the extra step so Fill, which skips fields already holding an
                // object, keeps this panel and does not make a plain one.
                g.statisitcsPanel = StatisticsPanel(g.gameObject);
                g.newCharPanel = g.statisitcsPanel.NewCharPanel; // one new character panel, which the statistics announce on
            });
            // Each name becomes a "<name>Button" child whose click calls the screen's method of
            // that name, e.g. "Restart" gives "RestartButton" calling Restart().
            Buttons(result, "Restart", "ContinueToNextLevel", "ClickCommentButton");
            result.GetComponent<Animator>().AddBehaviour("Shown", ScriptableObject.CreateInstance<ResultShownAnimation>());
            result.winScreenPanel.gameObject.AddComponent<Animator>(); // plays "Dead", "Busted" or "Success"
            // ResultLog reads statisitcsPanel and newCharPanel every frame, so it is added only
            // after both are set.
            result.gameObject.AddComponent<ResultLog>();

            // The slot info is built in the extra step, so Fill leaves this field alone.
            var main = Screen<MainMenuUi>(root, "MainMenuUi", m => m.savegameSlotInfo = SlotInfo(m.gameObject));
            // continueButton, startButton and localcoopbutton were made by Fill inside Screen, so
            // they can be wired only after Screen returns.
            On(main.continueButton, main, "ContinueStartButtonPress");
            On(main.startButton, main, "ShowPlayMenu");
            On(main.localcoopbutton, main, "SelectLocalCoop");
            Buttons(main, "ShowOptions", "ShowHowToPlay", "ShowCredits", "ShowTwitchMenu", "ExitApplication");
            // Fill skips Selectable fields, so every screen's default selection is set by hand.
            main.defaultSelectedButton = main.continueButton;

            var profiles = Screen<ProfilesMenuUi>(root, "ProfilesMenuUi", p =>
            {
                p.savegameSlotInfo = SlotInfo(p.gameObject);
                // Three slot buttons "Slot1" to "Slot3" all call PressSlotButton; the ?? keeps
                // Slot1 as the default selection.
                for (int i = 1; i <= 3; i++)
                {
                    var slot = Button(p.gameObject, "Slot" + i);
                    On(slot, p, "PressSlotButton");
                    p.defaultSelectedButton = p.defaultSelectedButton ?? slot;
                }
            });
            Buttons(profiles, "PressBackButton");

            var manage = Screen<ManageProfileMenuUi>(root, "ManageProfileMenuUi");
            // Buttons returns its first button, so "PressContinueButtonButton" becomes the default
            // selection.
            manage.defaultSelectedButton = Buttons(manage, "PressContinueButton", "PressDeleteButton", "PressBackButton");

            var characters = Screen<CharacterSelectUi>(root, "CharacterSelectUi", c =>
            {
                ObjectivesPanel(c.gameObject, "ObjectivesPanel");
                c.CharDatas = Child(c.gameObject, "CharDatas").AddComponent<CharacterDataController>();
                foreach (EpisodeController.CharacterTypeE type in new[] { EpisodeController.CharacterTypeE.Darius, EpisodeController.CharacterTypeE.Predator,
                    EpisodeController.CharacterTypeE.PandaMen, EpisodeController.CharacterTypeE.PackMen })
                {
                    // Description and Features are key strings built from the type name, e.g.
                    // Darius gives "Darius_description" and "Darius_features".
                    c.CharDatas.Chars.Add(new CharacterData { Name = type.ToString(), CharacterType = type, Description = type + "_description", Features = type + "_features" });
                }
                // The wrapper is filled first, then its sprite array is replaced and its button is
                // wired.
                var difficulty = Fill(Child(c.gameObject, "Difficulty").AddComponent<DifficultyModeSelectWrapper>());
                difficulty.difficultyImages = new Sprite[] { new Sprite(), new Sprite(), new Sprite() };
                On(Button(difficulty.gameObject, "DifficultyButton"), difficulty, "UpdateCurrentDifficulty");
            });
            // CharacterSelectControl was made by Fill inside Screen.
            characters.defaultSelectedButton = characters.CharacterSelectControl;
            // The result screen was built earlier, so newCharPanel exists here.
            result.newCharPanel.CharsData = characters.CharDatas; // the new character panel shows the characters' data
            Buttons(characters, "SlideLeft", "SlideRight", "OnStartPressed", "OnBackPressed");

            var levels = Screen<LevelSelectUi>(root, "LevelSelectUi", l =>
            {
                ObjectivesPanel(l.gameObject, "ObjectivesPanel");
                Fill(Child(l.gameObject, "CurrentCharacter").AddComponent<CurrentSelectCharacterInfo>());
            });
            // These buttons sit on the level select control's own object and call its methods, not
            // the screen's.
            Buttons(levels.LevelSelectControl, "DecreaseValue", "IncreaseValue");
            // StartSingle is listed first, so its button becomes the default selection.
            levels.defaultSelectedButton = Buttons(levels, "StartSingle", "OnChangeCharacterBtn", "GoBack");

            // The containers are built in the extra step and the returned remap controller fills
            // remapKeyboardController, so Fill keeps it.
            var options = Screen<OptionsNewUi>(root, "MenuSettings", o => o.remapKeyboardController = OptionsContainers(o.gameObject));
            Buttons(options, "ApplyOptions", "ResetButtonClick", "ReturnToMainMenu");
            // NewPart gave this part's four category objects an Image, a Button and
            // "Active"/"LineImage" children, which is why GetComponent<Button> finds one.
            var categories = options.optionsCategorySelectionUi;
            On(categories.videoCategoryBtn.GetComponent<Button>(), categories, "ShowVideoOptions");
            On(categories.audioCategoryBtn.GetComponent<Button>(), categories, "ShowAudioOptions");
            On(categories.inputCategoryBtn.GetComponent<Button>(), categories, "ShowControlsOptions");
            On(categories.gameplayCategoryBtn.GetComponent<Button>(), categories, "ShowGameplayOptions");
            Screen<HowToPlayUi>(root, "HowToPlayUi");
            Screen<CreditsUi>(root, "CreditsUi");
            Screen<TwitchMenuUi>(root, "TwitchMenuUi", t =>
            {
                // Part makes "Bg" once and reuses it for each later path under it.
                Part<InputField>(t.gameObject, "Bg/NameInput");
                Part<InputField>(t.gameObject, "Bg/OauthInput");
                Part<Text>(t.gameObject, "Bg/StatusLabelShadow");
                // The label sits under its shadow, so the shadow is made first and then found
                // again by the nested path.
                Part<Text>(t.gameObject, "Bg/StatusLabelShadow/StatusLabel");
                Buttons(t, "StartButtonPress", "OauthButtonPress", "OnBackPressed");
            });
            Buttons(Screen<WarningScreenUi>(root, "WarningScreenUi"), "OnYesPressed", "OnNoPressed");
            // The slider is added before Fill, under a "Progress" child.
            Screen<GameLoaderUi>(root, "GameLoaderUi", g => Child(g.gameObject, "Progress").AddComponent<Slider>());
            Screen<TechnicalUi>(root, "TechnicalUi");
            Screen<TitlesUi>(root, "TitlesUi");
            Screen<SplashScreenUi>(root, "SplashScreenUi");
            Screen<IntroUi>(root, "IntroUi");
            // The in-game screen's parts come from LevelUi.Build, run as the extra step.
            Screen<IngameUi>(root, "InGameUi", LevelUi.Build);
            var pause = Screen<InGamePauseUi>(root, "InGamePauseUi");
            Buttons(pause, "ContinueGame", "RestartFromCheckpoint", "RestartFromBeginning", "ShowOptions");
            // Buttons(pause, "Exit") would have named this object "ExitButton", so the button is
            // made and wired by hand under another name.
            On(Button(pause.gameObject, "ExitToMenuButton"), pause, "Exit"); // the ui's one "ExitButton" is the Twitch screen's start button, found by name
            Screen<CommentScreenUi>(root, "CommentScreenUi", c =>
            {
                Part<InputField>(c.gameObject, "Bg/EmailInput");
                Part<InputField>(c.gameObject, "Bg/CommentInput");
                Part<Text>(c.gameObject, "Bg/SendButton/Text");
                On(Part<Button>(c.gameObject, "Bg/SendButton"), c, "SendComment");
            });
            Screen<ComboUi>(root, "ComboUi", c =>
            {
                var effects = c.gameObject.AddComponent<ComboTitleEffects>();
                // Four combo titles at 1, 5, 10 and 15 points, e.g. 5 gives "COMBO X5"; stealth
                // has one title at 1.
                foreach (int points in new[] { 1, 5, 10, 15 })
                {
                    effects.ComboEffects.Add(new ComboTitleEffects.ComboTitleEffect(points, "COMBO X" + points));
                }
                effects.StealthEffects.Add(new ComboTitleEffects.ComboTitleEffect(1, "STEALTH"));
                // Each group gets a RectTransform object and three Text children, e.g.
                // "StaticCombo/StaticCombo", "StaticCombo/StaticCombo_B" and
                // "StaticCombo/StaticCombo_R".
                foreach (string group in new[] { "StaticCombo", "Message" })
                {
                    Part<RectTransform>(c.gameObject, group);
                    foreach (string suffix in new[] { "", "_B", "_R" })
                    {
                        Part<Text>(c.gameObject, group + "/" + group + suffix);
                    }
                }
            });
            Screen<TwitchScreenUi>(root, "TwitchScreenUi", TwitchScenes.ScreenParts);
            return root;
        }

        // A screen: its component, the animator its Show/Hide drive, the parts built by `extra` and the parts its fields hold.
        static T Screen<T>(GameObject root, string name, Action<T> extra = null) where T : BaseUi
        {
            // The screen's object is named after the screen, directly under the root.
            var go = Child(root, name);
            go.AddComponent<Canvas>();
            var anim = go.AddComponent<Animator>();
            // The transitions read the "Hidden" parameter that HiddenAtStart sets; both states
            // carry ScreenStates, so entering either one notifies the screen.
            anim.AddTransition("Hidden", "Hidden");
            anim.AddTransition("!Hidden", "Shown", "Hidden");
            anim.AddBehaviour("Hidden", ScriptableObject.CreateInstance<ScreenStates>());
            anim.AddBehaviour("Shown", ScriptableObject.CreateInstance<ScreenStates>());
            // HiddenAtStart reads the Animator, so it is added after it.
            go.AddComponent<HiddenAtStart>();
            var screen = go.AddComponent<T>();
            // The extra step runs before Fill, so parts it assigns are kept and Fill makes only
            // what is still empty.
            extra?.Invoke(screen);
            return Fill(screen);
        }

        // What the designer set in the inspector: each empty public or [SerializeField] field holding a part of the ui gets a child
        // object of its own, named after the field (game parts get their own parts too, two levels deep).
        static T Fill<T>(T c, int depth = 2) where T : Component
        {
            // DeclaredOnly together with the walk up BaseType reads each class's own fields
            // exactly once, including private fields of base classes.
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            Assembly game = typeof(AppController).Assembly;
            // The walk stops at the first type outside the game's assembly, such as the engine's
            // MonoBehaviour, so engine fields are never touched.
            for (Type t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(all))
                {
                    Type ft = f.FieldType;
                    // The field is skipped if it is not inspector-visible, is hidden, already
                    // holds an object, refers to a screen, or is typed Selectable.
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector)) || f.GetValue(c) as UnityEngine.Object != null
                        || typeof(BaseUi).IsAssignableFrom(ft) || ft == typeof(Selectable)) // a default selection points at a button the screen has
                    {
                        continue;
                    }
                    if (ft == typeof(GameObject))
                    {
                        // A GameObject field gets a bare child object named after the field.
                        f.SetValue(c, Child(c.gameObject, f.Name));
                    }
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
                    {
                        // Depth trace: Screen calls Fill at 2, NewPart fills its part at 1, that
                        // part's parts are filled at 0, and parts made at 0 get no filling.
                        f.SetValue(c, NewPart(c.gameObject, f.Name, ft, depth));
                    }
                    else if (ft.IsArray && typeof(Component).IsAssignableFrom(ft.GetElementType()) && !ft.GetElementType().IsAbstract && f.GetValue(c) is Array parts)
                    {
                        // The array keeps its length; only null slots get a part named after the
                        // field plus its index, e.g. "icons0", "icons1".
                        for (int i = 0; i < parts.Length; i++)
                        {
                            parts.SetValue(parts.GetValue(i) as UnityEngine.Object ?? NewPart(c.gameObject, f.Name + i, ft.GetElementType(), depth), i);
                        }
                    }
                    else if ((ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) && f.GetValue(c) == null)
                    {
                        // A null component array lands here as a zero-length array, so it gets no
                        // parts.
                        f.SetValue(c, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft)); // serialized collections are never null
                    }
                }
            }
            return c;
        }

        // A part of the ui: game parts are panels with a canvas group (and their own parts); some need named children the code finds.
        static Component NewPart(GameObject parent, string name, Type type, int depth)
        {
            // Buttons always come from Button so they have a label, at any depth.
            if (type == typeof(Button))
            {
                return Button(parent, name);
            }
            var go = Child(parent, name);
            // Engine and library types are added bare, with no canvas group and no filling.
            if (type.Assembly != typeof(AppController).Assembly)
            {
                return go.AddComponent(type);
            }
            go.AddComponent<CanvasGroup>();
            if (type == typeof(ProgressBarController))
            {
                // The shared "Outline" segment is made once; the second path finds it again.
                Part<RectTransform>(go, "Outline/FillBase");
                Part<RectTransform>(go, "Outline/FillColor");
                Part<RectTransform>(go, "CharMarker");
                for (int i = 1; i <= 4; i++)
                {
                    // Markers are named "Marker_1" to "Marker_4".
                    Part<RectTransform>(go, "Marker_" + i);
                }
            }
            if (type == typeof(PlayerReceiveDamageUi) || type == typeof(WinScreenUi))
            {
                go.AddComponent<Animator>();
            }
            if (type == typeof(ArrestRampMover))
            {
                go.AddComponent<Ramp>();
            }
            // Helpers such as the Animator or Ramp are added before the part's own component, so
            // they already exist on the object.
            Component part = go.AddComponent(type);
            if (depth > 0)
            {
                Fill(part, depth - 1);
            }
            // The four category objects were made by the Fill above, since they are still empty at
            // that point.
            if (part is OptionsCategorySelectionUi o)
            {
                foreach (GameObject b in new[] { o.videoCategoryBtn, o.audioCategoryBtn, o.inputCategoryBtn, o.gameplayCategoryBtn })
                {
                    b.AddComponent<Image>();
                    b.AddComponent<Button>();
                    Part<Image>(b, "Active");
                    Part<Image>(b, "LineImage");
                }
            }
            return part;
        }

        // A button with its label.
        static Button Button(GameObject parent, string name)
        {
            // The button's object takes the given name and gets a "Text" child with a Text
            // component.
            var b = Child(parent, name).AddComponent<Button>();
            Child(b.gameObject, "Text").AddComponent<Text>();
            return b;
        }

        // A button per handler, named after it, wired as in the inspector; returns the first.
        static Button Buttons(Component screen, params string[] handlers)
        {
            Button first = null;
            foreach (string h in handlers)
            {
                var b = Button(screen.gameObject, h + "Button");
                On(b, screen, h);
                first = first ?? b;
            }
            // With no handlers the result is null.
            return first;
        }

        static void On(Button b, Component target, string method)
        {
            // Only the target and the method name are stored here; PersistentCall resolves and
            // binds the method in its Awake.
            var call = b.gameObject.AddComponent<PersistentCall>();
            call.target = target;
            call.method = method;
        }

        // An object at a path under the parent ("Bg/Name"), made where missing, holding a T.
        internal static T Part<T>(GameObject parent, string path) where T : Component
        {
            Transform t = parent.transform;
            foreach (string name in path.Split('/'))
            {
                // Find searches only direct children, so each segment goes one level down;
                // existing objects are reused, so repeated paths share them.
                t = t.Find(name) ?? Child(t.gameObject, name).transform;
            }
            // An existing T on the last object is returned instead of adding a second one.
            return t.GetComponent<T>() ?? t.gameObject.AddComponent<T>();
        }

        // The level objectives the designer entered per level: two scored objectives, a hidden one and an optional one.
        static LevelObjectiveBank ObjectiveBank()
        {
            var bank = ScriptableObject.CreateInstance<LevelObjectiveBank>();
            bank.LevelObjectives = new List<LevelObjectives>();
            // Levels "scn_episode1" to "scn_episode3" each get the same four objectives.
            for (int i = 1; i <= 3; i++)
            {
                var level = new LevelObjectives { LevelName = "scn_episode" + i };
                foreach (var (title, stat, points, hidden, optional) in new[] {
                    ("Objectives/KillEveryone", ObjectiveBase.ObjectiveDoneStat.Corrupt, 1500, false, false),
                    ("Objectives/NoAlarm", ObjectiveBase.ObjectiveDoneStat.Stealth, 1500, false, true),
                    ("Objectives/BurnTheHouse", ObjectiveBase.ObjectiveDoneStat.Drug, 1000, true, true),
                    ("Objectives/FindTheGhost", ObjectiveBase.ObjectiveDoneStat.Mystic, 500, true, true) })
                {
                    // The tuple lists hidden before optional, but the constructor receives
                    // optional first, then hidden.
                    level.LevelObjs.Add(new LevelObjective(level.LevelName, title, ObjectiveBase.ObjectiveState.NOT_ACTIVE, optional, hidden, stat, points));
                }
                bank.LevelObjectives.Add(level);
            }
            // The items a bar's markers unlock (stat, marker), shown from the level's item chest when the result passes a marker.
            bank.SetItemToOpen(1, 1, "Item_Molotov");
            bank.SetItemToOpen(1, 2, "Item_Booze");
            bank.SetItemToOpen(2, 1, "Item_Molotov");
            bank.SetItemToOpen(3, 1, "Poison");
            // The objectives are added twice, the second time under FinalLevel.Name.
            ObjectivesLevel.AddObjectives(bank);
            ObjectivesLevel.AddObjectives(bank, FinalLevel.Name);
            return bank;
        }

        // The options' category containers, each with its select fields (the volume fields show a fill image, not a text),
        // and the controls container's keyboard remapping: a button per field of the gameplay actions. Returns the remap controller.
        static RemapKeyboardController OptionsContainers(GameObject screen)
        {
            var video = Child(screen, "VideoOptions").AddComponent<VideoOptionsContainer>();
            // The chained assignment makes the resolution field the container's default selection
            // too.
            video.defaultSelectedButton = video.resolutionSelect = Field(video.gameObject, "Resolution");
            video.windowModeSelect = Field(video.gameObject, "WindowMode");
            video.vsyncModeSelect = Field(video.gameObject, "Vsync");
            video.brightnesModeSelect = Field(video.gameObject, "Brightness");
            video.postprocessSelect = Field(video.gameObject, "PostProcess");
            video.language = Field(video.gameObject, "Language");

            var audio = Child(screen, "AudioOptions").AddComponent<AudioOptionsContainer>();
            // Volume fields get a PHOptionsVolumeSlider with a "Fill" image in place of a text.
            audio.defaultSelectedButton = audio.masterSound = Field(audio.gameObject, "MasterVolume", true);
            audio.music = Field(audio.gameObject, "MusicVolume", true);
            audio.sound = Field(audio.gameObject, "SoundVolume", true);
            audio.voice = Field(audio.gameObject, "VoiceVolume", true);
            audio.mute = Field(audio.gameObject, "Mute");
            audio.subtitles = Field(audio.gameObject, "Subtitles");

            var controls = Child(screen, "ControlsOptions").AddComponent<ControlsOptionsContainer>();
            var remap = Fill(Child(controls.gameObject, "KeyboardRemap").AddComponent<RemapKeyboardController>());
            // Only actions in category 0 get buttons, in id order; an axis gets two buttons, e.g.
            // an axis named "Look X" gives "RemapLookX+" and "RemapLookX-", while a button action
            // gets one with no suffix.
            foreach (InputAction action in ReInput.mapping.Actions.Where(a => a.categoryId == 0).OrderBy(a => a.id))
            {
                foreach (string pole in action.type == InputActionType.Axis ? new[] { "+", "-" } : new[] { "" })
                {
                    var b = Button(remap.gameObject, "Remap" + action.name.Replace(" ", "") + pole);
                    // Each button's click calls ButtonClick on a RemapButtonClick component on the
                    // same object.
                    On(b, b.gameObject.AddComponent<RemapButtonClick>(), "ButtonClick");
                    // The first remap button becomes the controls' default selection.
                    controls.defaultSelectedButton = controls.defaultSelectedButton ?? b;
                }
            }
            // The container is filled only after its remap children exist.
            Fill(controls);

            var gameplay = Child(screen, "GameplayOptions").AddComponent<GameplayOptionsContainer>();
            gameplay.defaultSelectedButton = gameplay.availableActionsField = Field(gameplay.gameObject, "AvailableActions");
            gameplay.gamepadVibration = Field(gameplay.gameObject, "GamepadVibration");
            gameplay.player1InvertY = Field(gameplay.gameObject, "Player1InvertY");
            gameplay.player1InvertX = Field(gameplay.gameObject, "Player1InvertX");
            gameplay.player2InvertY = Field(gameplay.gameObject, "Player2InvertY");
            gameplay.player2InvertX = Field(gameplay.gameObject, "Player2InvertX");
            return remap;
        }

        static SelectField Field(GameObject parent, string name, bool volume = false)
        {
            var go = Child(parent, name);
            var field = go.AddComponent<SelectField>();
            // Every field starts with an empty list of values.
            field.values = new List<string>();
            if (volume)
            {
                go.AddComponent<PHOptionsVolumeSlider>().volumeImage = Child(go, "Fill").AddComponent<Image>();
            }
            else
            {
                field.text = Child(go, "Text").AddComponent<Text>();
            }
            return field;
        }

        static MainMenuSaveGameSlotInfo SlotInfo(GameObject screen)
        {
            var go = Child(screen, "SaveInfo");
            // The canvas group is added before the slot info component and its Fill.
            go.AddComponent<CanvasGroup>();
            return Fill(go.AddComponent<MainMenuSaveGameSlotInfo>());
        }

        // An objectives panel with its 15 rows ("pref_levelObjective (i)").
        static ObjectivesPanel ObjectivesPanel(GameObject parent, string name)
        {
            var panel = Fill(Child(parent, name).AddComponent<ObjectivesPanel>());
            for (int i = 1; i <= 15; i++)
            {
                // The rows are made under panel.ObjRoot, which the Fill above created; at depth 0
                // each row gets its own parts but no deeper filling.
                Fill(Child(panel.ObjRoot, "pref_levelObjective (" + i + ")").AddComponent<CheckBoxExtendController>(), 0);
            }
            return panel;
        }

        static StatisticsPanelUi StatisticsPanel(GameObject screen)
        {
            var go = Child(screen, "StatisticsPanel");
            // These children are named objects made before the StatisticsPanelUi component is
            // added and filled.
            ObjectivesPanel(go, "ObjectivesPanel");
            ObjectivesPanel(go, "ChallengesPanel");
            Part<Image>(go, "Bottom/Bg");
            Part<CanvasGroup>(go, "Bottom/Stats");
            Part<CanvasGroup>(go, "Bottom/Items");
            var panel = Fill(go.AddComponent<StatisticsPanelUi>());
            panel.barCorrupt.CharOpenValue = 2750; // past it CheckOpenPers opens a character, as LevelObjectivesController.LoadDataFromSave does
            // The drug bar gets the same threshold as the corruption bar.
            panel.barDrug.CharOpenValue = 2750;
            return panel;
        }
    }

    // Tells on standard output what the result screen's statistics show: the bars' points, the items the markers unlock, a new character.
    public class ResultLog : MonoBehaviour
    {
        /// <summary>
        /// Holds the last value reported for each part, so a value is logged only when it changes.
        /// </summary>
        readonly Dictionary<UnityEngine.Object, string> told = new Dictionary<UnityEngine.Object, string>();

        void Update()
        {
            // The screen and its panel are looked up again every frame.
            var result = GetComponent<GameResultUi>();
            var stats = result.statisitcsPanel;
            Tell(stats.barCorruptValue, "corruption", stats.barCorruptValue.text);
            Tell(stats.barDrugValue, "drugs", stats.barDrugValue.text);
            Tell(stats.barStealthValue, "stealth", stats.barStealthValue.text);
            Tell(stats.barMysticValue, "mystic", stats.barMysticValue.text);
            foreach (DoneStatItem item in stats.DoneStatItems)
            {
                // An item is reported only while its object is active and it has a prefab;
                // otherwise the null value makes Tell skip it.
                Tell(item, "item unlocked", item.gameObject.activeSelf && item.Prefab != null ? item.Prefab.name : null);
            }
            Tell(result.newCharPanel.WindowTitle, "new character", result.newCharPanel.WindowTitle.text);
        }

        void Tell(UnityEngine.Object part, string what, string value)
        {
            // Empty values are skipped without resetting the stored value, so a label that clears
            // and then shows the same text again is not logged twice.
            if (!string.IsNullOrEmpty(value) && (!told.TryGetValue(part, out string last) || last != value))
            {
                told[part] = value;
                Debug.Log("[result] " + what + ": " + value);
            }
        }
    }

    // The screens' animator controller sets "Hidden" true by default: screens start hidden.
    public class HiddenAtStart : MonoBehaviour
    {
        void Awake()
        {
            // The Animator must already be on the object, which Screen ensures.
            GetComponent<Animator>().SetBool("Hidden", true);
        }
    }

    // The screens' show and hide animations end with the animation events OnShown / OnHidden.
    public class ScreenStates : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Any state not named "Shown" counts as hidden.
            BaseUi screen = animator.GetComponent<BaseUi>();
            if (stateInfo.IsName("Shown"))
            {
                screen.OnShown();
            }
            else
            {
                screen.OnHidden();
            }
        }
    }

    // A persistent onClick listener set in the inspector: the target's method by name.
    public class PersistentCall : MonoBehaviour
    {
        public Component target;
        public string method;

        void Awake()
        {
            MethodInfo m = target.GetType().GetMethod(method, Type.EmptyTypes);
            // The method is looked up once, in Awake; each click invokes it on the target with no
            // arguments.
            GetComponent<Button>().onClick.AddListener(() => m.Invoke(target, null));
        }
    }

    // The (Rewired) standalone input module: UISubmit and the UIHorizontal/UIVertical axes become submit and move events on the selected object.
    public class UiInputModule : MonoBehaviour
    {
        /// <summary>
        /// The previous direction lets a held stick send one move event, not one per frame.
        /// </summary>
        MoveDirection last = MoveDirection.None;

        void Update()
        {
            EventSystem es = EventSystem.current;
            GameObject selected = es != null ? es.currentSelectedGameObject : null;
            // Only player 0 drives the ui.
            Player p = ReInput.players.GetPlayer(0);
            if (p.GetButtonDown("UISubmit"))
            {
                // Submit goes to whatever object is selected in the current event system.
                ExecuteEvents.Execute(selected, new BaseEventData(es), ExecuteEvents.submitHandler);
            }
            float h = p.GetAxisRaw("UIHorizontal"), v = p.GetAxisRaw("UIVertical");
            // Horizontal wins over vertical: with h = 0.7 and v = 0.9 the direction is Right; both
            // must pass 0.5 in size to count.
            MoveDirection dir = h < -0.5f ? MoveDirection.Left : h > 0.5f ? MoveDirection.Right : v > 0.5f ? MoveDirection.Up : v < -0.5f ? MoveDirection.Down : MoveDirection.None;
            // A move is sent only when the direction changes to a non-None one; returning to
            // centre resets it, so pushing again repeats the move.
            if (dir != last && dir != MoveDirection.None)
            {
                ExecuteEvents.Execute(selected, new AxisEventData(es) { moveDir = dir }, ExecuteEvents.moveHandler);
            }
            last = dir;
        }

        // A mouse click on an object: a pointer click event.
        public static bool Click(GameObject target)
        {
            // Builds a left-button pointer event and returns whether ExecuteEvents found a click
            // handler on the target.
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
            return ExecuteEvents.Execute(target, data, ExecuteEvents.pointerClickHandler);
        }
    }
}
