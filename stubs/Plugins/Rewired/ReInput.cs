// Stand-in of Rewired.ReInput: players, controllers, actions and connection events, plus Feed, the host's input entry.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        /// <summary>
        /// isReady is fixed to true here; in Rewired it stays false until an Input Manager has
        /// initialized.
        /// </summary>
        public static bool isReady => true;
        public static PlayerHelper players { get; } = new PlayerHelper();
        public static ControllerHelper controllers { get; } = new ControllerHelper();
        public static MappingHelper mapping { get; } = new MappingHelper();

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        // Every action state takes this frame's value once a frame, also when nobody reads it.
        static ReInput()
        {
            EngineLoop.OnUpdate += () =>
            {
                foreach (var p in players.Players)
                {
                    foreach (var s in p.states.Values)
                    {
                        s.Roll();
                    }
                }
            };
        }

        public sealed class PlayerHelper
        {
            readonly SortedDictionary<int, Player> all = new SortedDictionary<int, Player>();

            public IList<Player> Players => all.Values.ToList();

            // Players come into being when first asked for; player 0 starts with the keyboard and mouse.
            public Player GetPlayer(int playerId)
            {
                if (playerId < 0)
                {
                    return null;
                }
                // Players are created on demand here for any non-negative id; in Rewired the
                // players come from the Input Manager's setup, and an id it was not set up with
                // yields no player.
                if (!all.TryGetValue(playerId, out var p))
                {
                    all[playerId] = p = new Player(playerId);
                    if (playerId == 0)
                    {
                        p.controllers.AddController(controllers.Keyboard, false);
                        p.controllers.AddController(controllers.Mouse, false);
                    }
                }
                return p;
            }
        }

        public sealed class ControllerHelper
        {
            internal readonly List<Joystick> joysticks = new List<Joystick>();

            public Keyboard Keyboard { get; } = new Keyboard();
            public Mouse Mouse { get; } = new Mouse();
            public IList<Joystick> Joysticks => joysticks.ToList();

            public bool IsJoystickAssigned(Joystick joystick)
            {
                return players.Players.Any(p => p.controllers.assigned.Contains(joystick));
            }
        }

        public sealed class MappingHelper
        {
            readonly List<InputAction> actions = new List<InputAction>();
            internal readonly List<string> categories = new List<string> { "Default" };
            internal readonly List<(ControllerType type, int category, ActionElementMap element)> defaults = new List<(ControllerType, int, ActionElementMap)>();

            public IEnumerable<InputAction> Actions => actions.ToList();

            internal InputAction Get(int id)
            {
                return actions.FirstOrDefault(a => a.id == id);
            }

            // An action named before it was defined gets a fresh id from 1000 up, as a button.
            internal InputAction Resolve(string name)
            {
                var a = actions.FirstOrDefault(x => x.name == name);
                return a ?? Feed.DefineAction(Math.Max(1000, actions.Count == 0 ? 0 : actions.Max(x => x.id) + 1), name);
            }

            internal IEnumerable<int> CategoriesOf(ControllerType type)
            {
                return defaults.Where(d => d.type == type).Select(d => d.category).Append(0).Distinct().ToList();
            }

            internal IEnumerable<ActionElementMap> DefaultElements(ControllerType type, int category)
            {
                return defaults.Where(d => d.type == type && d.category == category).Select(d => d.element).ToList();
            }

            internal void Add(InputAction action)
            {
                actions.RemoveAll(a => a.id == action.id);
                actions.Add(action);
            }
        }

        // The host's and the tests' input: actions, button and axis values per player, joysticks and default maps.
        // A value fed is seen from the next frame on: GetButtonDown is true in the one frame it went down.
        public static class Feed
        {
            public static InputAction DefineAction(int id, string name, InputActionType type = InputActionType.Button, int categoryId = 0, string descriptiveName = null)
            {
                var a = new InputAction { id = id, name = name, type = type, categoryId = categoryId, descriptiveName = descriptiveName ?? name };
                mapping.Add(a);
                return a;
            }

            public static void SetButton(int playerId, string action, bool down, ControllerType from = ControllerType.Keyboard)
            {
                SetAxis(playerId, mapping.Resolve(action).id, down ? 1f : 0f, from);
            }

            public static void SetButton(int playerId, int actionId, bool down, ControllerType from = ControllerType.Keyboard)
            {
                SetAxis(playerId, actionId, down ? 1f : 0f, from);
            }

            public static void SetAxis(int playerId, string action, float value, ControllerType from = ControllerType.Keyboard)
            {
                SetAxis(playerId, mapping.Resolve(action).id, value, from);
            }

            // Also makes the player's controller of type `from` its last active one.
            public static void SetAxis(int playerId, int actionId, float value, ControllerType from = ControllerType.Keyboard)
            {
                var p = players.GetPlayer(playerId);
                p.State(actionId).value = value;
                var c = from == ControllerType.Keyboard ? controllers.Keyboard
                    : from == ControllerType.Mouse ? (Controller)controllers.Mouse : p.controllers.assigned.FirstOrDefault(x => x.type == from);
                p.controllers.lastActive = c ?? p.controllers.lastActive;
            }

            public static Joystick ConnectJoystick(string name)
            {
                var j = new Joystick(controllers.joysticks.Count == 0 ? 0 : controllers.joysticks.Max(x => x.id) + 1, name);
                controllers.joysticks.Add(j);
                ControllerConnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(j));
                return j;
            }

            public static void DisconnectJoystick(Joystick joystick)
            {
                if (!controllers.joysticks.Remove(joystick))
                {
                    return;
                }
                joystick.isConnected = false;
                foreach (var p in players.Players)
                {
                    p.controllers.RemoveController(joystick);
                }
                ControllerDisconnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(joystick));
            }

            // A binding of the default maps of a controller type, in a map category ("Default", "UI"...).
            public static ActionElementMap MapElement(ControllerType type, string category, int actionId, string elementIdentifierName,
                Pole contribution = Pole.Positive, AxisRange range = AxisRange.Full)
            {
                if (!mapping.categories.Contains(category))
                {
                    mapping.categories.Add(category);
                }
                var e = new ActionElementMap { actionId = actionId, elementIdentifierName = elementIdentifierName, axisContribution = contribution, axisRange = range };
                mapping.defaults.Add((type, mapping.categories.IndexOf(category), e));
                return e;
            }

            // The element the user pressed while an InputMapper waits: every running mapper binds it.
            public static void PressElement(string elementIdentifierName)
            {
                foreach (var m in InputMapper.running.ToList())
                {
                    m.Map(elementIdentifierName);
                }
            }
        }
    }
}
