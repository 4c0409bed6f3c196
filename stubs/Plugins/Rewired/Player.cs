// Stand-in of Rewired.Player: a player's action states (fed by ReInput.Feed, edges per frame) and its controllers and maps.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public sealed class Player
    {
        // One action's input: value is the latest fed; seen and prev are the values of this frame and the previous one.
        internal sealed class ActionState
        {
            public float value;
            public float seen;
            public float prev;
            public float heldTime;
            public float activeTime;
            int frame = -1;

            /// <summary>
            /// A state rolls only on frames where its action is queried, and each roll adds just
            /// one frame's delta to the times. Rewired updates every action every frame, so after
            /// frames with no query, a press can read as "down" here on a later frame than in
            /// Rewired, and held and active times come out shorter.
            /// </summary>
            public void Roll()
            {
                int f = Time.frameCount;
                if (f == frame)
                {
                    return;
                }
                frame = f;
                prev = seen;
                seen = value;
                heldTime = prev != 0f && seen != 0f ? heldTime + Time.unscaledDeltaTime : 0f;
                activeTime = seen != 0f ? activeTime + Time.unscaledDeltaTime : 0f;
            }
        }

        internal readonly Dictionary<int, ActionState> states = new Dictionary<int, ActionState>();

        public int id { get; }
        public string name { get; }
        public ControllerHelper controllers { get; }

        internal Player(int id)
        {
            this.id = id;
            name = "Player" + id;
            controllers = new ControllerHelper(this);
        }

        internal ActionState State(int actionId)
        {
            if (!states.TryGetValue(actionId, out var s))
            {
                states[actionId] = s = new ActionState();
            }
            s.Roll();
            return s;
        }

        ActionState State(string actionName)
        {
            return State(ReInput.mapping.Resolve(actionName).id);
        }

        public bool GetButton(string actionName) => State(actionName).seen != 0f;
        public bool GetButton(int actionId) => State(actionId).seen != 0f;
        public bool GetButtonDown(string actionName) => Down(State(actionName));
        public bool GetButtonDown(int actionId) => Down(State(actionId));
        public bool GetButtonUp(string actionName) => Up(State(actionName));
        public bool GetButtonUp(int actionId) => Up(State(actionId));
        public float GetButtonTimePressed(int actionId) => State(actionId).seen != 0f ? State(actionId).heldTime : 0f;
        public float GetAxisRaw(string actionName) => State(actionName).seen;
        public float GetAxisRaw(int actionId) => State(actionId).seen;
        public float GetAxisTimeActive(int actionId) => State(actionId).activeTime;

        public bool GetAnyButton()
        {
            return ButtonIds().Any(i => State(i).seen != 0f);
        }

        public bool GetAnyButtonDown()
        {
            return ButtonIds().Any(i => Down(State(i)));
        }

        static bool Down(ActionState s) => s.seen != 0f && s.prev == 0f;
        static bool Up(ActionState s) => s.seen == 0f && s.prev != 0f;

        IEnumerable<int> ButtonIds()
        {
            // Only actions that already have a state entry are looked at here, so GetAnyButton and
            // GetAnyButtonDown skip button actions never queried or fed, while Rewired checks
            // every button action.
            return states.Keys.Where(i => ReInput.mapping.Get(i)?.type != InputActionType.Axis).ToList();
        }

        public sealed class ControllerHelper
        {
            readonly Player player;
            internal readonly List<Controller> assigned = new List<Controller>();
            internal Controller lastActive;

            public MapHelper maps { get; }
            public Keyboard Keyboard => ReInput.controllers.Keyboard;
            public IList<Joystick> Joysticks => assigned.OfType<Joystick>().ToList();
            public int joystickCount => assigned.OfType<Joystick>().Count();

            internal ControllerHelper(Player player)
            {
                this.player = player;
                maps = new MapHelper(this);
            }

            public void AddController(Controller controller, bool remove)
            {
                if (controller == null)
                {
                    return;
                }
                if (remove)
                {
                    foreach (var p in ReInput.players.Players.Where(p => p != player))
                    {
                        p.controllers.RemoveController(controller);
                    }
                }
                if (!assigned.Contains(controller))
                {
                    assigned.Add(controller);
                    if (controller is Joystick)
                    {
                        maps.Load(controller);
                    }
                }
            }

            public void RemoveController(Controller controller)
            {
                if (assigned.Remove(controller) && controller is Joystick)
                {
                    maps.all.RemoveAll(m => m.controller == controller);
                }
                if (lastActive == controller)
                {
                    lastActive = null;
                }
            }

            public Controller GetLastActiveController()
            {
                return lastActive;
            }

            public sealed class MapHelper
            {
                readonly ControllerHelper owner;
                internal readonly List<ControllerMap> all = new List<ControllerMap>();
                readonly Dictionary<string, bool> categoryEnabled = new Dictionary<string, bool>();

                internal MapHelper(ControllerHelper owner)
                {
                    this.owner = owner;
                }

                // Replaces the maps of that controller type by fresh copies of the default maps (ReInput.Feed.MapElement).
                public void LoadDefaultMaps(ControllerType controllerType)
                {
                    all.RemoveAll(m => m.controllerType == controllerType);
                    var controllers = controllerType == ControllerType.Keyboard ? new Controller[] { ReInput.controllers.Keyboard }
                        : controllerType == ControllerType.Mouse ? new Controller[] { ReInput.controllers.Mouse }
                        : owner.assigned.Where(c => c.type == controllerType).ToArray();
                    foreach (var c in controllers)
                    {
                        Load(c);
                    }
                }

                internal void Load(Controller controller)
                {
                    foreach (int category in ReInput.mapping.CategoriesOf(controller.type))
                    {
                        var map = new ControllerMap { controller = controller, categoryId = category };
                        map.enabled = !categoryEnabled.TryGetValue(ReInput.mapping.categories[category], out bool enabled) || enabled;
                        map.elementMaps.AddRange(ReInput.mapping.DefaultElements(controller.type, category).Select(e => new ActionElementMap(e)));
                        all.Add(map);
                    }
                }

                public ControllerMap GetMap(ControllerType controllerType, int controllerId, int categoryId, int layoutId)
                {
                    return all.FirstOrDefault(m => m.controllerType == controllerType && m.controllerId == controllerId && m.categoryId == categoryId && m.layoutId == layoutId);
                }

                public IEnumerable<ControllerMap> GetAllMaps()
                {
                    return all.ToList();
                }

                public void SetMapsEnabled(bool state, string categoryName)
                {
                    categoryEnabled[categoryName] = state;
                    int category = ReInput.mapping.categories.IndexOf(categoryName);
                    foreach (var m in all.Where(m => m.categoryId == category))
                    {
                        m.enabled = state;
                    }
                }
            }
        }
    }
}
