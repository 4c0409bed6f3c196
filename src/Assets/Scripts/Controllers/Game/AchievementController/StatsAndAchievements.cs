/*
 * Tracks gameplay counters and unlocks achievements when a counter reaches its required count.
 * Game code reports events through either OnGameStateChange overload, which bumps or overwrites
 * the matching Num* field and raises m_bStoreStats; both do nothing until m_bStatsValid is true.
 * Every frame, Update calls StatsUpdate, which walks the m_Achievements table, compares each
 * unfinished entry's counter with its needCount and marks it completed, then calls StoreStats. The
 * base class keeps everything in memory: persistence, syncing and stat requests are empty virtual
 * hooks for a subclass, and unique-id bookkeeping is handed to UserStats.Instance.
 */
using System;
using UnityEngine;
using Assets.Scripts.Controllers.Misc;

namespace Assets.Scripts.Controllers.Game.AchievementController
{
    /// <summary>
    /// Unity component holding three mappings that must stay in step. An EClientGameState member
    /// picks a Num* counter in both OnGameStateChange switches, an Achievement id picks the same
    /// counter in EvaluateAchievements, and each table entry pairs that id with an R_ACH_*
    /// threshold. Adding an achievement means touching all of them; if one is left out, the counter
    /// either never moves or never unlocks anything.
    /// </summary>
    public class StatsAndAchievements : MonoBehaviour
    {
        #region Required counts and state

        /// <summary>
        /// Thresholds copied into needCount when the m_Achievements field initializer builds the
        /// table, so each instance reads them once at construction; changing one of these statics
        /// later does not alter an existing table. Most are 1, so a single reported event unlocks.
        /// For example, R_ACH_POISON_10 is 10, so NumPoisoned needs ten increments, or one
        /// overwrite to 10 or more, before ACH_POISON_10 completes.
        /// </summary>
        public static int R_ACH_COMPLETE_GAME = 1;
        public static int R_ACH_COMPLETE_HIDDEN_TASK = 1;
        public static int R_ACH_KILL_ALL = 1;
        /// <summary>
        /// The two large thresholds, 11 and 33, belong to ACH_KILL_ALL_ABSOLUTE and
        /// ACH_COMPLETE_ALL_HIDDEN, which read the NumAllKillAll and NumAllHiddenTasks totals fed
        /// by the AllKillAll and AllHidden states.
        /// </summary>
        public static int R_ACH_KILL_ALL_ABSOLUTE = 11;
        public static int R_ACH_COMPLETE_ALL_HIDDEN = 33;
        public static int R_ACH_KILL_BOSS = 1;
        public static int R_ACH_KILL_COP = 1;
        public static int R_ACH_COMBO_X5 = 1;
        public static int R_ACH_COMBO_X15 = 1;
        public static int R_ACH_COMBO_X25 = 1;
        public static int R_ACH_HIDE_FROM_COPS = 1;
        public static int R_ACH_KILL_5_ULTIMATE = 1;
        public static int R_ACH_NO_COPS = 1;
        public static int R_ACH_BALOON_COP = 1;
        public static int R_ACH_REANIMATE_3 = 1;
        public static int R_ACH_DONT_TOUCH_SECURITY = 1;
        public static int R_ACH_KILL_CAR_15_ROW = 1;
        public static int R_ACH_KILL_BIKE_10 = 1;
        public static int R_ACH_POISON_10 = 10;
        public static int R_ACH_CALL_CHICKEN_RUN = 1;
        public static int R_ACH_KILL_BOSS_IN_TIME = 1;
        public static int R_ACH_WIN_BOXING_FIGHT = 1;
        public static int R_ACH_FIRE_KILL_5_ROW = 1;
        public static int R_ACH_CRAFT_ITEM = 1;
        public static int R_ACH_ELECTRIC_KILL_10 = 10;
        public static int R_ACH_FIRE_KILL_10 = 10;
        public static int R_ACH_POISON_AIR = 1;
        public static int R_ACH_STUN_GUN_SECURITY = 1;
        public static int R_ACH_BEAR_IN_TRUNK = 1;
        public static int R_ACH_GET_BLOCKED_ROOM = 1;
        public static int R_ACH_CALL_UFO = 1;
        public static int R_ACH_SING_SONG = 1;
        public static int R_ACH_CALL_GIRLS = 1;
        public static int R_ACH_KILL_MINIBOSS_IN_TIME = 1;
        public static int R_ACH_BIKER_ALARM = 1;
        public static int R_ACH_CALL_SWAT = 1;
        public static int R_ACH_ZOMBIE_RUN = 1;
        public static int R_ACH_BEAR_FOR_COPS = 1;

