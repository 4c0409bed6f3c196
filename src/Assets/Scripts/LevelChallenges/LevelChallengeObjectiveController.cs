/*
 * Singleton that tracks per-level challenge objectives and survives scene loads. Awake builds one
 * objective per enum value, then fills each with its localization key, stat and amount from a
 * fixed table. Gameplay reports progress through CompleteObjective or the poison, burn and shock
 * counters. Each challenge completes at most once until reset and posts its text to ComboUi when
 * it does. CheckDoneChallenges hands out copies of the completed objectives and then resets
 * everything, so results are read once per level.
 */
using System.Collections.Generic;
using Assets.Scripts.Ui.Combo;
using UnityEngine;

namespace Assets.Scripts.LevelChallenges
{
    public class LevelChallengeObjectiveController : MonoBehaviour
    {
        /// <summary>
        /// Set by the first controller to wake; any later controller removes itself.
        /// </summary>
        public static LevelChallengeObjectiveController Instance;
        /// <summary>
        /// One entry per LevelChallengeTypeE member, filled by InitDictionary; null until Init
        /// runs.
        /// </summary>
        private Dictionary<LevelChallengeObjective.LevelChallengeTypeE, LevelChallengeObjective> _objectives;
        /// <summary>
        /// Guards CompleteObjective against calls before the dictionary and its table exist.
        /// </summary>
        private bool _isInited = false;
        /// <summary>
        /// Counts since the last Restart; each Process call adds one.
        /// </summary>
        private int poisonedCounter;
        private int burnedCounter;
        private int shockedCounter;

        /// <summary>
        /// A second controller destroys only its own component, not its GameObject. The first keeps
        /// Instance and is marked with DontDestroyOnLoad so it persists across scene changes.
        /// </summary>
        public void Awake()
        {
            if (Instance != null)
            {
                Destroy(this);
            }
            else
            {
                DontDestroyOnLoad(this);
                Instance = this;
                Init();
            }
            
        }

        private void Init()
        {
            // InitTriggersInfo indexes the dictionary, so InitDictionary must run first, and
            // _isInited is set only after both have run.
            InitDictionary();
            InitTriggersInfo();
            _isInited = true;
        }

        /// <summary>
        /// Requires Init to have run, since it indexes _objectives for every member. Counters go to
        /// zero and states to Idle, while keys, stats and amounts from the table stay.
        /// </summary>
        public void Restart()
        {
            poisonedCounter = 0;
            burnedCounter = 0;
            shockedCounter = 0;
            foreach (LevelChallengeObjective.LevelChallengeTypeE type in
                System.Enum.GetValues(typeof(LevelChallengeObjective.LevelChallengeTypeE)))
            {
                _objectives[type].TriggerState = LevelChallengeObjective.LevelChallengeStateE.Idle;
            }
        }
        
        private void InitDictionary()
        {
            _objectives = new Dictionary<LevelChallengeObjective.LevelChallengeTypeE, LevelChallengeObjective>();
            // Enum.GetValues yields each defined member once, so Add never meets a duplicate key.
            foreach (LevelChallengeObjective.LevelChallengeTypeE type in
                System.Enum.GetValues(typeof(LevelChallengeObjective.LevelChallengeTypeE)))
            {
                LevelChallengeObjective objective = new LevelChallengeObjective()
                {
                    TriggerState = LevelChallengeObjective.LevelChallengeStateE.Idle,
                    TriggerType = type,
                };          
                _objectives.Add(type, objective);
            }
        }

