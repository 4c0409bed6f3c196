/*
 * Shows the key or button sprite bound to a Rewired action on a player's active controller.
 * UpdateImage picks the player, collects that controller's element maps for the action and chooses
 * one, by axis pole when IsAxis is set. It then cleans up the identifier name and takes the sprite
 * from the shared cache at "Ui/KeyPrompts/<controller type>/<name>".
 */
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

namespace Ui
{
    public class DynamicPromptImage : MonoBehaviour
    {
        /// <summary>
        /// UpdateImage ignores calls for any other player ID unless useDefaultInput is set.
        /// </summary>
        public int playerID;

        /// <summary>
        /// Must match a Rewired action name; otherwise First in UpdateImage throws
        /// InvalidOperationException.
        /// </summary>
        public string actionName = "UseSkill";

        private Image image;

        public bool useDefaultInput;

        private Player player;

        public bool IsAxis = false;

        /// <summary>
        /// With IsAxis set, only a binding whose axisContribution equals this pole is used.
        /// </summary>
        public Pole axisContribution;

        [ReadOnly] private string identifierName;

        public void UpdateImage(int playerID)
        {
            if (useDefaultInput)
            {
                // If no default character exists, player keeps its previous value and the passed
                // playerID is used below.
                var character = EpisodeController.instance.characters.GetPlayerCharacterDefault();
                if (character != null)
                {
                    player = Rewired.ReInput.players.GetPlayer(character.playerID);
                    playerID = character.playerID;
                    this.playerID = playerID;
                }
            }
            else
            {
                if (this.playerID != playerID) return;
                player = Rewired.ReInput.players.GetPlayer(playerID);
            }

            var controllerType = GetControllerPromptType(AppController.instance.input.GetActiveController(playerID));

            var inputAction = ReInput.mapping.Actions.First((ma) => ma.name == actionName);
            List<ActionElementMap> actions = GetActionElementMap(player, AppController.instance.input.GetActiveController(playerID), inputAction.id);

            // Copies the first binding, or uses null when the action has no binding on this
            // controller.
            ActionElementMap action = actions.Count > 0 ? new ActionElementMap(actions[0]) : null;

            if (IsAxis)
            {
                // Discards the default choice; if no binding matches the pole, no identifier is
                // used.
                action = null;
                foreach (var actElementMap in actions)
                {
                    if (actElementMap.axisContribution == axisContribution)
                    {
                        action = actElementMap;
                        break;
                    }
                }
            }

            if (action != null)
            {
                identifierName = action.elementIdentifierName;
            }
            else
            {
                // An empty name gives a path ending in "/", and GetSpriteByPath returns its
                // fallback sprite for a key it lacks.
                identifierName = string.Empty;
            }

            identifierName = ProcessUnavailableNames(identifierName);

            // The enum name is the folder name, so the path matches the cache's
            // folder-plus-sprite-name keys.
            var sprite = Ui.UiController.UiController.instance.dynamicPropmtImageCache.GetSpriteByPath("Ui/KeyPrompts/" + controllerType + "/" + identifierName);
            if (sprite != null)
            {
                // The Image is fetched lazily, the first time a sprite is found.
                if (image == null) image = GetComponent<Image>();
                image.sprite = sprite;
                image.SetNativeSize();
            }
        }

        public enum ControllerPromptType
        {
            KEYBOARD,
            XBOX,
            PS,
            MOUSE,
        }

        /// <summary>
        /// Mouse gives MOUSE; a joystick gives XBOX, or PS when its name contains "Sony"; every
        /// other controller type falls back to KEYBOARD.
        /// </summary>
        public static ControllerPromptType GetControllerPromptType(Controller activeController)
        {
            var typeX = ControllerPromptType.KEYBOARD;
            if (activeController.type == ControllerType.Mouse)
            {
                typeX = ControllerPromptType.MOUSE;
            }
            else if (activeController.type == ControllerType.Joystick)
            {
                typeX = ControllerPromptType.XBOX;
                if (activeController.name.Contains("Sony"))
                {
                    typeX = ControllerPromptType.PS;
                }
            }
            return typeX;
        }

        /// <summary>
        /// Keeps only the player's maps for this controller's id and type and gathers every element
        /// bound to the action, so one action can yield several bindings.
        /// </summary>
        private List<ActionElementMap> GetActionElementMap(Rewired.Player player, Controller controller, int actionID)
        {
            List<ActionElementMap> actions = new List<ActionElementMap>();

            foreach (var cm in player.controllers.maps.GetAllMaps().Where((cm) => cm.controllerId == controller.id && cm.controllerType == controller.type))
            {
                foreach (ActionElementMap aemap in cm.ElementMapsWithAction(actionID))
                {
                    actions.Add(aemap);
                }
            }

            return actions;
        }

        /// <summary>
        /// Turns identifiers made of symbols into sprite names, for example "Keypad *" into
        /// "KeypadMultiply"; any other name is returned unchanged.
        /// </summary>
        public static string ProcessUnavailableNames(string name)
        {
            var result = name;

            if (result.Equals("Keypad *"))
            {
                result = "KeypadMultiply";
            }

            if (result.Equals("Keypad /"))
            {
                result = "KeypadDivide";
            }

            if (result.Equals("/"))
            {
                result = "Slash";
            }

            if (result.Equals("."))
            {
                result = "Point";
            }

            return result;
        }
    }
}
