// Stand-in of UnityEngine.Input (legacy) and KeyCode: answers from a key/mouse/axis state the host or tests set between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static readonly HashSet<string> s_Buttons = new HashSet<string>(), s_ButtonsDown = new HashSet<string>(), s_ButtonsUp = new HashSet<string>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        /// <summary>
        /// Settable here so the host or tests can place the pointer, whereas Unity's
        /// Input.mousePosition is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        // Host/test side: press or release a key (mouse buttons are KeyCode.Mouse0..2); edges last one frame.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && s_Held.Add(key)) s_Down.Add(key);
            if (!down && s_Held.Remove(key)) s_Up.Add(key);
        }

        public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }

        public static void SetButton(string name, bool down)
        {
            if (down && s_Buttons.Add(name)) s_ButtonsDown.Add(name);
            if (!down && s_Buttons.Remove(name)) s_ButtonsUp.Add(name);
        }

        public static void SetAxis(string name, float value) { s_Axes[name] = value; }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        /// <summary>
        /// An unknown button name gives false in this stub, unlike Unity, which throws an
        /// ArgumentException for a button not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string name) { return s_Buttons.Contains(name); }
        public static bool GetButtonDown(string name) { return s_ButtonsDown.Contains(name); }
        public static bool GetButtonUp(string name) { return s_ButtonsUp.Contains(name); }
        public static bool anyKey { get { return s_Held.Count > 0 || s_Buttons.Count > 0; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0 || s_ButtonsDown.Count > 0; } }

        /// <summary>
        /// Returns the raw stored value with no smoothing. An unknown axis gives 0 here, while
        /// Unity throws an ArgumentException.
        /// </summary>
        public static float GetAxis(string name) { return GetAxisRaw(name); }

        public static float GetAxisRaw(string name)
        {
            return s_Axes.TryGetValue(name, out float v) ? v : 0f;
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            s_ButtonsDown.Clear();
            s_ButtonsUp.Clear();
        }

        internal static void ResetInput()
        {
            EndFrame();
            s_Held.Clear();
            s_Buttons.Clear();
            s_Axes.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