        /// <summary>
        /// Each of the twelve members has its own case, so the default branch is reached only by a
        /// value that has no case.
        /// </summary>
        private void InitTriggersInfo()
        {
            foreach (LevelChallengeObjective.LevelChallengeTypeE type in
                System.Enum.GetValues(typeof(LevelChallengeObjective.LevelChallengeTypeE)))
            {
                switch (type)
                {
                    case LevelChallengeObjective.LevelChallengeTypeE.ComboX5:
                        // The setter stores this as a key; reading TriggerInfo later returns its
                        // localized, uppercased text.
                        _objectives[type].TriggerInfo = "LevelChallenge/Get Combo x5";
                        _objectives[type].DoneStat = ObjectiveBase.ObjectiveDoneStat.Drug;
                        _objectives[type].DoneStatValue = 10;
                        break;
                    case LevelChallengeObjective.LevelChallengeTypeE.ComboX10:
                        _objectives[type].TriggerInfo = "LevelChallenge/Get Combo x10";
                        _objectives[type].DoneStat = ObjectiveBase.ObjectiveDoneStat.Drug;
                        _objectives[type].DoneStatValue = 20;
                        break;
                    case LevelChallengeObjective.LevelChallengeTypeE.ComboX15:
                        _objectives[type].TriggerInfo = "LevelChallenge/Get Combo x15";
                        _objectives[type].DoneStat = ObjectiveBase.ObjectiveDoneStat.Drug;
                        _objectives[type].DoneStatValue = 30;
                        break;
                    case LevelChallengeObjective.LevelChallengeTypeE.KillCop:
                        _objectives[type].TriggerInfo = "LevelChallenge/Kill Cop";
                        _objectives[type].DoneStat = ObjectiveBase.ObjectiveDoneStat.Drug;
                        _objectives[type].DoneStatValue = 20;
                        break;
                    case LevelChallengeObjective.LevelChallengeTypeE.DestroyHelicopter:
                        _objectives[type].TriggerInfo = "LevelChallenge/Destroy helicopter";
                        _objectives[type].DoneStat = ObjectiveBase.ObjectiveDoneStat.Mystic;
                        _objectives[type].DoneStatValue = 35;
                        break;
                    case LevelChallengeObjective.LevelChallengeTypeE.HideFromCops:
                        _objectives[type].TriggerInfo = "LevelChallenge/Hide from cops";
                        _objectives[type].DoneStat = ObjectiveBase.ObjectiveDoneStat.Stealth;
                        _objectives[type].DoneStatValue = 35;
                        break;
                    case LevelChallengeObjective.LevelChallengeTypeE.BurnX5:
                        _objectives[type].TriggerInfo = "LevelChallenge/Burn 5 partygoers";
                        _objectives[type].DoneStat = ObjectiveBase.ObjectiveDoneStat.Corrupt;
                        _objectives[type].DoneStatValue = 10;
                        break;
                    case LevelChallengeObjective.LevelChallengeTypeE.BurnX10:
                        _objectives[type].TriggerInfo = "LevelChallenge/Burn 10 partygoers";
                        _objectives[type].DoneStat = ObjectiveBase.ObjectiveDoneStat.Corrupt;
                        _objectives[type].DoneStatValue = 25;
                        break;
                    case LevelChallengeObjective.LevelChallengeTypeE.PoisonX5:
                        _objectives[type].TriggerInfo = "LevelChallenge/Poison 5 partygoers";
                        _objectives[type].DoneStat = ObjectiveBase.ObjectiveDoneStat.Drug;
                        _objectives[type].DoneStatValue = 10;
                        break;
                    case LevelChallengeObjective.LevelChallengeTypeE.PoisonX10:
                        _objectives[type].TriggerInfo = "LevelChallenge/Poison 10 partygoers";
                        _objectives[type].DoneStat = ObjectiveBase.ObjectiveDoneStat.Drug;
                        _objectives[type].DoneStatValue = 25;
                        break;  
                    case LevelChallengeObjective.LevelChallengeTypeE.ShockX5:
                        _objectives[type].TriggerInfo = "LevelChallenge/Shock 5 partygoers";
                        _objectives[type].DoneStat = ObjectiveBase.ObjectiveDoneStat.Stealth;
                        _objectives[type].DoneStatValue = 10;
                        break;
                    case LevelChallengeObjective.LevelChallengeTypeE.ShockX10:
                        _objectives[type].TriggerInfo = "LevelChallenge/Shock 10 partygoers";
                        _objectives[type].DoneStat = ObjectiveBase.ObjectiveDoneStat.Stealth;
                        _objectives[type].DoneStatValue = 25;
                        break;      
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Logs every call, repeats included. It returns without effect before Init or when the
        /// challenge is already Done, so ComboUi gets one message per challenge per reset.
        /// </summary>
        public void CompleteObjective(LevelChallengeObjective.LevelChallengeTypeE type)
        {
            Debug.Log(" ----- CompleteObjective ----- " + type.ToString());
            if (!_isInited || _objectives[type].TriggerState == LevelChallengeObjective.LevelChallengeStateE.Done)
            {
                return;
            }
            _objectives[type].TriggerState = LevelChallengeObjective.LevelChallengeStateE.Done;
            ComboUi.instance.AddMessage(_objectives[type].TriggerInfo);
        }

        /// <summary>
        /// Example: calls 1 to 4 only count; call 5 completes PoisonX5; calls 6 to 9 retry PoisonX5
        /// and stop at its Done check; call 10 completes PoisonX10.
        /// </summary>
        public void ProcessPoisonObjective()
        {
            poisonedCounter++;
            if (poisonedCounter >= 5)
            {
                CompleteObjective(LevelChallengeObjective.LevelChallengeTypeE.PoisonX5);
            }
            if (poisonedCounter >= 10)
            {
                CompleteObjective(LevelChallengeObjective.LevelChallengeTypeE.PoisonX10);
            }
        }

        /// <summary>
        /// Same thresholds as poisoning: the 5th call completes BurnX5 and the 10th completes
        /// BurnX10.
        /// </summary>
        public void ProcessBurnObjective()
        {
            burnedCounter++;
            if (burnedCounter >= 5)
            {
                CompleteObjective(LevelChallengeObjective.LevelChallengeTypeE.BurnX5);
            }
            if (burnedCounter >= 10)
            {
                CompleteObjective(LevelChallengeObjective.LevelChallengeTypeE.BurnX10);
            }
        }

        /// <summary>
        /// Same thresholds: the 5th call completes ShockX5 and the 10th completes ShockX10.
        /// </summary>
        public void ProcessShockObjective()
        {
            shockedCounter++;
            if (shockedCounter >= 5)
            {
                CompleteObjective(LevelChallengeObjective.LevelChallengeTypeE.ShockX5);
            }
            if (shockedCounter >= 10)
            {
                CompleteObjective(LevelChallengeObjective.LevelChallengeTypeE.ShockX10);
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so its states change with later completions and
        /// with Restart.
        /// </summary>
        public Dictionary<LevelChallengeObjective.LevelChallengeTypeE, LevelChallengeObjective> GetChallengeObjectives()
        {
            return _objectives;
        }

        /// <summary>
        /// Builds each returned entry as a new object from the original's fields, so the Restart
        /// below does not change what the caller receives. Example: after five poisonings it
        /// returns only PoisonX5, and an immediate second call returns an empty dictionary.
        /// </summary>
        public Dictionary<LevelChallengeObjective.LevelChallengeTypeE, LevelChallengeObjective> CheckDoneChallenges()
        {
            var objectives = new Dictionary<LevelChallengeObjective.LevelChallengeTypeE, LevelChallengeObjective>();
            foreach (LevelChallengeObjective.LevelChallengeTypeE type in
                System.Enum.GetValues(typeof(LevelChallengeObjective.LevelChallengeTypeE)))
            {
                if (_objectives[type].TriggerState == LevelChallengeObjective.LevelChallengeStateE.Done)
                {
                    objectives.Add(type, new LevelChallengeObjective()
                    {
                        TriggerState = _objectives[type].TriggerState,
                        TriggerType = _objectives[type].TriggerType,
                        TriggerInfo = _objectives[type].TriggerInfo,
                        DoneStat = _objectives[type].DoneStat,
                        DoneStatValue = _objectives[type].DoneStatValue,
                    });
                }
            }

            // Resets counters and states before returning, so the next level starts from zero.
            Restart();
            return objectives;
        }
    }
}
