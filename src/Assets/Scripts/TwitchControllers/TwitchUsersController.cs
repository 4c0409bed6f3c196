/*
 * Tracks chat users who join a Twitch session, limits how many spawns each may vote for, credits
 * them with in-game actions and names the highest scorer as king. CheckNewUser registers users by
 * name, and the first registration calls RefreshKingUser(true), which announces the king through
 * the screen UI and the IRC client. Counts recorded through AddTwitchAction feed each user's
 * GetScore and GetTopAction. ShowTopUsersAchievements ranks users, finds each one's top action in
 * the table filled by Init and posts a localized message. Init must run before any achievement
 * lookup, because the table starts empty and a missing key throws.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Ui.TwitchScreen;
using Ui;
using UnityEngine;

namespace Assets.Scripts.TwitchControllers
{
    public class TwitchUsersController : MonoBehaviour
    {
        /// <summary>
        /// Set only by RefreshKingUser to the highest-scoring user; null before any user joins,
        /// when the list is empty, or after Clear.
        /// </summary>
        public TwitchUser KingUser;
        /// <summary>
        /// Names are unique because CheckNewUser skips a name already present, so Find by name
        /// returns the single entry.
        /// </summary>
        private List<TwitchUser> _usersList = new List<TwitchUser>();
        /// <summary>
        /// Empty until Init runs; every lookup indexes it directly, so a missing action type throws
        /// KeyNotFoundException instead of returning null.
        /// </summary>
        private Dictionary<TwitchAction.TwitchActionE, TwitchActionAchievement> _actionAchievements = new Dictionary<TwitchAction.TwitchActionE, TwitchActionAchievement>();

        /// <summary>
        /// CheckVoteLimit allows another spawn while a user's SpawnCount is below this value; with
        /// 1, the check passes at 0 and fails from 1 on.
        /// </summary>
        public int SpawnPerUserLimit = 1;

        public void Init()
        {
            InitAchievementActions();
        }

        private void InitAchievementActions()
        {
            // Replaces the whole table, so calling Init again rebuilds it. Each entry holds a
            // one-time template, a repeated template using [Count], and a short title. The
            // templates are passed to LocalizationStrings.Get as keys before their placeholders
            // are replaced.
            _actionAchievements = new Dictionary<TwitchAction.TwitchActionE, TwitchActionAchievement>
            {
                {
                    TwitchAction.TwitchActionE.Attack, new TwitchActionAchievement(
                        new List<string> {"[Name] had itchy fists!"},
                        new List<string> {"[Name] tried to pick a fight [Count] times!"}, "Apex Bully")
                },
                {
                    TwitchAction.TwitchActionE.AttackPlayer, new TwitchActionAchievement(
                        new List<string> {"[Name] laid their hands on a Killer!"},
                        new List<string> {"[Name] tried to catch the killer [Count] times!"}, "Vigilante")
                },
                {
                    TwitchAction.TwitchActionE.Knock, new TwitchActionAchievement(
                        new List<string> {"[Name] knocked someone out cold!"},
                        new List<string> {"[Name] landed [Count] KOs!"}, "Mayweather Jr.")
                },
                {
                    TwitchAction.TwitchActionE.Arrested, new TwitchActionAchievement(
                        new List<string> {"[Name]’s about to do their time!"},
                        new List<string> {"[Name] got cuffed [Count] times!"}, "Repeat Offender")
                },
                {
                    TwitchAction.TwitchActionE.CallCops, new TwitchActionAchievement(
                        new List<string> {"[Name]’s fingers dialed 911 first!"},
                        new List<string> {"[Name] let cops take care of it [Count] times!"}, "Snitch")
                },
                {
                    TwitchAction.TwitchActionE.Panic, new TwitchActionAchievement(
                        new List<string> {"[Name] was running for their life!"},
                        new List<string> {"[Name] chicken-panicked [Count] times!"}, "Dr. Wetpants")
                },
                {
                    TwitchAction.TwitchActionE.Vomit, new TwitchActionAchievement(
                        new List<string> {"[Name] showed us his lunch!"},
                        new List<string> {"[Name] showed us their dinner [Count] times!"}, "Boozesick Hero")
                },
                {
                    TwitchAction.TwitchActionE.Fuck, new TwitchActionAchievement(
                        new List<string> {"[Name] took their beaver for a walk!"},
                        new List<string> {"[Name] got it on [Count] times!"}, "Hormone Machine")
                },
                {
                    TwitchAction.TwitchActionE.Attract, new TwitchActionAchievement(
                        new List<string> {"[Name] attracted some prey..."},
                        new List<string> {"[Name] lured [Count] partygoers..."}, "Mane Attraction")
                },
                {
                    TwitchAction.TwitchActionE.Sponsor, new TwitchActionAchievement(
                        new List<string> {"[Name] funded the havoc!"},
                        new List<string> {"[Name] paid for [Count] incidents!"}, "Rich Daddy")
                },
                {
                    TwitchAction.TwitchActionE.BlowUp, new TwitchActionAchievement(
                        new List<string> {"[Name] caused a big blast!"},
                        new List<string> {"[Name] made [Count] things go boom!"}, "Demolition Man")
                },
                {
                    TwitchAction.TwitchActionE.Dance, new TwitchActionAchievement(
                        new List<string> {"[Name] owned the dance floor!"},
                        new List<string> {"[Name] did [Count] dances!"}, "Dancefloor Icon")
                },
                {
                    TwitchAction.TwitchActionE.Eat, new TwitchActionAchievement(
                        new List<string> {"[Name] grabbed a bite"},
                        new List<string> {"[Name] had [Count] dinners at one party!"}, "Bottomless Stomach")
                },
                {
                    TwitchAction.TwitchActionE.Smoke, new TwitchActionAchievement(
                        new List<string> {"[Name] smoked in public!"},
                        new List<string> {"[Name] felt dizzy after [Count] cigs"}, "Chain Smoker")
                },
                {
                    TwitchAction.TwitchActionE.Urinate, new TwitchActionAchievement(
                        new List<string> {"[Name] relieved themselves..."},
                        new List<string> {"[Name] fired the golden laser [Count] times!"}, "The Urinator")
                },
                {
                    TwitchAction.TwitchActionE.Drink, new TwitchActionAchievement(
                        new List<string> {"[Name] uncorked a strong spirit!"},
                        new List<string> {"[Name] just needed those [Count] sips..."}, "Pro Drunkard")
                },
                {
                    TwitchAction.TwitchActionE.Rest, new TwitchActionAchievement(
                        new List<string> {"[Name] chilled like they don't care…"},
                        new List<string> {"[Name] took a break from carnage [Count] times"}, "Indolent Citizen")
                }
            };
        }

        /// <summary>
        /// Registration is ignored for a name already in the list and while the Twitch screen is
        /// hidden. Only the first user triggers a king refresh; later joins leave the current king
        /// in place until RefreshKingUser is called again.
        /// </summary>
        public void CheckNewUser(string userName, string color)
        {
            if (_usersList.Any(e => e.Name == userName) || TwitchScreenUi.instance.hidden)
            {
                return;
            }

            _usersList.Add(new TwitchUser(userName, color));

            if (_usersList.Count == 1)
            {
                RefreshKingUser(true);
            }
        }

        /// <summary>
        /// Unknown names and a hidden Twitch screen both return false, so such users can never
        /// spawn. The check does not change SpawnCount; IncreaseSpawnCounter does that.
        /// </summary>
        public bool CheckVoteLimit(string userName)
        {
            if (!_usersList.Any(e => e.Name == userName) || TwitchScreenUi.instance.hidden)
            {
                return false;
            }

            // Any has already proven the name exists, so Find cannot return null here.
            var user = _usersList.Find(e => e.Name == userName);
            return user.SpawnCount < SpawnPerUserLimit;
        }

        /// <summary>
        /// Counts a spawn without checking the limit itself, so callers need CheckVoteLimit first;
        /// unknown names and a hidden screen are ignored.
        /// </summary>
        public void IncreaseSpawnCounter(string userName)
        {
            if (!_usersList.Any(e => e.Name == userName) || TwitchScreenUi.instance.hidden)
            {
                return;
            }

            var user = _usersList.Find(e => e.Name == userName);
            user.SpawnCount++;
        }

        public bool IsKingUser(string userName)
        {
            return KingUser != null && userName == KingUser.Name;
        }

        /// <summary>
        /// OrderByDescending is a stable sort, so on equal scores the earliest registered user
        /// becomes king. With an empty list KingUser becomes null and nothing is sent or shown.
        /// </summary>
        public void RefreshKingUser(bool first = false)
        {
            var orderedList = _usersList.OrderByDescending(e => e.GetScore()).ToList();
            KingUser = orderedList.FirstOrDefault();

            if (KingUser != null)
            {
                // Objectives are cleared before the new name goes to IRC and the screen.
                TwitchScreenUi.instance.ClearAllObjectives();
                TwitchController.Instance.TwitchIRC.SendKingUser(KingUser.Name);
                TwitchScreenUi.instance.SetKingName(KingUser.Name, first);

                // The first flag goes to SetKingName as well, and only the first announcement
                // plays the intro display.
                if (first)
                {
                    TwitchScreenUi.instance.FirstShowKingUser();
                }
            }
        }

        /// <summary>
        /// Null names are dropped, as are actions arriving once the episode has any result other
        /// than NONE, so end-of-game stats stay fixed; actions from unregistered names are silently
        /// ignored.
        /// </summary>
        public void AddTwitchAction(string user, TwitchAction.TwitchActionE action)
        {
            if (user == null || EpisodeController.instance.gameResult != EpisodeController.GameResult.NONE)
            {

                return;
            }

            if (_usersList.Any(u => user == u.Name))
            {
                _usersList.Find(u => user == u.Name).AddTwitchAction(action);
            }
        }

        /// <summary>
        /// Returns null for an empty list and otherwise excludes the "OfflineChar" entry. Five or
        /// fewer real users come back in join order, unsorted; more come back sorted by score and
        /// cut off. For example, 7 real users give the top 5 and 12 give the top 10. GetRange
        /// cannot overrun, because the filtered list holds exactly usersCount entries.
        /// </summary>
        private List<TwitchUser> GetTopUsers()
        {
            if (_usersList.Count == 0)
            {
                return null;
            }

            List<TwitchUser> topUserList = new List<TwitchUser>();

            int usersCount = _usersList.Count(e => e.Name != "OfflineChar");

            if (usersCount <= 5)
            {
                topUserList = _usersList.FindAll(e => e.Name != "OfflineChar");
            }
            else if (usersCount > 5 && usersCount < 10)
            {
                topUserList = _usersList.OrderByDescending(e => e.GetScore()).ToList().FindAll(e => e.Name != "OfflineChar")
                    .GetRange(0, 5);
            }
            else if (usersCount >= 10)
            {
                topUserList = _usersList.OrderByDescending(e => e.GetScore()).ToList().FindAll(e => e.Name != "OfflineChar")
                    .GetRange(0, 10);
            }

            return topUserList;
        }

        /// <summary>
        /// The early return for zero real users also guarantees that GetTopUsers does not return
        /// null below.
        /// </summary>
        public void ShowTopUsersAchievements()
        {
            if (_usersList.Count(e => e.Name != "OfflineChar") == 0)
            {
                return;
            }

            var topUsers = GetTopUsers();
            foreach (var t in topUsers)
            {
                var userTopAction = GetUserTopAction(t.Name);

                // Users who never performed their top action get no message.
                if (userTopAction.Count == 0)
                {
                    continue;
                }

                // The name and color are passed separately, which is why GetPlayerAchievement
                // strips [Name] from the text.
                TwitchScreenUi.instance.AddMessage(t.Name,
                    GetPlayerAchievement(t.Name, userTopAction.ActionType, userTopAction.Count), t.Color);
            }
        }

        /// <summary>
        /// Returns null for a name not in the list.
        /// </summary>
        private TwitchAction GetUserTopAction(string userName)
        {
            if (!_usersList.Any(user => user.Name == userName))
            {
                return null;
            }

            return _usersList.Find(user => user.Name == userName).GetTopAction();
        }

        /// <summary>
        /// Delegates to each user; what gets reset is decided by TwitchUser.ResetCounters.
        /// </summary>
        public void ResetCounters()
        {
            foreach (var twitchUser in _usersList)
            {
                twitchUser.ResetCounters();
            }
        }

        public int GetUsersCount()
        {
            return _usersList.Count;
        }

        /// <summary>
        /// A count above 1 picks a random repeated template, otherwise a one-time template. For
        /// Knock with count 3, the untranslated "[Name] landed [Count] KOs!" becomes " landed 3
        /// KOs!" with its leading space kept, while the one-time branch trims. An action type
        /// missing from the table throws.
        /// </summary>
        public string GetPlayerAchievement(string username, TwitchAction.TwitchActionE topAction, int count)
        {
            var many = count > 1;

            var text = _actionAchievements[topAction].GetAchievement(many);

            // GetAchievement returns null when either template list is empty.
            if (text == null)
            {
                return string.Empty;
            }

            if (many)
            {
                text = text.Replace("[Name]", string.Empty).Replace("[Count]", count.ToString());
            }
            else
            {
                text = text.Replace("[Name]", string.Empty).Trim();
            }

            return text;
        }

        public string GetAchievementShortName(TwitchAction.TwitchActionE action)
        {
            return _actionAchievements[action].GetShortName();
        }

        /// <summary>
        /// Only the users and king are dropped; the achievement table and the screen UI keep their
        /// state.
        /// </summary>
        public void Clear()
        {
            KingUser = null;
            _usersList.Clear();
        }
    }

    /// <summary>
    /// Holds one action's one-time and repeated message templates together with its short title,
    /// all used as localization keys.
    /// </summary>
    [System.Serializable]
    public class TwitchActionAchievement
    {
        private string _shortName;
        private List<string> _achievementOneList;
        private List<string> _achievementManyList;

        /// <summary>
        /// The lists are copied, so later changes to the caller's lists do not affect this
        /// achievement.
        /// </summary>
        public TwitchActionAchievement(List<string> listOne, List<string> listMany, string shortName)
        {
            _achievementOneList = new List<string>(listOne);
            _achievementManyList = new List<string>(listMany);
            _shortName = shortName;
        }

        public string GetShortName()
        {
            return LocalizationStrings.Get(_shortName, LocalizationStrings.Category_TWITCH);
        }

        /// <summary>
        /// Returns null if either list is empty, even when the requested one has entries. The
        /// integer Random.Range excludes its upper bound, so the index always falls inside the
        /// list.
        /// </summary>
        public string GetAchievement(bool many = true)
        {
            if (_achievementOneList.Count == 0 || _achievementManyList.Count == 0)
            {
                return null;
            }

            if (many)
            {
                return LocalizationStrings.Get(_achievementManyList[Random.Range(0, _achievementManyList.Count)],
                    LocalizationStrings.Category_TWITCH);
            }

            return LocalizationStrings.Get(_achievementOneList[Random.Range(0, _achievementOneList.Count)],
                LocalizationStrings.Category_TWITCH);
        }
    }
}
