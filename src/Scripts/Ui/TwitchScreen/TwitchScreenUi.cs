/*
 * Drives the pre-game voting screen for a chat-controlled episode: on show it activates chat
 * voting, builds the objectives, item icons, chat and map panels, then starts a 60-second
 * countdown and an item carousel. Show must run before OnShown, Reset and the public setters,
 * because it fills the cached Text, GameObject and list fields they use. The first Update after
 * OnShown starts two coroutines: the countdown, which reveals the start button when it ends, and
 * the carousel, which reshuffles the visible items every five seconds until StartGame is called.
 * StartGame completes the objective selection, hands the checked indexes to TwitchController and,
 * one second later, loads the episode scene and resets the screen. Chat and vote events add chat
 * lines and map icons through AddMessage, SelectItem and CreateItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Audio;
using Assets.Scripts.TwitchControllers;
using DG.Tweening;
using Ui;
using Ui.Base;
using Ui.UiController;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Ui.TwitchScreen
{
    public class TwitchScreenUi : BaseUi
    {
        /// <summary>
        /// Cached component behind the lazy instance property; it stays null until the first
        /// access.
        /// </summary>
        private static TwitchScreenUi _instance;
        public TwitchScreenUi() { }
        public static TwitchScreenUi instance
        {
            get
            {
                // Looks the component up by object name, which only works because Awake renames
                // its GameObject to exactly this string.
                if (_instance == null) _instance = GameObject.Find("TwitchScreenUi").GetComponent<TwitchScreenUi>();
                return _instance;
            }
            private set { _instance = value; }
        }

        private static void ResetSingleton()
        {
            // Clearing the cache makes the next instance access search the scene again.
            _instance = null;
        }

        public Sprite maleIcon;
        public Sprite femaleIcon;

        public Text KingOfTheGameLabel;

        public Text ExampleLabel;

        public Text ExampleAddLabel;

        public Text VoteLabel;

        public Text StartButtonLabel;

        public Text MaxActorsCountersLabel;

        public Text MaxItemsCountersLabel;
        public Text MaxTrapsCountersLabel;

        //other vars;
        private string[] colors = { "</color>", "<color=#EF8BF0FF>", "<color=#7C65FFFF>", "<color=#ff00ffff>" };
        /// <summary>
        /// Placeholder tokens that FormatStringColors swaps for the tag at the same index in
        /// colors.
        /// </summary>
        private string[] colorCodes = { "[colorEnd]", "[color1]", "[color2]", "[color3]", };

        private bool _startGame = false;
        /// <summary>
        /// Set by StartVoting and consumed by Update, so the countdown and carousel coroutines
        /// start once per showing, on the next frame.
        /// </summary>
        private bool _startVoting = false;
        /// <summary>
        /// Seconds left on the countdown; DelayedAction sets it and UpdateTimer lowers it by one
        /// each tick.
        /// </summary>
        private int _waitTime = 0;

        private GameObject _startButton;
        /// <summary>
        /// Once true, Rotate stops rescheduling itself and ProcessItemRotator stops reshuffling the
        /// carousel.
        /// </summary>
        private bool _startButtonPressed = false;

        private bool _firstShow = false;
        private Text _timerLabel;
        private Text _kingUserLabel;
        private Text _actionLabel;
        private GameObject _kingUserPanelGO;

        private Text _kingName;
        private List<TwitchObjective> _objectives = new List<TwitchObjective>();
        private GameObject _objectivesGO;

        private GameObject _chatLine;
        private GameObject _chatRoot;
        private List<Text> _chat;

        private List<GameObject> _itemIcons;
        private GameObject _itemRoot;
        private GameObject _persAnchor;
        private GameObject _itemAnchor;
        private List<TwitchItem> _items;

        private GameObject _mapItemRoot;

        private Slider _priseBar;
        private Text _voteLabel;

        public void Awake()
        {
            // The name must match the string the instance getter searches for.
            gameObject.name = "TwitchScreenUi";
            base.Awake();
            _startGame = false;
            _startVoting = false;
            _firstShow = false;
            _waitTime = 0;
            // Keeps the screen hidden until Show is called explicitly.
            this.Hide();

            // The start button is found by the scene object name "ExitButton"; it is kept inactive
            // until the countdown ends.
            _startButton = GameObject.Find("ExitButton");
            _startButtonPressed = false;
        }

        /// <summary>
        /// The three rich-text labels use their current inspector text as the localization key and
        /// are then overwritten with the colored result. The counter labels read their limits from
        /// TwitchController, so this runs in Show after the other panels are built.
        /// </summary>
        private void InitLabels()
        {
            KingOfTheGameLabel.text = FormatStringColors(KingOfTheGameLabel.text);
            ExampleLabel.text = FormatStringColors(ExampleLabel.text);
            ExampleAddLabel.text = FormatStringColors(ExampleAddLabel.text);
            VoteLabel.text = LocalizationStrings.Get("Vote", LocalizationStrings.Category_TWITCH);
            StartButtonLabel.text = LocalizationStrings.Get("START", LocalizationStrings.Category_TWITCH);

            MaxActorsCountersLabel.text = LocalizationStrings.Get("MAX ACTORS", LocalizationStrings.Category_TWITCH).ToUpper() + " " + TwitchController.Instance.GetCountersForScreen(TwitchSpawnValue.TwitchSpawnValueE.Actor);
            MaxItemsCountersLabel.text = LocalizationStrings.Get("MAX ITEMS", LocalizationStrings.Category_TWITCH).ToUpper() + " " + TwitchController.Instance.GetCountersForScreen(TwitchSpawnValue.TwitchSpawnValueE.Item);
            MaxTrapsCountersLabel.text = LocalizationStrings.Get("MAX TRAPS", LocalizationStrings.Category_TWITCH).ToUpper() + " " + TwitchController.Instance.GetCountersForScreen(TwitchSpawnValue.TwitchSpawnValueE.Trap);
        }

        /// <summary>
        /// Rebuilds only the three limit labels, using the same text InitLabels produces, so
        /// callers can update them while the screen is open.
        /// </summary>
        public void RefreshCounters()
        {
            MaxActorsCountersLabel.text = LocalizationStrings.Get("MAX ACTORS", LocalizationStrings.Category_TWITCH).ToUpper() + " " + TwitchController.Instance.GetCountersForScreen(TwitchSpawnValue.TwitchSpawnValueE.Actor);
            MaxItemsCountersLabel.text = LocalizationStrings.Get("MAX ITEMS", LocalizationStrings.Category_TWITCH).ToUpper() + " " + TwitchController.Instance.GetCountersForScreen(TwitchSpawnValue.TwitchSpawnValueE.Item);
            MaxTrapsCountersLabel.text = LocalizationStrings.Get("MAX TRAPS", LocalizationStrings.Category_TWITCH).ToUpper() + " " + TwitchController.Instance.GetCountersForScreen(TwitchSpawnValue.TwitchSpawnValueE.Trap);
        }

        private string FormatStringColors(string key)
        {
            string res = LocalizationStrings.Get(key, LocalizationStrings.Category_TWITCH);
            // The bound of 4 matches the length of both colorCodes and colors; each placeholder is
            // swapped for the tag at the same index.
            for (int i = 0; i < 4; i++)
                res = res.Replace(this.colorCodes[i], this.colors[i]);
            return res;
        }

        public override void Update()
        {
            if (_startVoting)
            {
                // A 60-second countdown: UpdateTimer runs on every one-second tick, and
                // GetReadyForStart shows the start button at the end.
                StartCoroutine(DelayedAction(60, GetReadyForStart, UpdateTimer));
                StartCoroutine(Rotate());
                // Cleared straight away so the next frame does not start a second pair of
                // coroutines.
                _startVoting = false;
            }
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        /// <summary>
        /// Setup order matters: the preset is chosen and sent when activation starts, the grid is
        /// built, and each Init method caches the children used later. InitObjects and InitItems
        /// rebuild lists that Reset destroyed, and base.Show runs last, once everything is ready.
        /// </summary>
        public override void Show()
        {
            // Keeps the countdown and the chat handling running while the application window is
            // not focused.
            Application.runInBackground = true;

            TwitchController.Instance.SetNewPreset();
            TwitchController.Instance.TwitchIRC.SendActivation(true, TwitchController.Instance.SendTwitchPreset);

            global::Ui.UiController.UiController.instance.HideOverlayScreen();

            //Build Grid
            TwitchController.Instance.TableList.CreateGrid();

            InitKingPanel();
            InitObjectives();
            InitPriseBar();
            InitVoteLabels();
            InitChat();

            InitMapItem();
            InitObjectIcons();
            InitKingOfGamePanel();
            InitLabels();
            TwitchController.Instance.Restart();
            base.Show();

        }

        private void Activation()
        {

        }

        private void StartVoting()
        {
            // Allows TwitchController to accept votes; Reset sets this back to false.
            TwitchController.Instance.CAN_VOTE = true;
            _startVoting = true;
        }

        /// <summary>
        /// Switches audio to gameplay mode, resumes time and hides the start button. It then shows
        /// the king banner if a king user already exists, or sets level metadata and hides the
        /// banner. Voting is armed last.
        /// </summary>
        public override void OnShown()
        {
            _startButtonPressed = false;
            AppController.instance.audio.SwitchAudioMode(AppControllerAudio.AudioMode.GamePlay);
            AppController.instance.audio.PlaySoundOnTwitchScreenUi();

            base.OnShown();
            // WaitForSeconds runs on scaled time, so a scale of 0 left over from a pause would
            // freeze the countdown and carousel.
            if (Time.timeScale == 0) Time.timeScale = 1f;
            _startButton.SetActive(false);
            if (TwitchController.Instance != null && TwitchController.Instance.TwitchUsersController.KingUser == null)
            {
                TwitchController.Instance.SetLevelMeta();
                _kingUserPanelGO.gameObject.SetActive(false);
            }
            else
            {
                ShowKingUser();
            }
            StartVoting();
        }

        public void FirstShowKingUser()
        {
            ShowKingUser();
        }
        /// <summary>
        /// Shows the banner, scales the king label to 1.1 over 2 seconds, back to 1 over 1 second,
        /// and then hides the banner, about 3 seconds in total.
        /// </summary>
        private void ShowKingUser()
        {
            _kingUserPanelGO.gameObject.SetActive(true);
            _kingUserLabel.transform.DOScale(new Vector3(1.1f, 1.1f, 1f), 2f).SetEase(Ease.InCubic).OnComplete(() => {
                _kingUserLabel.transform.DOScale(Vector3.one, 1f).SetEase(Ease.InCubic).OnComplete(() => {
                    _kingUserPanelGO.gameObject.SetActive(false);
                });
            });
        }

        /// <summary>
        /// Marks the start as pressed, which stops the carousel, and tops the checked objectives up
        /// to three. The list positions of all checked objectives are appended to ObjectivesList.
        /// The scene switch waits one second through DelayedAction.
        /// </summary>
        public void StartGame()
        {
            TwitchController.Instance.CheckValuesForMinimum();

            _startButtonPressed = true;
            // Example: with one objective checked, two more are drawn at random from the unchecked
            // ones.
            if (_objectives.Count(obj => obj.IsChecked) < 3)
                SelectRandomObjectives(3 - _objectives.Count(obj => obj.IsChecked));

            for (int i = 0; i < _objectives.Count; i++)
            {
                if (_objectives[i].IsChecked)
                {
                    TwitchController.Instance.ObjectivesList.Add(i);
                }
            }
            _startButton.SetActive(false);
            StartCoroutine(DelayedAction(1, StartGameAction));
        }
        private void StartGameAction()
        {
            // Turns chat activation off before the screen is hidden and the episode scene starts.
            TwitchController.Instance.TwitchIRC.SendActivation(false);
            Hide();
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click, Vector3.zero);

            AppController.instance.scenes.StartEpisode("scn_twitchEpisodeAlt");
            // Passing false leaves the chat users, and with them the king user, in place for the
            // episode.
            Reset(false);
        }

        /// <summary>
        /// Self-rescheduling loop: it reshuffles the items, waits 5 seconds and starts a new copy
        /// of itself unless the start button has been pressed. StopAllCoroutines in Reset also ends
        /// it.
        /// </summary>
        private IEnumerator Rotate()
        {
            ProcessItemRotator();
            yield return new WaitForSeconds(5f);
            if (!_startButtonPressed)
                StartCoroutine(Rotate());
        }

        /// <summary>
        /// Decrements before drawing, so with a 60-second countdown the first tick shows 00:59 and
        /// the 60th shows 00:00. Minutes come from integer division, so 75 seconds shows 01:15.
        /// </summary>
        private void UpdateTimer()
        {
            _waitTime--;

            string minutes = Mathf.Floor((_waitTime) / 60).ToString("00");
            string seconds = Mathf.RoundToInt(_waitTime % 60).ToString("00");
            _timerLabel.text = minutes + ":" + seconds;

            // From 14 down to 1 second left, each tick gives the label a quick 1.15 scale pulse.
            if (_waitTime < 15 && _waitTime > 0)
            {
                _timerLabel.transform.DOScale(new Vector2(1.15f, 1.15f), 0.25f).SetEase(Ease.OutCubic).OnComplete(() => {
                    _timerLabel.transform.DOScale(Vector2.one, 0.25f).SetEase(Ease.InCubic);
                });
            }
            else if (_waitTime == 0)
            {
                // At zero the label grows to 1.2, and both the timer and the vote label fade to
                // transparent; Reset restores their scale and color.
                _timerLabel.transform.DOScale(new Vector2(1.2f, 1.2f), 0.25f).SetEase(Ease.OutCubic);
                _timerLabel.DOColor(new Color(1, 0.5f, 1, 0), 0.2f).SetEase(Ease.OutCubic);
                _voteLabel.DOColor(new Color(1, 0.5f, 1, 0), 0.2f).SetEase(Ease.OutCubic);
            }
        }

        private void GetReadyForStart()
        {
            _startButton.SetActive(true);
        }

        /// <summary>
        /// Sets _waitTime to delay, runs tickAct before each one-second wait and runs act after the
        /// last wait. A delay of 60 therefore fires act about 60 seconds later, after 60 ticks. A
        /// delay of 0 runs act at once, without ticking.
        /// </summary>
        private IEnumerator DelayedAction(int delay, Action act, Action tickAct = null)
        {
            _waitTime = delay;
            for (int i = 0; i < delay; i++)
            {
                if (tickAct != null)
                    tickAct();
                yield return new WaitForSeconds(1f);
            }

            if (act != null)
                act();
        }


        /// <summary>
        /// Stops every coroutine, which ends the countdown and the carousel, and destroys all
        /// objectives, chat lines, items and map icons, so the next Show must rebuild them. It
        /// dereferences _timerLabel, _voteLabel and _startButton without checks, so Awake and Show
        /// must have run first.
        /// </summary>
        public void Reset(bool withClear = true)
        {
            if (withClear)
                TwitchController.Instance.TwitchUsersController.Clear();
            TwitchController.Instance.CAN_VOTE = false;
            _startVoting = false;
            StopAllCoroutines();
            _timerLabel.text = "00:00";
            _startButton.SetActive(false);

            if (_objectives != null)
            {
                _objectives.ForEach(e => e.Destruct());
                _objectives.Clear();
            }

            if (_chat != null)
            {
                _chat.ForEach(e => { Destroy(e.gameObject); });
                _chat.Clear();
            }

            if (_items != null)
            {
                _items.ForEach(e => e.Destruct());
                _items.Clear();
                // Runs after the list is cleared, so no item is refreshed here.
                UpdateItemsData();
            }

            if (_itemIcons != null)
            {
                _itemIcons.ForEach(e => { Destroy(e.gameObject); });
                _itemIcons.Clear();
            }
            if (_priseBar != null)
                SetPriseBar(0);
            _timerLabel.transform.localScale = Vector3.one;
            // Restores the color that the countdown's end fade changed.
            _timerLabel.color = new Color(1, 0, 1);
            _voteLabel.color = new Color(1, 0, 1);
            _startButton.SetActive(false);
        }

        private void InitVoteLabels()
        {
            Transform timer = gameObject.transform.FindChild("VotePanel/VoteTimer");
            _timerLabel = timer.GetComponent<Text>();
            _timerLabel.text = "00:00";
        }

        private void InitKingOfGamePanel()
        {
            // The king banner lives under TwitchPanel; ShowKingUser toggles that whole object.
            Transform kingUserTF = gameObject.transform.FindChild("TwitchPanel/KingUserLabel");
            Transform actionLabelTF = gameObject.transform.FindChild("TwitchPanel/ActionPanel/ActionLabel");

            _kingUserPanelGO = gameObject.transform.FindChild("TwitchPanel").gameObject;
            _kingUserLabel = kingUserTF.GetComponent<Text>();
            _actionLabel = actionLabelTF.GetComponent<Text>();
        }

        private void InitKingPanel()
        {
            Transform nameLabel = gameObject.transform.FindChild("KingPanel/Header/PlayerName");
            _kingName = nameLabel.GetComponent<Text>();
            _kingName.text = "<NONE>";

            _objectivesGO = gameObject.transform.FindChild("KingPanel/Objectives").gameObject;
        }

        /// <summary>
        /// The first vote gets a random phrase. Otherwise the action line uses the short
        /// achievement name of the stored king user's top action, so KingUser must be non-null
        /// whenever first is false; the name parameter only sets the two labels.
        /// </summary>
        public void SetKingName(string name, bool first = false)
        {
            var kingUser = TwitchController.Instance.TwitchUsersController.KingUser;
            _kingName.text = name;
            _kingUserLabel.text = name.ToUpper();
            _actionLabel.text = first ? GetFirstVote() : TwitchController.Instance.TwitchUsersController.GetAchievementShortName(kingUser.GetTopAction().ActionType).ToUpper();
        }

        private string GetFirstVote()
        {
            var tempList = new List<string>
            {
                "First vote",
                "Pioneer",
                "First!",
                "#VoteEarly",
                "Front runner",
                "Fast hand"
            };

            // Random.Range with int bounds excludes the upper bound, so any of the six keys can be
            // picked, and the chosen key is localized.
            return LocalizationStrings.Get(tempList[UnityEngine.Random.Range(0, tempList.Count)], LocalizationStrings.Category_TWITCH).ToUpper();
        }

        /// <summary>
        /// Creates twelve objectives. The index passed to each runs from 1 to 12, but selection,
        /// SetObjective and ObjectivesList all use list positions 0 to 11. Four are created without
        /// counters. Three are then picked at random.
        /// </summary>
        private void InitObjectives()
        {
            AddObjective("Kill dealers", 1);
            AddObjective("Kill bikers", 2);
            AddObjective("Kill sorters", 3);
            AddObjective("Kill bouncers", 4);
            AddObjective("Kill cop", 5, false);
            AddObjective("Kill them all", 6);
            AddObjective("Hide 10 bodies", 7, false);
            AddObjective("Combo", 8);
            AddObjective("Get drunk partygoers", 9);
            AddObjective("Dance with partygoers", 10);
            AddObjective("Bribe the punk", 11, false);
            AddObjective("Pay for the striptease", 12, false);

            SelectRandomObjectives(3);
        }

        /// <summary>
        /// Unchecks every objective, then toggles each listed position. A position listed twice
        /// toggles twice and ends up unchecked, and a null list changes nothing.
        /// </summary>
        public void SetObjectives(List<int> objectives)
        {
            if (objectives == null) return;

            foreach (var obj in _objectives)
            {
                if (obj.IsChecked) obj.SetChecked(false);
            }

            foreach (var ind in objectives)
                SetObjective(ind);
        }

        /// <summary>
        /// Picks count distinct unchecked objectives and rechecks them together with the ones
        /// already checked. Example: with {2} checked and count 2, a draw of 5 and 9 gives {2,5,9},
        /// which SetObjectives clears and then checks. It does nothing when fewer than three
        /// objectives exist.
        /// </summary>
        public void SelectRandomObjectives(int count)
        {
            if (_objectives.Count < 3) return;

            List<int> notInCurrSelection = new List<int>();
            List<int> currSelection = new List<int>();

            for (int i = 0; i < _objectives.Count; i++)
            {
                if (!_objectives[i].IsChecked)
                    notInCurrSelection.Add(i);
                else currSelection.Add(i);
            }

            for (int i = 0; i < count; i++)
            {
                int id = UnityEngine.Random.Range(0, notInCurrSelection.Count);
                currSelection.Add(notInCurrSelection[id]);
                // Removing the drawn position means a later draw cannot pick it again.
                notInCurrSelection.Remove(notInCurrSelection[id]);
            }

            SetObjectives(currSelection);
        }

        private void AddObjective(string objectiveTitle, int index, bool withCounters = true)
        {
            TwitchObjective newObjective = new TwitchObjective(_objectivesGO, objectiveTitle, index, withCounters);
            _objectives.Add(newObjective);
        }

        private void SetObjective(int id)
        {
            // Positions past the end are ignored.
            if (id >= _objectives.Count)
                return;

            // Toggles rather than sets, which is why SetObjectives unchecks everything first.
            _objectives[id].SetChecked(!_objectives[id].IsChecked);
        }

        public void ClearAllObjectives()
        {
            foreach (var obj in _objectives)
            {
                obj.SetChecked(false);
            }
        }

        private void InitChat()
        {
            _chatLine = (GameObject)Resources.Load("UI/TwitchChatLine");
            _chatRoot = gameObject.transform.Find("ChatPanel/Chat").gameObject;
            // An existing list is kept so the chat lines it holds survive; Reset empties it.
            if (_chat == null)
                _chat = new List<Text>();
        }

        public void AddMessage(string name, string mess, string clr)
        {
            // Accepts the color with or without a leading '#'; for example "ff0000" becomes
            // "#ff0000" inside the color tag.
            var tempClr = !clr.StartsWith("#") ? ("#" + clr) : clr;
            string message = "<color=" + tempClr + ">" + name + "</color>" + " " + mess;
            GameObject temp = (GameObject)Instantiate(_chatLine, _chatRoot.transform.localPosition, Quaternion.identity);
            temp.transform.parent = _chatRoot.transform;
            temp.transform.localScale = Vector3.one;
            // The "##" format prints nothing for zero, so the first line is named "ChatLine_" and
            // the next ones "ChatLine_1", "ChatLine_2" and so on.
            temp.name = "ChatLine_" + _chat.Count.ToString("##");
            Text tempText = temp.GetComponent<Text>();
            tempText.text = message;
            // Tracked so Reset can destroy every line.
            _chat.Add(tempText);

        }

        private void InitObjectIcons()
        {
            _itemRoot = gameObject.transform.Find("ItemsPanel").gameObject;
            _persAnchor = _itemRoot.transform.Find("PersAnchor").gameObject;
            _itemAnchor = _itemRoot.transform.Find("ItemAnchor").gameObject;

            _items = new List<TwitchItem>();
            _itemIcons = new List<GameObject>();

            InitItems();
        }

        /// <summary>
        /// Creates one TwitchItem for each prefab value TwitchController reports; each starts
        /// hidden until the carousel shows it.
        /// </summary>
        public void InitItems()
        {
            var indexes = TwitchController.Instance.GetAllPrefIndexes();
            foreach (var i in indexes)
                AddItem(i);
        }

        public void AddItem(TwitchPrefabValue prefValue)
        {
            var pref = prefValue.Prefab;

            // Values without a prefab get no item.
            if (pref == null) return;
            var isPers = (prefValue.type == TwitchSpawnValue.TwitchSpawnValueE.Actor);
            // Actors are placed under the character anchor; everything else goes under the item
            // anchor.
            TwitchItem temp = new TwitchItem(isPers ? _persAnchor : _itemAnchor, prefValue, prefValue.InVoting, isPers);
            _items.Add(temp);
            temp.Hide(true);
        }

        private void ProcessItemRotator()
        {
            if (!_startButtonPressed)
            {
                Hide4Items();
                // Invoke finds the method by its name string, so renaming Show4Items would
                // silently stop the carousel from showing anything. The 0.35 s gap lets the hide
                // take effect before the new set appears.
                Invoke("Show4Items", 0.35f);
            }
        }



        /// <summary>
        /// Hides every item, both item and actor entries, before the next random set is shown.
        /// </summary>
        private void Hide4Items()
        {
            var items = _items.Where(e => e.IsItemEl).ToList();
            var pers = _items.Where(e => !e.IsItemEl).ToList();

            items.ForEach(e => e.Hide(true));
            pers.ForEach(e => e.Hide(true));
        }

        private void Show4Items()
        {
            // Shuffles by random sort keys and keeps up to five item entries still below their
            // maximum count that are open to voting. The next line does the same for actors, so at
            // most ten entries are visible at once.
            var items = _items.OrderBy(r => UnityEngine.Random.value).Where(e => e.IsItemEl && e.CurrCount < e.MaxCount && e.InVoting).Take(5).ToList();
            var pers = _items.OrderBy(r => UnityEngine.Random.value).Where(e => !e.IsItemEl && e.CurrCount < e.MaxCount && e.InVoting).Take(5).ToList();
            items.ForEach(e => e.Show());
            pers.ForEach(e => e.Show());
        }

        /// <summary>
        /// Unknown ids are ignored. A known id highlights its entry, places one map icon at (x, y)
        /// and refreshes every item's data.
        /// </summary>
        public void SelectItem(int id, int x, int y, string userName)
        {
            if (_items.All(e => e.Id != id))
                return;

            var curr = _items.First(e => e.Id == id);
            curr.ShowSelected();
            CreateItem(curr.IconName, x, y, userName);
            UpdateItemsData();
        }

        /// <summary>
        /// Places a map icon at each spawn target whose PrefabID equals id, using the target's z as
        /// the map's vertical coordinate. The id must match a loaded item, because First is called
        /// before any check. With no matching targets it returns before the highlight, and unlike
        /// the other overload it does not refresh item data.
        /// </summary>
        public void SelectItem(int id, string userName)
        {
            var curr = _items.First(e => e.Id == id);

            var tempItems = TwitchController.Instance.SpawnTargets.FindAll(e => e.PrefabID == id);
            if (tempItems.Count == 0) return;
            foreach (TwitchSpawnValue t in tempItems)
            {
                var x = t.x;
                var z = t.z;
                CreateItem(curr.IconName, x, z, userName);
            }

            curr.ShowSelected();
        }

        private void UpdateItemsData()
        {
            foreach (var temp in _items)
                temp.UpdateData();
        }

        /// <summary>
        /// Searches actors, then traps, then items and returns the first match. It logs and returns
        /// null when the id is in none of them.
        /// </summary>
        private TwitchPrefabValue GetPrefabValueById(int id)
        {
            var tempPref = TwitchController.Instance.ActorPrefabsList.Where(e => e.ID == id);
            if (tempPref.Any())
                return tempPref.First();

            tempPref = TwitchController.Instance.TrapPrefabsList.Where(e => e.ID == id);
            if (tempPref.Any())
                return tempPref.First();

            tempPref = TwitchController.Instance.ItemPrefabsList.Where(e => e.ID == id);
            if (tempPref.Any())
                return tempPref.First();

            Debug.Log("Can`t find TwitchPrefabValue with ID=" + id);
            return null;
        }

        private void InitMapItem()
        {
            _mapItemRoot = gameObject.transform.FindChild("MapPanel/ItemRoot").gameObject;
        }

        /// <summary>
        /// Loads the icon prefab on every call and sets its first child's Text to the user name,
        /// leaving it blank for "OfflineChar". The icon is tracked for Reset, positioned by grid
        /// cell, sized to 160 by 160 and then tweened in.
        /// </summary>
        public void CreateItem(Sprite iconName, int x, int y, string userName)
        {
            var icon = (GameObject)Instantiate(Resources.Load("UI/TwitchItemIcon", typeof(GameObject)), _mapItemRoot.transform.localPosition, Quaternion.identity);
            var text = icon.transform.GetChild(0).GetComponent<Text>();
            if (userName == "OfflineChar")
            {
                text.text = String.Empty;
            }
            else
            {
                text.text = userName;
            }

            _itemIcons.Add(icon);
            icon.transform.parent = _mapItemRoot.transform;
            icon.transform.localScale = Vector3.one;
            icon.transform.position = Vector3.zero;
            var img = icon.GetComponent<Image>();
            // The sprites named "Icons09" and "Icons17" are shown as femaleIcon and maleIcon;
            // every other sprite is used as given.
            if (iconName.name == "Icons09")
            {
                img.sprite = femaleIcon;
            }
            else if (iconName.name == "Icons17")
            {
                img.sprite = maleIcon;
            }
            else img.sprite = iconName;
            img.color = new Color(1, 1, 1, 1);
            img.SetNativeSize();
            // Overrides the native size that was just applied, so every icon uses the same 160 by
            // 160 rect.
            img.rectTransform.sizeDelta = new Vector2(160, 160);
            RectTransform rect = icon.GetComponent<RectTransform>();
            rect.anchoredPosition = GetIconPos(x, y);

            TweenItemIcon(img);
        }

        private void TweenItemIcon(Image img)
        {
            var delay = 0.35f;
            // After a 0.35 s delay the icon settles to half scale over 0.2 s, so its 160 by 160
            // rect appears about 80 by 80.
            img.DOColor(new Color(1, 1, 1, 1), 0.25f).SetEase(Ease.OutCubic).SetDelay(delay);
            img.transform.DOScale(new Vector3(0.5f, 0.5f, 1f), 0.2f).SetEase(Ease.InCubic).SetDelay(delay);
        }

        /// <summary>
        /// Maps a cell of a 100 by 100 grid to the center of that cell on a 1000 by 800 panel, so
        /// each cell is 10 units wide and 8 high. Example: cell (3,7) gives ((3+0.5)*10, (7+0.5)*8)
        /// = (35, 60).
        /// </summary>
        private Vector3 GetIconPos(int x, int y)
        {
            int maxX = 100;
            int maxY = 100;
            int panelWidth = 1000;
            int panelHeight = 800;

            return new Vector3((x + 0.5f) * ((float)panelWidth / maxX), (y + 0.5f) * ((float)panelHeight / maxY), 0f);
        }


        //Gui
        private void InitPriseBar()
        {
            _priseBar = gameObject.transform.Find("VotePanel/Prise/PriseBar").GetComponent<Slider>();
            // Starts the bar empty for each showing; Reset also returns it to 0.
            SetPriseBar(0);
            _voteLabel = gameObject.transform.Find("VotePanel/Vote").GetComponent<Text>();
        }

        public void SetPriseBar(float val)
        {
            _priseBar.value = val;
        }
    }

}