        public bool m_bRequestedStats;
        /// <summary>
        /// Gate for both OnGameStateChange overloads: while false, reported events are discarded
        /// rather than buffered, so anything reported before it becomes true is lost.
        /// EvaluateAchievements does not check it, so unlocking still runs every frame.
        /// </summary>
        public bool m_bStatsValid;
        /// <summary>
        /// Dirty flag raised after any counter change or unlock. StoreStats runs every frame
        /// regardless and nothing in this class clears the flag, so an override of StoreStats can
        /// read it to decide whether there is anything to write.
        /// </summary>
        public bool m_bStoreStats;

        public int totalCompleteAllAchievements = 0;
        /// <summary>
        /// Within this class, only UnlockAchievement increments this, once per entry that switches
        /// to completed; an entry that is already completed adds nothing.
        /// </summary>
        public int totalAchievements = 0;
        #endregion

        #region Achievement Stats
        /// <summary>
        /// Counters default to zero and are public serialized fields, so values saved on the
        /// component in a scene or prefab become the starting counts. A counter that already meets
        /// its threshold unlocks on the first frame.
        /// </summary>
        [Header("Achievement Stats")]
        /* The per-game stats */
        public int              NumCompleteGame;
        public int              NumHiddenTasks;
        public int              NumKillAll;
        public int              NumKillBoss;
        public int              NumKillCop;
        public int              NumCombo5;
        public int              NumCombo15;
        public int              NumCombo25;
        public int              NumHideFromCops;
        public int              NumKill5Ultimate;
        public int              NumNoCops;
        public int              NumBallonCop;
        public int              NumReanimated;
        public int              NumDontKillSecurity;
        public int              NumKillCar15Row;
        public int              NumKillBike;
        public int              NumPoisoned;
        public int              NumChickenRun;
        public int              NumKillBossInTime;
        public int              NumWinBoxingFight;
        public int              NumFireKill5Row;
        public int              NumCraftedItem;
        public int              NumElectricKill;
        public int              NumFireKill;
        public int              NumPoisonAir;
        public int              NumStunGunSecurity;
        public int              NumBearInTrunk;
        public int              NumGetBlockedRoom;
        public int              NumCallUfo;
        public int              NumSingSong;
        public int              NumCallGirls;
        public int              NumKillMiniBossInTime;
        public int              NumBikerAlarm;
        public int              NumCallSwat;
        public int              NumZombieRun;
        public int              NumBearForCops;
        public int              NumAllKillAll;
        public int              NumAllHiddenTasks;
        #endregion

        [Serializable]
        public class Achievement_t
        {
            /// <summary>
            /// Mutable table entry: completed flips to true in UnlockAchievement, and needCount is
            /// the threshold its counter must reach or exceed. [Serializable] lets Unity show and
            /// save the array in the inspector, where saved values replace what the field
            /// initializer built.
            /// </summary>
            public String      		name;
            public Achievement 		id;
            public String		    description;
            public bool         	completed;
            public int            	needCount;

            /// <summary>
            /// Every entry starts not completed regardless of earlier progress. The table passes
            /// empty strings for name and description, so only id and needCount drive unlocking.
            /// </summary>
            public Achievement_t(
                Achievement id, String name, 
                String desc, int need)
            {
                this.id   		= id;
                this.name       = name;
                this.description  = desc;
                this.needCount = need;
                this.completed 	= false;
            }
        };

