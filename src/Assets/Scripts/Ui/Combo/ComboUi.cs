/*
 * Counts kills into an on-screen combo counter and queues short pop-up messages. AddPoint records
 * each dead character once and raises _destinationPoints. Once that enables updating, Update
 * raises _currPoints by one every TimeToCall seconds until it catches up. Each tick redraws the
 * three stacked counter texts, plays a sound and reports milestones through SharePoints; after the
 * last tick RunEffect picks a title effect by threshold. If no point or tick comes for the reset
 * timeout, which is shorter once a body is found, Reset clears the combo. Messages run as their
 * own chain: each fade-out calls ShowMessageFromList for the next queued message.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Audio;
using Assets.Scripts.Controllers.Game.AchievementController;
using DG.Tweening;
using Ui;
using Ui.Base;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Ease = DG.Tweening.Ease;
using Random = UnityEngine.Random;
using Assets.Scripts.LevelChallenges;

namespace Assets.Scripts.Ui.Combo
{
    public class ComboUi : BaseUi
    {
        //Singleton
        static ComboUi _instance;

        #region References

        /// <summary>
        /// Slid to anchored y -200 to show the counter and to -260 to hide it.
        /// </summary>
        RectTransform _staticComboRect;

        /// <summary>
        /// The plain, _R and _B copies always hold the same text; TickStaticTween jitters _R and _B
        /// in opposite directions around the plain copy.
        /// </summary>
        Text _staticCombo;
        Text _staticComboR;
        Text _staticComboB;

        Text _message;
        Text _messageR;
        Text _messageB;

        RectTransform _rootRect;

        ComboTitleEffects _comboEffects;
        /// <summary>
        /// Keys are combo thresholds. RunEffect stops at the first key above the count, so it
        /// expects the keys to be enumerated in ascending order, and both RunEffect and HideEffect
        /// index key 1 directly.
        /// </summary>
        Dictionary<int, ComboTitleEffects.ComboTitleEffect> _comboEffectDict;
        /// <summary>
        /// Threshold table used instead of _comboEffectDict while no body has been found.
        /// </summary>
        Dictionary<int, ComboTitleEffects.ComboTitleEffect> _comboStealthDict;

        #endregion


        /// <summary>
        /// Stops the same character from scoring twice; Reset empties it so a new combo starts
        /// fresh.
        /// </summary>
        private readonly List<CharacterBase> _deadCharacters = new List<CharacterBase>();

        bool _isInited;
        /// <summary>
        /// Set by AddPoint and cleared by Reset; Update does nothing while it is false.
        /// </summary>
        bool _isNeedUpdate;

        /// <summary>
        /// Displayed count, which catches up to _destinationPoints one step per tick.
        /// </summary>
        int _currPoints;
        int _destinationPoints;

        /// <summary>
        /// Seconds without a new point before the combo resets; the longer stealth value applies
        /// until BodyFound is called.
        /// </summary>
        float TimeToReset = 4.75f;
        float TimeStealthToReset = 10.66f;

        /// <summary>
        /// Seconds since the last point or tick, compared against the active reset timeout.
        /// </summary>
        float TimeSpace;

        /// <summary>
        /// Minimum gap between ticks: three points added at once show as 1, 2, 3 over about 0.15 s.
        /// </summary>
        float TimeToCall = 0.05f;
        float _callDelay;

        /// <summary>
        /// Set on every tick so that RunEffect runs exactly once after the counter catches up.
        /// </summary>
        bool _canShow;

        public bool IsBodyFound;

        float _time = 0.175f;

        /// <summary>
        /// Lets StaticComboShow animate the counter in only once per combo.
        /// </summary>
        bool _isStaticShow;

        ComboTitleEffects.ComboTitleEffect _activeEffect;

        /// <summary>
        /// FIFO queue of pending messages; _messageShow is true while the show/hide chain is
        /// running.
        /// </summary>
        List<string> _messagesList = new List<string>();
        bool _messageShow;

        #region Base

        /// <summary>
        /// The lazy lookup finds the object by the name Awake gives it, so it needs that object in
        /// the scene.
        /// </summary>
        public static ComboUi instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = GameObject.Find("ComboUi").GetComponent<ComboUi>();
                }
                return _instance;
            }
            private set
            {
                _instance = value;
            }
        }

        public override void Awake()
        {
            base.Awake();
            gameObject.name = "ComboUi";
            Init();
        }

        /// <summary>
        /// Expects StaticCombo and Message children, each holding three named Text children. The
        /// effect tables are loaded before Reset because HideEffect reads them.
        /// </summary>
        void Init()
        {
            _comboEffects = gameObject.GetComponent<ComboTitleEffects>();

            Transform staticComboTrans = gameObject.transform.Find("StaticCombo");
            _staticComboRect = staticComboTrans.GetComponent<RectTransform>();

            _staticCombo = staticComboTrans.transform.Find("StaticCombo").GetComponent<Text>();
            _staticComboB = staticComboTrans.transform.Find("StaticCombo_B").GetComponent<Text>();
            _staticComboR = staticComboTrans.transform.Find("StaticCombo_R").GetComponent<Text>();

            Transform messageTrans = gameObject.transform.Find("Message");

            _message = messageTrans.transform.Find("Message").GetComponent<Text>();
            _messageB = messageTrans.transform.Find("Message_B").GetComponent<Text>();
            _messageR = messageTrans.transform.Find("Message_R").GetComponent<Text>();

            _comboEffectDict = _comboEffects.GetComboStateDict();
            _comboStealthDict = _comboEffects.GetStealthStateDict();

            _isStaticShow = true;
            Reset();
            _isInited = true;
        }

        /// <summary>
        /// Example: two points pending give a tick at about 0.05 s (count 1) and another at 0.10 s
        /// (count 2); the next frame takes the else branch and runs RunEffect once.
        /// </summary>
        public override void Update()
        {
            if (!_isInited || !_isNeedUpdate)
                return;

            TimeSpace += Time.deltaTime;
            _callDelay += Time.deltaTime;

            float timeToReset = IsBodyFound ? TimeToReset : TimeStealthToReset;

            if (TimeSpace >= timeToReset)
            {
                Reset();
                // Holds the timer at the limit; Reset has cleared _isNeedUpdate, so the next frame
                // returns early until AddPoint runs again.
                TimeSpace = timeToReset;
            }

            if (_currPoints < _destinationPoints)
            {
                if (_callDelay >= TimeToCall)
                {
                    _callDelay = 0;
                    _canShow = true;

                    // Each tick restarts the reset timer, so the timeout only counts once the
                    // display has caught up.
                    TimeSpace = 0;

                    TickStaticCount();
                }
            }
            else
            {
                if (!_canShow)
                    return;

                _canShow = false;

                RunEffect();
            }
        }

        /// <summary>
        /// A duplicate character is ignored. A new one enables updates, restarts the reset timer
        /// and raises the target by one.
        /// </summary>
        public void AddPoint(CharacterBase dead)
        {
            if (_deadCharacters.Contains(dead))
                return;

            _deadCharacters.Add(dead);
            _isNeedUpdate = true;
            TimeSpace = 0;
            _destinationPoints++;
        }

        /// <summary>
        /// Ends the combo, fades the message out and drops every queued message.
        /// </summary>
        public override void Hide()
        {
            Reset();
            HideMessage();
            _messagesList.Clear();
        }

        #endregion

        /// <summary>
        /// Clearing lets characters already counted score again.
        /// </summary>
        public void ResetDeadChars()
        {
            _deadCharacters.Clear();
        }

        #region Animation

        void StaticComboShow()
        {
            if (_isStaticShow)
                return;

            _isStaticShow = true;
            _staticComboRect.DOAnchorPosY(-200, 0.12f);
            GameTween.Alpha1(_staticCombo, 0.15f, Ease.OutCubic);
            GameTween.Alpha1(_staticComboB, 0.15f, Ease.OutCubic);
            GameTween.Alpha1(_staticComboR, 0.15f, Ease.OutCubic);
        }

        /// <summary>
        /// Unlike StaticComboShow this has no guard, so it always animates.
        /// </summary>
        void StaticComboHide()
        {
            _isStaticShow = false;

            _staticComboRect.DOAnchorPosY(-260, 0.12f);
            GameTween.Alpha0(_staticCombo, 0.15f, Ease.InCubic);
            GameTween.Alpha0(_staticComboB, 0.15f, Ease.InCubic);
            GameTween.Alpha0(_staticComboR, 0.15f, Ease.InCubic);
        }

        void ShowMessage()
        {
            GameTween.Alpha1(_message, 0.15f, Ease.OutCubic);
            GameTween.Alpha1(_messageB, 0.15f, Ease.OutCubic);
            GameTween.Alpha1(_messageR, 0.15f, Ease.OutCubic);
        }

        void HideMessage()
        {
            GameTween.Alpha0(_message, 0.15f, Ease.InCubic);
            GameTween.Alpha0(_messageB, 0.15f, Ease.InCubic);
            GameTween.Alpha0(_messageR, 0.15f, Ease.InCubic);
        }

        void HideMessageFromList()
        {
            GameTween.Alpha0(_message, 0.15f, Ease.InCubic);
            GameTween.Alpha0(_messageB, 0.15f, Ease.InCubic);
            // The completion callback on this last fade continues the chain with the next queued
            // message.
            GameTween.Alpha0(_messageR, ShowMessageFromList, 0.15f, Ease.InCubic);
        }

        #endregion

        /// <summary>
        /// Hides the counter, stops all effects and zeroes both counts; IsBodyFound is cleared, so
        /// the next combo starts in stealth mode.
        /// </summary>
        void Reset()
        {
            IsBodyFound = false;
            HideEffect();

            _destinationPoints = 0;
            _currPoints = 0;
            _isNeedUpdate = false;

            StaticComboHide();
            ResetDeadChars();
        }

        /// <summary>
        /// Runs on every tick. The milestones use ==, and they fire because _currPoints rises by
        /// exactly one per tick: challenges at 5, 10 and 15, achievements at 5, 15 and 25.
        /// </summary>
        void SharePoints()
        {
            Messenger.episode.Publish(new ComboMessage(_currPoints));

            if (LevelChallengeObjectiveController.Instance)
            {
                if (_currPoints == 5)
                {
                    LevelChallengeObjectiveController.Instance.CompleteObjective(LevelChallengeObjective.LevelChallengeTypeE.ComboX5);
                }
                else if (_currPoints == 10)
                {
                    LevelChallengeObjectiveController.Instance.CompleteObjective(LevelChallengeObjective.LevelChallengeTypeE.ComboX10);
                }
                else if (_currPoints == 15)
                {
                    LevelChallengeObjectiveController.Instance.CompleteObjective(LevelChallengeObjective.LevelChallengeTypeE.ComboX15);
                }
            }

            if (AchievementController.Instance)
            {
                if (_currPoints == 5)
                {
                    AchievementController.Instance.ProcessAchievement(StatsAndAchievements.EClientGameState.Combo5);
                }
                else if (_currPoints == 15)
                {
                    AchievementController.Instance.ProcessAchievement(StatsAndAchievements.EClientGameState.Combo15);
                }
                else if (_currPoints == 25)
                {
                    AchievementController.Instance.ProcessAchievement(StatsAndAchievements.EClientGameState.Combo25);
                }
            }
        }

        void TickStaticCount()
        {
            StaticComboShow();

            _currPoints++;

            SharePoints();

            // The third tick shows "COMBO × <size=70>3</size>"; the rich-text size tag draws the
            // number larger.
            string count = string.Format("COMBO × <size=70>{0}</size>", _currPoints);
            _staticCombo.text = count;
            _staticComboB.text = count;
            _staticComboR.text = count;
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Combo_Tick, Vector3.zero);
            TickStaticTween();
        }

        void TickStaticTween()
        {
            // The integer overload of Random.Range excludes its maximum, so randVal is 3 or 4; _R
            // moves up-right, _B down-left, and both spring back to the origin.
            float randVal = Random.Range(3, 5);

            _staticComboR.transform
                .DOLocalMove(new Vector3(randVal, randVal, 0f), .15f)
                .SetEase(Ease.InCubic)
                .OnComplete(() => _staticComboR.transform.DOLocalMove(new Vector3(0f, 0f, 0f), .075f));

            _staticComboB.transform
                .DOLocalMove(new Vector3(-randVal, -randVal, 0f), 0.15f)
                .SetEase(Ease.InCubic)
                .OnComplete(() => _staticComboB.transform.DOLocalMove(new Vector3(0f, 0f, 0f), 0.075f));
        }

        /// <summary>
        /// Starts from the key-1 effect and keeps the last entry whose threshold is at or below the
        /// count. With keys 1, 5 and 10 and a count of 7, it picks the key-5 effect.
        /// </summary>
        void RunEffect()
        {
            ComboTitleEffects.ComboTitleEffect effect = _comboEffectDict[1];

            if (IsBodyFound)
            {
                foreach (int state in _comboEffectDict.Keys)
                {
                    if (_currPoints < state)
                        break;

                    effect = _comboEffectDict[state];
                }
            }
            else
            {
                foreach (int state in _comboStealthDict.Keys)
                {
                    if (_currPoints < state)
                        break;

                    effect = _comboStealthDict[state];
                }
            }

            if (effect == null || effect == _activeEffect)
                return;

            if (_activeEffect == null)
            {
                _activeEffect = effect;
                _activeEffect.Run();
            }
            else
            {
                // HideEffect stops every effect and sets _activeEffect back to the key-1 entry, so
                // if that entry was chosen it stays stopped.
                HideEffect();

                if (effect == _activeEffect)
                    return;

                _activeEffect = effect;
                _activeEffect.Run();
            }
        }

        /// <summary>
        /// Stops the active effect, then every effect in both tables, and leaves the key-1 effect
        /// as _activeEffect.
        /// </summary>
        void HideEffect()
        {
            if (_activeEffect != null)
                _activeEffect.Stop();

            _activeEffect = _comboEffectDict[1];

            foreach (int state in _comboEffectDict.Keys)
            {
                _comboEffectDict[state].Stop();
            }
            foreach (int state in _comboStealthDict.Keys)
            {
                _comboStealthDict[state].Stop();
            }
        }

        /// <summary>
        /// Switches to the shorter timeout and the main effect table; ComboCrash runs only on the
        /// first call per combo.
        /// </summary>
        public void BodyFound()
        {
            if (IsBodyFound == false)
            {
                ComboCrash();
            }
            IsBodyFound = true;
        }

        void ComboCrash()
        {
        }

        /// <summary>
        /// Starts the chain only when it is idle; a running chain picks the new message up when its
        /// current one fades out.
        /// </summary>
        public void AddMessage(string message)
        {
            _messagesList.Add(message);

            if (_messageShow == false)
            {
                ShowMessageFromList();
            }
        }

        /// <summary>
        /// Sets the text at once, fades it in and jitters it after 1 s, and fades it out at 3 s,
        /// which then shows the next message. Invoke uses method names, so those methods must keep
        /// their names.
        /// </summary>
        public void ShowMessageFromList()
        {
            if (_messagesList.Count == 0)
            {
                _messageShow = false;
                return;
            }

            _messageShow = true;

            string mess = _messagesList.FirstOrDefault();

            _message.text = mess;
            _messageR.text = mess;
            _messageB.text = mess;

            _messagesList.Remove(mess);
            Invoke("ShowMessage", 1f);
            Invoke("MessageTween", 1f);
            Invoke("HideMessageFromList", 3f);
        }

        /// <summary>
        /// The _R return tween starts after a _time delay; for _B the delay applies to the return
        /// tween made in the callback.
        /// </summary>
        void MessageTween()
        {
            float randVal = Random.Range(3, 5);
            _messageR.transform
                .DOLocalMove(new Vector3(randVal, randVal, 0f), .15f)
                .SetEase(Ease.InCubic)
                .OnComplete(() => _messageR.transform.DOLocalMove(new Vector3(0f, 0f, 0f), 0.75f))
                .SetDelay(_time);

            _messageB.transform
                .DOLocalMove(new Vector3(-randVal, -randVal, 0f), 0.15f)
                .SetEase(Ease.InCubic)
                .OnComplete(
                    () =>
                        _messageB.transform.DOLocalMove(new Vector3(0f, 0f, 0f), 0.75f)
                            .SetDelay(_time));
        }

        void Log(string mess)
        {
            Debug.Log("<color=red>Combo</color> " + mess);
        }
    }
}
