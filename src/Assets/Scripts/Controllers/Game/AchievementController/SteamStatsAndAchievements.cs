using Steamworks;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game.AchievementController
{
    // Steam side of the achievements: asks Steam for the user's stats, unlocks achievements and stores the counters there.
    public class SteamStatsAndAchievements : StatsAndAchievements
    {
        /// <summary>
        /// Kept in a field so the callback stays registered and can be unregistered on destroy.
        /// </summary>
        private Callback<UserStatsReceived_t> userStatsReceived;

        public override void StatsEnable()
        {
            if (!SteamManager.Initialized)
            {
                return;
            }
            userStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
            RequestCurrentStats();
        }

        public override void RequestCurrentStats()
        {
            // Stats stay invalid until the reply arrives, so StoreStats does nothing in between.
            m_bStatsValid = false;
            m_bRequestedStats = SteamUserStats.RequestCurrentStats();
        }

        private void OnUserStatsReceived(UserStatsReceived_t callback)
        {
            // On a failed reply m_bStatsValid stays false, so nothing is stored.
            if (callback.m_eResult != EResult.k_EResultOK)
            {
                Debug.Log("SteamStatsAndAchievements: stats not received: " + callback.m_eResult);
                return;
            }
            OnUserStatsReceivedMain();
        }

        public override void OnUserStatsReceivedMain()
        {
            SteamStats.Instance.ReadStats(this);
            SynchronizeAchievements();
            m_bStatsValid = true;
        }

        /// <summary>
        /// Steam's state wins over the local flag when it can be read. totalAchievements is
        /// recounted from zero each time.
        /// </summary>
        public override void SynchronizeAchievements()
        {
            totalAchievements = 0;
            foreach (Achievement_t achievement in m_Achievements)
            {
                bool achieved;
                if (SteamUserStats.GetAchievement(achievement.id.ToString(), out achieved))
                {
                    achievement.completed = achieved;
                }
                if (achievement.completed)
                {
                    totalAchievements++;
                }
            }
        }

        public override void UnlockAchievement(Achievement_t achievement)
        {
            // Achievements already completed are not sent to Steam again.
            if (achievement.completed)
            {
                return;
            }
            base.UnlockAchievement(achievement);
            SteamUserStats.SetAchievement(achievement.id.ToString());
            Debug.Log("Achievement unlocked: " + achievement.id);
        }

        public override void StoreStats()
        {
            if (!m_bStatsValid || !m_bStoreStats)
            {
                return;
            }
            SteamStats.Instance.WriteStats(this);
            // m_bStoreStats stays set when StoreStats fails, so the next call retries.
            m_bStoreStats = !SteamUserStats.StoreStats();
        }

        private void OnDestroy()
        {
            if (userStatsReceived != null)
            {
                userStatsReceived.Unregister();
            }
        }
    }
}