        // Current Game state
        public enum EClientGameState
        {
            /// <summary>
            /// Members map by name, not number, to Num* counters in the OnGameStateChange switches.
            /// The numbering differs from Achievement (KillBoss is 3 here while ACH_KILL_BOSS is
            /// 5), so casting between the two enums picks the wrong entry.
            /// </summary>
            CompleteGame,
            HiddenTask,
            KillAll,
            KillBoss,
            KillCop,
            Combo5,
            Combo15,
            Combo25,
            HideFromCops,
            Kill5Ultimate,
            NoCops,
            BallonCop,
            Reanimate,
            DontKillSecurity,
            KillCar15Row,
            KillBike,
            Poison,
            ChickenRun,
            /// <summary>
            /// Explicit value: ChickenRun is 17, so no member has 18, and the rest run on from 19
            /// to AllHidden at 38. An int cast to a value outside the defined members matches no
            /// case in either switch, yet m_bStoreStats is still set.
            /// </summary>
            KillBossInTime = 19,
            WinBoxingFight,
            FireKill5Row,
            CraftItem,
            ElectricKill,
            FireKill,
            PoisonAir,
            StunGunSecurity,
            BearInTrunk,
            GetBlockedRoom,
            CallUfo,
            SingSong,
            CallGirls,
            KillMiniBossInTime,
            BikerAlarm,
            CallSwat,
            ZombieRun,
            BearForCops,
            AllKillAll,
            AllHidden,
        };

        // Define a container to hold the stats
        public class Stat_t
        {
            /// <summary>
            /// Holds only a stat name given at construction.
            /// </summary>
            public String name;
            public Stat_t(String name)
            {
                this.name = name;
            }
        }

        /// <summary>
        /// Forwards the id to UserStats.Instance.AddKillUnique and returns its answer unchanged. No
        /// Num* counter changes here, because counters move only through OnGameStateChange or
        /// direct field writes. Virtual, so a subclass can route the call elsewhere.
        /// </summary>
        public virtual bool AddKillAllUnique(int id)
        {
            return UserStats.Instance.AddKillUnique(id);
        }

        /// <summary>
        /// Same pattern for string ids via AddHiddenUnique; UserStats defines what the returned
        /// bool means, not this class.
        /// </summary>
        public virtual bool AddHiddenUnique(string id)
        {
            return UserStats.Instance.AddHiddenUnique(id);
        }

