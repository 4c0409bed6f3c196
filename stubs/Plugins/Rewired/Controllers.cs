// Stand-in of Rewired's controllers, actions and controller maps: data holders.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Mouse,
        Joystick
    }

    public enum InputActionType
    {
        Axis,
        Button
    }

    public enum AxisRange
    {
        Full,
        Positive,
        Negative
    }

    public enum Pole
    {
        Positive,
        Negative
    }

    public class Controller
    {
        public int id { get; internal set; }
        public string name { get; internal set; }
        public ControllerType type { get; internal set; }
        public bool isConnected { get; internal set; } = true;

        internal Controller(int id, string name, ControllerType type)
        {
            this.id = id;
            this.name = name;
            this.type = type;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public sealed class Keyboard : Controller
    {
        internal Keyboard() : base(0, "Keyboard", ControllerType.Keyboard)
        {
        }
    }

    public sealed class Mouse : Controller
    {
        internal Mouse() : base(0, "Mouse", ControllerType.Mouse)
        {
        }
    }

    public sealed class Joystick : Controller
    {
        public bool supportsVibration { get; internal set; } = true;
        public float vibrationLeftMotor { get; private set; }
        public float vibrationRightMotor { get; private set; }

        internal Joystick(int id, string name) : base(id, name, ControllerType.Joystick)
        {
        }

        public void SetVibration(float leftMotorLevel, float rightMotorLevel)
        {
            vibrationLeftMotor = leftMotorLevel;
            vibrationRightMotor = rightMotorLevel;
        }

        /// <summary>
        /// The two durations are ignored in this stub, so the motors keep the given levels until
        /// changed, while Rewired stops each motor once its duration has passed.
        /// </summary>
        public void SetVibration(float leftMotorLevel, float rightMotorLevel, float leftMotorDuration, float rightMotorDuration)
        {
            SetVibration(leftMotorLevel, rightMotorLevel);
        }

        public void StopVibration()
        {
            SetVibration(0f, 0f);
        }
    }

    public sealed class InputAction
    {
        public int id { get; internal set; }
        public string name { get; internal set; }
        public string descriptiveName { get; internal set; }
        public string positiveDescriptiveName { get; internal set; }
        public string negativeDescriptiveName { get; internal set; }
        public int categoryId { get; internal set; }
        public InputActionType type { get; internal set; }
    }

    public class ActionElementMap
    {
        static int nextId;

        public int id { get; internal set; }
        public int actionId { get; internal set; }
        public string elementIdentifierName { get; internal set; }
        public Pole axisContribution { get; internal set; }
        public AxisRange axisRange { get; internal set; }

        internal ActionElementMap()
        {
            id = nextId++;
        }

        public ActionElementMap(ActionElementMap source) : this()
        {
            if (source != null)
            {
                actionId = source.actionId;
                elementIdentifierName = source.elementIdentifierName;
                axisContribution = source.axisContribution;
                axisRange = source.axisRange;
            }
        }

        // Whether this binding belongs in a remapping field for the given range of its action.
        public bool ShowInField(AxisRange fieldRange)
        {
            if (fieldRange == AxisRange.Full)
            {
                return axisRange == AxisRange.Full;
            }
            return axisContribution == (fieldRange == AxisRange.Positive ? Pole.Positive : Pole.Negative);
        }
    }

    public class ControllerMap
    {
        public int categoryId { get; internal set; }
        public int layoutId { get; internal set; }
        public bool enabled { get; set; } = true;
        public Controller controller { get; internal set; }
        public int controllerId => controller.id;
        public ControllerType controllerType => controller.type;
        internal readonly List<ActionElementMap> elementMaps = new List<ActionElementMap>();

        public IEnumerable<ActionElementMap> ElementMapsWithAction(int actionId)
        {
            return elementMaps.Where(m => m.actionId == actionId).ToList();
        }

        public ActionElementMap GetElementMap(int elementMapId)
        {
            return elementMaps.FirstOrDefault(m => m.id == elementMapId);
        }
    }

    public sealed class ControllerStatusChangedEventArgs
    {
        public string name { get; }
        public int controllerId { get; }
        public ControllerType controllerType { get; }
        public Controller controller { get; }

        internal ControllerStatusChangedEventArgs(Controller controller)
        {
            this.controller = controller;
            name = controller.name;
            controllerId = controller.id;
            controllerType = controller.type;
        }
    }
}
