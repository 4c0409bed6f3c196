/*
 * Serializable record for one level challenge: its type, Idle or Done state, a localization key,
 * and the stat and amount tied to it.
 */
using System;

namespace Assets.Scripts.LevelChallenges
{
    [Serializable]
    public class LevelChallengeObjective
    {
        public enum LevelChallengeTypeE
        {
            ComboX5,
            ComboX10,
            /// <summary>
            /// ComboX15 is pinned to 3, so the members after it count on from 4 and no member has
            /// the value 2.
            /// </summary>
            ComboX15 = 3,
            KillCop,
            DestroyHelicopter,
            HideFromCops,
            BurnX5,
            BurnX10,
            PoisonX5,
            PoisonX10,
            ShockX5,
            ShockX10,
        }
        
        public enum LevelChallengeStateE
        {
            Idle,
            Done,
        }
        
        public LevelChallengeTypeE TriggerType;
        public LevelChallengeStateE TriggerState;
        private String infoKey;
        /// <summary>
        /// The getter looks up the stored key in the UI category and uppercases the result on every
        /// read; the setter stores the key unchanged.
        /// </summary>
        public string TriggerInfo
        {
            get
            {
                return global::Ui.LocalizationStrings.Get(infoKey, global::Ui.LocalizationStrings.Category_UI).ToUpper();
            }
            set => infoKey = value;
        }

        public ObjectiveBase.ObjectiveDoneStat DoneStat;
        public int DoneStatValue;
    }
}