        /// <summary>
        /// Counting overload: adds one to the counter for eNewState. Repeated calls for the same
        /// state keep adding with no duplicate check, so callers decide whether an event counts
        /// once. For example, three Poison reports move NumPoisoned from 0 to 3, still short of
        /// ACH_POISON_10's threshold of 10.
        /// </summary>
        public void OnGameStateChange(EClientGameState eNewState)
        {
            // The early return also skips the flag below, so a dropped event leaves m_bStoreStats
            // untouched.
            if (!m_bStatsValid) return;

            switch (eNewState)
            {
                case EClientGameState.CompleteGame:
                    NumCompleteGame++;
                    break;
                case EClientGameState.AllKillAll:
                    NumAllKillAll++;
                    break;
                case EClientGameState.AllHidden:
                    NumAllHiddenTasks++;
                    break;
                case EClientGameState.KillAll:
                    NumKillAll++;
                    break;
                case EClientGameState.HiddenTask:
                    NumHiddenTasks++;
                    break;
                case EClientGameState.KillBoss:
                    NumKillBoss++;
                    break;
                case EClientGameState.KillCop:
                    NumKillCop++;
                    break;
                case EClientGameState.Combo5:
                    NumCombo5++;
                    break;
                case EClientGameState.Combo15:
                    NumCombo15++;
                    break;
                case EClientGameState.Combo25:
                    NumCombo25++;
                    break;
                case EClientGameState.HideFromCops:
                    NumHideFromCops++;
                    break;
                case EClientGameState.Kill5Ultimate:
                    NumKill5Ultimate++;
                    break;
                case EClientGameState.NoCops:
                    NumNoCops++;
                    break;
                case EClientGameState.BallonCop:
                    NumBallonCop++;
                    break;
                case EClientGameState.Reanimate:
                    NumReanimated++;
                    break;
                case EClientGameState.DontKillSecurity:
                    NumDontKillSecurity++;
                    break;
                case EClientGameState.KillCar15Row:
                    NumKillCar15Row++;
                    break;
                case EClientGameState.KillBike:
                    NumKillBike++;
                    break;
                case EClientGameState.Poison:
                    NumPoisoned++;
                    break;
                case EClientGameState.ChickenRun:
                    NumChickenRun++;
                    break;
                case EClientGameState.KillBossInTime:
                    NumKillBossInTime++;
                    break;
                case EClientGameState.WinBoxingFight:
                    NumWinBoxingFight++;
                    break;
                case EClientGameState.FireKill5Row:
                    NumFireKill5Row++;
                    break;
                case EClientGameState.CraftItem:
                    NumCraftedItem++;
                    break;
                case EClientGameState.ElectricKill:
                    NumElectricKill++;
                    break;
                case EClientGameState.FireKill:
                    NumFireKill++;
                    break;
                case EClientGameState.PoisonAir:
                    NumPoisonAir++;
                    break;
                case EClientGameState.StunGunSecurity:
                    NumStunGunSecurity++;
                    break;
                case EClientGameState.BearInTrunk:
                    NumBearInTrunk++;
                    break;
                case EClientGameState.GetBlockedRoom:
                    NumGetBlockedRoom++;
                    break;
                case EClientGameState.CallUfo:
                    NumCallUfo++;
                    break;
                case EClientGameState.SingSong:
                    NumSingSong++;
                    break;
                case EClientGameState.CallGirls:
                    NumCallGirls++;
                    break;
                case EClientGameState.KillMiniBossInTime:
                    NumKillMiniBossInTime++;
                    break;
                case EClientGameState.BikerAlarm:
                    NumBikerAlarm++;
                    break;
                case EClientGameState.CallSwat:
                    NumCallSwat++;
                    break;
                case EClientGameState.ZombieRun:
                    NumZombieRun++;
                    break;
                case EClientGameState.BearForCops:
                    NumBearForCops++;
                    break;
            }
            // Set after the switch, so it is raised even when eNewState matches no case.
            m_bStoreStats = true;
        }

