/*
 * Turns Twitch IRC chat lines into item votes, actor spawns with target points, and objective
 * picks. Init must run first: it fetches the TwitchIRC component, requests message tags and
 * subscribes OnChatMsgRecieved. Each chat line is split into a display name and a color from its
 * tag block, plus the message text. Depending on CAN_VOTE, the text goes to ParseMessage for
 * commands or to ParseInside for item votes. ParseServerMessage handles "name::text" lines through
 * the same command path. Lines from the bot's own nickname are dropped on both paths.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Assets.Scripts.Ui.TwitchScreen;
using UnityEngine;

namespace Assets.Scripts.TwitchControllers {
    public class TwitchChatParser : MonoBehaviour {

        private TwitchIRC IRC;
        private TwitchUsersController _twitchUsersController;
        
        private bool _isInited = false;
        
        private void OnChatMsgRecieved(string msg) {

            if (TwitchController.Instance == null) return;
            if (!TwitchController.Instance.TWITCH_ENABLED) return;
            
            int i = msg.IndexOf("PRIVMSG #");
            // Skips "PRIVMSG #", the channel name and " :", which is 9 + length + 2 characters;
            // for "PRIVMSG #abc :hi" that is 14 characters past i, leaving "hi". This assumes the
            // marker is present in the line.
            string str1 = msg.Substring(i + IRC.channelName.Length + 11);
            
            // Takes everything from the second character up to the first '!'. With tags enabled,
            // this is the ';'-separated tag list that ParseUserName and ColorFromUsername read.
            string str2 = msg.Substring(1, msg.IndexOf('!') - 1);
            string username = ParseUserName(str2);
            
            
            // ignore bot name
            if (string.Equals(username, TwitchController.Instance.TwitchIRC.nickName, StringComparison.OrdinalIgnoreCase)) return;
            
            string userColor = ColorFromUsername(str2);
            
            // Commands are read only while voting is open; at other times, only '#number' item
            // votes count.
            if (TwitchController.Instance.CAN_VOTE) {
                ParseMessage(username, str1, userColor);
            } else {
                ParseInside(username, str1, userColor);
            }
        }

        public void ParseServerMessage(string msg) {

            if (TwitchController.Instance == null) return;
            if (!TwitchController.Instance.TWITCH_ENABLED) return;
            if (!TwitchController.Instance.CAN_VOTE) return;
            if (string.IsNullOrEmpty(msg) || !msg.Contains("::")) return;


            int index = msg.IndexOf("::");
            // Drops everything up to and including "::"; for "bob::#1 5 5", username is "bob" and
            // str1 is "#1 5 5".
            string str1 = msg.Substring(index).Remove(0, 2);
            string username = msg.Substring(0, index);

            // ignore bot name
            if (string.Equals(username, TwitchController.Instance.TwitchIRC.nickName, StringComparison.OrdinalIgnoreCase)) return;
            
            string userColor = ColorFromServerUsername(username);
                
            ParseMessage(username, str1, userColor);
        }


        /// <summary>
        /// Returns the text after the first '=' in the third ';' field; for
        /// "a=1;color=#FF0000;display-name=Bob" this gives "Bob". It depends on the tag order.
        /// </summary>
        private string ParseUserName(string msg) {
            
            string[] split = msg.Split(';');
            
            int displayNameIndex = split[2].IndexOf('=') + 1;
            return split[2].Substring(displayNameIndex);
            
        }

        /// <summary>
        /// Keeps the second tag's value only when it is exactly seven characters, such as
        /// "#1E90FF". Otherwise it returns ToHtmlStringRGB output, which is six hex digits with no
        /// '#'.
        /// </summary>
        public string ColorFromUsername(string msg) {
            
            string[] split = msg.Split(';');
            
            int colorIndex = split[1].IndexOf('=') + 1;
            
            if (split[1].Substring(colorIndex).Length == 7) {
                return split[1].Substring(colorIndex);
            } else {
                return ColorUtility.ToHtmlStringRGB(GetRandomColor());
            }
        }

        /// <summary>
        /// The argument is not read; every call gives a new random color.
        /// </summary>
        public string ColorFromServerUsername(string msg) {
           return ColorUtility.ToHtmlStringRGB(GetRandomColor());
        }

        private Color GetRandomColor() {
            // Each channel is drawn from 0 to 1; alpha keeps Color's default of 1.
            Color randomColor = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f));
            return randomColor;
        }

        public string GetRandomColorString() {
            return ColorUtility.ToHtmlStringRGB(GetRandomColor());
        }

        public void Init() {

            IRC = GetComponent<TwitchIRC>();
            _twitchUsersController = TwitchController.Instance.TwitchUsersController;
            // Asking for tags is what makes chat lines carry the tag block that the parsing above
            // relies on.
            IRC.SendCommand("CAP REQ :twitch.tv/tags");
            // Clearing listeners first means a repeated Init does not deliver each line twice.
            IRC.messageRecievedEvent.RemoveAllListeners();
            IRC.messageRecievedEvent.AddListener(OnChatMsgRecieved);
            
            _isInited = true;
        }
        

        /// <summary>
        /// Reads the first token after '#' as an item number, so "#3 please" votes for item 3. A
        /// token that does not parse is ignored.
        /// </summary>
        private void ParseInside(string user, string msg, string color) {
            
            if (msg[0].Equals('#')) {
                string[] groups = new string[3];
                
                int itemIndexStart = msg.IndexOf('#') + 1;
                string itemIndex = msg.Substring(itemIndexStart).Trim();
                
                int endOfItemIndex = itemIndex.IndexOf(' ');
                groups[0] = itemIndex.Substring(0, endOfItemIndex >= 0 ? endOfItemIndex : itemIndex.Length);
                
                int itemNumber;
                if (Int32.TryParse(groups[0], out itemNumber)) {
                    TwitchController.VoteForItem(itemNumber);
                }
            }
        }
        
        /// <summary>
        /// Only king users can send "#obj" messages, and those go to ParseObjective; "#obj" from
        /// anyone else is dropped. Every other '#' message goes to ParseCommand.
        /// </summary>
        private void ParseMessage(string user, string msg, string color) {
            
            if (msg[0].Equals('#')) {

                if (TwitchController.Instance.TwitchUsersController.IsKingUser(user)) {
                    if (IsMessageObjective(msg)) {
                        ParseObjective(msg);
                    }
                    else {
                        ParseCommand(user, msg, color);                        
                    }

                }
                else if (!IsMessageObjective(msg)){
                    ParseCommand(user, msg, color);
                }
                
            }
        }

        private void ParseCommand(string user, string msg, string color) {

            // The spawn check runs before the vote limit, so a user over the limit can still get
            // an actor spawned.
            if (!TwitchController.Instance.CheckUserSpawns(user)) {
                if (TwitchController.Instance.CheckMaximumActors())
                {
                    TwitchController.Instance.AddSpawnActorRandom(user, color);
                }
            }
            
            if (!TwitchController.Instance.TwitchUsersController.CheckVoteLimit(user))
                return;
            
            
            string[] groups = new string[3];

            int groupStart = msg.IndexOf('#') + 1;
            string groupText = msg.Substring(groupStart).Trim();
      
            string inputCheck = groupText;
            // Expects exactly "slot x y" with single spaces; "#1  5 5", with a doubled space, is
            // rejected here.
            if (inputCheck.Count(char.IsWhiteSpace) != 2) {
                return;
            }
          
            int index;
            for (index = 0; index < 3; ++index) {
                // The first two tokens end at the next space; the third takes the rest.
                groupStart = index == 2 ? groupText.Length : groupText.IndexOf(' ');
                if (groupStart < 0) {
                    return;
                }
                groups[index] = groupText.Substring(0, groupStart);
                groupText = groupText.Substring(groupStart).Trim();
            }

            if (!groups[1].All(char.IsDigit) || !groups[2].All(char.IsDigit)) {
                return;
            }

        
            int x = Int32.Parse(groups[1]);
            int y = Int32.Parse(groups[2]);

            // Both coordinates must lie in 0 to 100 inclusive; "#2 50 100" passes.
            if (x < 0 || x > 100 || y < 0 || y > 100) {
                return;
            }
            
            // The slot must be one or two digits, and it is passed both as the slot and as the
            // last argument. A non-numeric slot is ignored without any message.
            if (groups[0].All(char.IsDigit)) {
                
                if (groups[0].Length > 2) {
                    return;
                } else {
                    int actorSlot = Int32.Parse(groups[0]);
                    TwitchController.Instance.AddSpawnTarget(user, x, y, actorSlot, color, actorSlot);
                }
                
            }
            
        }

        /// <summary>
        /// "#obj 1 3 3" gives args "1", "3", "3" and zero-based indexes 0 and 2, with the repeat
        /// dropped. More than two spaces, an argument longer than two characters, a non-number or a
        /// "0" rejects the whole message.
        /// </summary>
        private void ParseObjective(string msg) {
            
            if (msg.Length <= 5) return;
            if (!msg.StartsWith("#obj ")) return;
            
            string cmd = msg.Substring(5).Trim();                                   
            
            if(cmd.Count(char.IsWhiteSpace) > 2) {
                return;
            }

            List<int> objIndexes = new List<int>();
            string[] args = cmd.Split(' ');
            
            // Process objectives
            foreach (var arg in args)
            {
                if (string.IsNullOrEmpty(arg) || arg.Length > 2 || !arg.All(char.IsNumber)) return;
                
                int itemCount = Int32.Parse(arg) - 1;
                if (itemCount < 0) return;
                if(!objIndexes.Contains(itemCount))
                    objIndexes.Add(itemCount);
                
            }

            if (objIndexes.Count > 0)
            {
                ProcessObjectives(objIndexes);
            }
        }

        private void ProcessObjectives(List<int> objectives)
        {
            TwitchScreenUi.instance.SetObjectives(objectives);
        }

        /// <summary>
        /// Checks only the "#obj" prefix and a length over five; ParseObjective additionally needs
        /// a space after it.
        /// </summary>
        private bool IsMessageObjective(string msg) {
            if (msg.Length <= 5) return false;
            
            return msg.Substring(0, 4) == "#obj";
        }
    }
}