        /// <summary>
        /// Overwriting overload: replaces the counter with value instead of adding to it. Values
        /// are taken as given, so a lower or negative number lowers the counter, but an achievement
        /// already completed stays completed because EvaluateAchievements skips it. For example,
        /// value 12 for Poison makes NumPoisoned 12, and ACH_POISON_10 unlocks at the next Update.
        /// </summary>
        public void OnGameStateChange(EClientGameState eNewState, int value)
        {

            if (!m_bStatsValid)
                return;

            switch (eNewState)
            {
                case EClientGameState.CompleteGame:
                    NumCompleteGame = value;
                    break;
                case EClientGameState.HiddenTask:
                    NumHiddenTasks = value;
                    break;
                case EClientGameState.KillAll:
                    NumKillAll = value;
                    break;

                case EClientGameState.AllKillAll:
                    NumAllKillAll = value;
                    break;
                case EClientGameState.AllHidden:
                    NumAllHiddenTasks = value;
                    break;

                case EClientGameState.KillBoss:
                    NumKillBoss = value;
                    break;
                case EClientGameState.KillCop:
                    NumKillCop = value;
                    break;
                case EClientGameState.Combo5:
                    NumCombo5 = value;
                    break;
                case EClientGameState.Combo15:
                    NumCombo15 = value;
                    break;
                case EClientGameState.Combo25:
                    NumCombo25 = value;
                    break;
                case EClientGameState.HideFromCops:
                    NumHideFromCops = value;
                    break;
                case EClientGameState.Kill5Ultimate:
                    NumKill5Ultimate = value;
                    break;
                case EClientGameState.NoCops:
                    NumNoCops = value;
                    break;
                case EClientGameState.BallonCop:
                    NumBallonCop = value;
                    break;
                case EClientGameState.Reanimate:
                    NumReanimated = value;
                    break;
                case EClientGameState.DontKillSecurity:
                    NumDontKillSecurity = value;
                    break;
                case EClientGameState.KillCar15Row:
                    NumKillCar15Row = value;
                    break;
                case EClientGameState.KillBike:
                    NumKillBike = value;
                    break;
                case EClientGameState.Poison:
                    NumPoisoned = value;
                    break;
                case EClientGameState.ChickenRun:
                    NumChickenRun = value;
                    break;
                case EClientGameState.KillBossInTime:
                    NumKillBossInTime = value;
                    break;
                case EClientGameState.WinBoxingFight:
                    NumWinBoxingFight = value;
                    break;
                case EClientGameState.FireKill5Row:
                    NumFireKill5Row = value;
                    break;
                case EClientGameState.CraftItem:
                    NumCraftedItem = value;
                    break;
                case EClientGameState.ElectricKill:
                    NumElectricKill = value;
                    break;
                case EClientGameState.FireKill:
                    NumFireKill = value;
                    break;
                case EClientGameState.PoisonAir:
                    NumPoisonAir = value;
                    break;
                case EClientGameState.StunGunSecurity:
                    NumStunGunSecurity = value;
                    break;
                case EClientGameState.BearInTrunk:
                    NumBearInTrunk = value;
                    break;
                case EClientGameState.GetBlockedRoom:
                    NumGetBlockedRoom = value;
                    break;
                case EClientGameState.CallUfo:
                    NumCallUfo = value;
                    break;
                case EClientGameState.SingSong:
                    NumSingSong = value;
                    break;
                case EClientGameState.CallGirls:
                    NumCallGirls = value;
                    break;
                case EClientGameState.KillMiniBossInTime:
                    NumKillMiniBossInTime = value;
                    break;
                case EClientGameState.BikerAlarm:
                    NumBikerAlarm = value;
                    break;
                case EClientGameState.CallSwat:
                    NumCallSwat = value;
                    break;
                case EClientGameState.ZombieRun:
                    NumZombieRun = value;
                    break;
                case EClientGameState.BearForCops:
                    NumBearForCops = value;
                    break;

            }
            // Raised even when value equals the current count, so every accepted call marks stats
            // dirty.
            m_bStoreStats = true;
        }

        /// <summary>
        /// Unity calls this every frame while the component is enabled, so evaluation and
        /// StoreStats run per frame rather than per event. An unlock caused by OnGameStateChange
        /// happens at the next Update after the counter changes.
        /// </summary>
        public void Update()
        {
            StatsUpdate();
        }

        /// <summary>
        /// Unity calls Awake once when the component loads, before its first Update, so StatsEnable
        /// runs before any evaluation.
        /// </summary>
        public void Awake()
        {
            StatsEnable();
        }

        /// <summary>
        /// Empty base hook; it is the only setup step this class runs from Awake.
        /// </summary>
        public virtual void StatsEnable()
        {

        }

        //
        // Main Update function
        //
        public virtual void StatsUpdate()
        {

            // Evaluation comes first, so unlocks made here, which raise m_bStoreStats, are already
            // visible when StoreStats runs in the same call.
            EvaluateAchievements();
            StoreStats();
        }

        // Helper function to evaluate some key stats and unlock Achievements
        public void EvaluateAchievements()
        {

            // Walks the table in array order, and every id in the current table has a case below.
            // A new id without a case is never checked and never unlocks. The comparisons use >=,
            // so a counter that jumps past needCount still unlocks.
            foreach (Achievement_t ach in m_Achievements)
            {
                // Skipping completed entries keeps UnlockAchievement from being called again and
                // makes unlocks permanent, even if the counter later drops through the overwriting
                // overload.
                if (ach.completed)
                    continue;

                // With counters at their default of zero, an entry whose needCount is zero or less
                // unlocks on the first frame.
                switch (ach.id)
                {
                    case Achievement.ACH_COMPLETE_GAME:
                        if (NumCompleteGame >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_COMPLETE_HIDDEN_TASK:
                        if (NumHiddenTasks >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_KILL_ALL:
                        if (NumKillAll >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;

                    // Counter names do not follow achievement names one to one:
                    // ACH_KILL_ALL_ABSOLUTE reads NumAllKillAll, not NumKillAll.
                    case Achievement.ACH_KILL_ALL_ABSOLUTE:
                        if (NumAllKillAll >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_COMPLETE_ALL_HIDDEN:
                        if (NumAllHiddenTasks >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;

                    case Achievement.ACH_KILL_BOSS:
                        if (NumKillBoss >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_KILL_COP:
                        if (NumKillCop >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_COMBO_X5:
                        if (NumCombo5 >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_COMBO_X15:
                        if (NumCombo15 >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_COMBO_X25:
                        if (NumCombo25 >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_HIDE_FROM_COPS:
                        if (NumHideFromCops >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_KILL_5_ULTIMATE:
                        if (NumKill5Ultimate >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_NO_COPS:
                        if (NumNoCops >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_BALOON_COP:
                        if (NumBallonCop >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    // The number in an id is not what the check uses. R_ACH_REANIMATE_3 is 1, so a
                    // single Reanimate report unlocks this one, and ACH_KILL_BIKE_10 likewise
                    // needs only 1.
                    case Achievement.ACH_REANIMATE_3:
                        if (NumReanimated >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_DONT_TOUCH_SECURITY:
                        if (NumDontKillSecurity >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_KILL_CAR_15_ROW:
                        if (NumKillCar15Row >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_KILL_BIKE_10:
                        if (NumKillBike >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_POISON_10:
                        if (NumPoisoned >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_CALL_CHICKEN_RUN:
                        if (NumChickenRun >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_KILL_BOSS_IN_TIME:
                        if (NumKillBossInTime >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_WIN_BOXING_FIGHT:
                        if (NumWinBoxingFight >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_FIRE_KILL_5_ROW:
                        if (NumFireKill5Row >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_CRAFT_ITEM:
                        if (NumCraftedItem >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_ELECTRIC_KILL_10:
                        if (NumElectricKill >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_FIRE_KILL_10:
                        if (NumFireKill >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_POISON_AIR:
                        if (NumPoisonAir >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_STUN_GUN_SECURITY:
                        if (NumStunGunSecurity >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_BEAR_IN_TRUNK:
                        if (NumBearInTrunk >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_GET_BLOCKED_ROOM:
                        if (NumGetBlockedRoom >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_CALL_UFO:
                        if (NumCallUfo >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_SING_SONG:
                        if (NumSingSong >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_CALL_GIRLS:
                        if (NumCallGirls >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_KILL_MINIBOSS_IN_TIME:
                        if (NumKillMiniBossInTime >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_BIKER_ALARM:
                        if (NumBikerAlarm >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_CALL_SWAT:
                        if (NumCallSwat >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_ZOMBIE_RUN:
                        if (NumZombieRun >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                    case Achievement.ACH_BEAR_FOR_COPS:
                        if (NumBearForCops >= ach.needCount)
                        {
                            UnlockAchievement(ach);
                        }
                        break;
                }
            }
        }

        #region Virtuals

        /// <summary>
        /// Called every frame from StatsUpdate after evaluation. The base does nothing, so without
        /// an override, counters and unlocks live only in this component's memory.
        /// </summary>
        public virtual void StoreStats()
        {

        }

        /// <summary>
        /// Empty hook with no caller in this class; the base leaves completed flags and counters as
        /// they are.
        /// </summary>
        public virtual void ClearAchievements()
        {

        }

        // Achievement tables.
        [Header("Achievements")]
        public Achievement_t[] m_Achievements = new Achievement_t[] {
            new Achievement_t(Achievement.ACH_COMPLETE_GAME,    "",   "", R_ACH_COMPLETE_GAME),
            new Achievement_t(Achievement.ACH_COMPLETE_HIDDEN_TASK, "",   "", R_ACH_COMPLETE_HIDDEN_TASK),
            new Achievement_t(Achievement.ACH_KILL_ALL,    "",   "", R_ACH_KILL_ALL),
            new Achievement_t(Achievement.ACH_KILL_ALL_ABSOLUTE,    "",   "", R_ACH_KILL_ALL_ABSOLUTE),
            new Achievement_t(Achievement.ACH_COMPLETE_ALL_HIDDEN, "",   "", R_ACH_COMPLETE_ALL_HIDDEN),
            new Achievement_t(Achievement.ACH_KILL_BOSS,           "",   "", R_ACH_KILL_BOSS),
            new Achievement_t(Achievement.ACH_KILL_COP,            "",   "", R_ACH_KILL_COP),
            new Achievement_t(Achievement.ACH_COMBO_X5,            "",   "", R_ACH_COMBO_X5),
            new Achievement_t(Achievement.ACH_COMBO_X15,           "",   "", R_ACH_COMBO_X15),
            new Achievement_t(Achievement.ACH_COMBO_X25,           "",   "", R_ACH_COMBO_X25),
            new Achievement_t(Achievement.ACH_HIDE_FROM_COPS,      "",   "", R_ACH_HIDE_FROM_COPS),
            new Achievement_t(Achievement.ACH_KILL_5_ULTIMATE,     "",   "", R_ACH_KILL_5_ULTIMATE),
            new Achievement_t(Achievement.ACH_NO_COPS,             "",   "", R_ACH_NO_COPS),
            new Achievement_t(Achievement.ACH_BALOON_COP,          "",   "", R_ACH_BALOON_COP),
            new Achievement_t(Achievement.ACH_REANIMATE_3,         "",   "", R_ACH_REANIMATE_3),
            new Achievement_t(Achievement.ACH_DONT_TOUCH_SECURITY, "",   "", R_ACH_DONT_TOUCH_SECURITY),
            new Achievement_t(Achievement.ACH_KILL_CAR_15_ROW,     "",   "", R_ACH_KILL_CAR_15_ROW),
            new Achievement_t(Achievement.ACH_KILL_BIKE_10,        "",   "", R_ACH_KILL_BIKE_10),
            new Achievement_t(Achievement.ACH_POISON_10,           "",   "", R_ACH_POISON_10),
            new Achievement_t(Achievement.ACH_CALL_CHICKEN_RUN,    "",   "", R_ACH_CALL_CHICKEN_RUN),
            new Achievement_t(Achievement.ACH_KILL_BOSS_IN_TIME,   "",   "", R_ACH_KILL_BOSS_IN_TIME),
            new Achievement_t(Achievement.ACH_WIN_BOXING_FIGHT,    "",   "", R_ACH_WIN_BOXING_FIGHT),
            new Achievement_t(Achievement.ACH_FIRE_KILL_5_ROW,     "",   "", R_ACH_FIRE_KILL_5_ROW),
            new Achievement_t(Achievement.ACH_CRAFT_ITEM,          "",   "", R_ACH_CRAFT_ITEM),
            new Achievement_t(Achievement.ACH_ELECTRIC_KILL_10,    "",   "", R_ACH_ELECTRIC_KILL_10),
            new Achievement_t(Achievement.ACH_FIRE_KILL_10,        "",   "", R_ACH_FIRE_KILL_10),
            new Achievement_t(Achievement.ACH_POISON_AIR,          "",   "", R_ACH_POISON_AIR),
            new Achievement_t(Achievement.ACH_STUN_GUN_SECURITY,   "",   "", R_ACH_STUN_GUN_SECURITY),
            new Achievement_t(Achievement.ACH_BEAR_IN_TRUNK,       "",   "", R_ACH_BEAR_IN_TRUNK),
            new Achievement_t(Achievement.ACH_GET_BLOCKED_ROOM,    "",   "", R_ACH_GET_BLOCKED_ROOM),
            new Achievement_t(Achievement.ACH_CALL_UFO,            "",   "", R_ACH_CALL_UFO),
            new Achievement_t(Achievement.ACH_SING_SONG,           "",   "", R_ACH_SING_SONG),
            new Achievement_t(Achievement.ACH_CALL_GIRLS,          "",   "", R_ACH_CALL_GIRLS),
            new Achievement_t(Achievement.ACH_KILL_MINIBOSS_IN_TIME, "", "", R_ACH_KILL_MINIBOSS_IN_TIME),
            new Achievement_t(Achievement.ACH_BIKER_ALARM,         "",   "", R_ACH_BIKER_ALARM),
            new Achievement_t(Achievement.ACH_CALL_SWAT,           "",   "", R_ACH_CALL_SWAT),
            new Achievement_t(Achievement.ACH_ZOMBIE_RUN,          "",   "", R_ACH_ZOMBIE_RUN),
            new Achievement_t(Achievement.ACH_BEAR_FOR_COPS,       "",   "", R_ACH_BEAR_FOR_COPS)
        };




        // Unlock this achievement
        public virtual void UnlockAchievement(Achievement_t achievement)
        {
            // This guard makes repeat calls for the same entry, from EvaluateAchievements or
            // elsewhere, leave totalAchievements unchanged.
            if (achievement.completed)
                return;

            // Setting the flag makes EvaluateAchievements skip this entry from the next frame
            // onward. An override that does not call this base must set completed itself, or the
            // entry is rechecked and unlocked again every frame.
            achievement.completed = true;

            totalAchievements++;
            // Raising this lets the StoreStats call that follows in the same StatsUpdate see that
            // something changed.
            m_bStoreStats = true;
        }


        /// <summary>
        /// Empty base hook with no caller in this class; a subclass decides when it runs.
        /// </summary>
        public virtual void SynchronizeAchievements()
        {

        }
        /// <summary>
        /// Empty base hook; nothing in this class calls it.
        /// </summary>
        public virtual void OnUserStatsReceivedMain()
        {

        }

        // An "Enum" of our achievements.
        public enum Achievement : int
        {
            /// <summary>
            /// Each table entry's id; EvaluateAchievements switches on it to choose which Num*
            /// counter to compare.
            /// </summary>
            ACH_COMPLETE_GAME,
            ACH_COMPLETE_HIDDEN_TASK,
            ACH_KILL_ALL,
            ACH_KILL_ALL_ABSOLUTE,
            ACH_COMPLETE_ALL_HIDDEN,
            ACH_KILL_BOSS,
            ACH_KILL_COP, 
            ACH_COMBO_X5,
            ACH_COMBO_X15,
            ACH_COMBO_X25,
            ACH_HIDE_FROM_COPS,
            ACH_KILL_5_ULTIMATE,
            ACH_NO_COPS,
            ACH_BALOON_COP,
            ACH_REANIMATE_3,
            ACH_DONT_TOUCH_SECURITY,
            ACH_KILL_CAR_15_ROW,
            ACH_KILL_BIKE_10,
            ACH_POISON_10,
            ACH_CALL_CHICKEN_RUN,
            /// <summary>
            /// Explicit value: ACH_CALL_CHICKEN_RUN is 19, so no member has 20, and the rest run
            /// from 21 up to ACH_BEAR_FOR_COPS at 38.
            /// </summary>
            ACH_KILL_BOSS_IN_TIME = 21,
            ACH_WIN_BOXING_FIGHT,
            ACH_FIRE_KILL_5_ROW,
            ACH_CRAFT_ITEM,
            ACH_ELECTRIC_KILL_10,
            ACH_FIRE_KILL_10,
            ACH_POISON_AIR,
            ACH_STUN_GUN_SECURITY,
            ACH_BEAR_IN_TRUNK,
            ACH_GET_BLOCKED_ROOM,
            ACH_CALL_UFO,
            ACH_SING_SONG,
            ACH_CALL_GIRLS,
            ACH_KILL_MINIBOSS_IN_TIME,
            ACH_BIKER_ALARM,
            ACH_CALL_SWAT,
            ACH_ZOMBIE_RUN,
            ACH_BEAR_FOR_COPS
        };

        #endregion

        #region Other Virtuals

        // Request stats & achievements
        public virtual void RequestCurrentStats()
        {
        }
        #endregion
    }
}
