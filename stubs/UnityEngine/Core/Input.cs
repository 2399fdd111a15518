// Engine stand-in (not Unity): Input reading what the host set (Host.SetAxis/SetButton/SetKey/SetMouse*/SetTouches).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal class KeyState { public bool down; public int changedFrame = -10; }
        internal static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        internal static readonly Dictionary<object, KeyState> s_buttons = new Dictionary<object, KeyState>();
        internal static readonly Dictionary<object, KeyState> s_keys = new Dictionary<object, KeyState>();
        internal static readonly Dictionary<object, KeyState> s_mouse = new Dictionary<object, KeyState>();
        internal static Vector3 s_mousePosition;
        internal static Touch[] s_touches = new Touch[0];

        // A change set between frames shows as Down/Up during the next frame.
        internal static void SetState(Dictionary<object, KeyState> d, object key, bool down)
        {
            KeyState s;
            if (!d.TryGetValue(key, out s)) d[key] = s = new KeyState();
            if (s.down == down) return;
            s.down = down;
            s.changedFrame = Time.frameCount + 1;
        }
        static bool Held(Dictionary<object, KeyState> d, object key) { KeyState s; return d.TryGetValue(key, out s) && s.down; }
        static bool Edge(Dictionary<object, KeyState> d, object key, bool down)
        {
            KeyState s;
            return d.TryGetValue(key, out s) && s.down == down && s.changedFrame == Time.frameCount;
        }

        /// <summary>
        /// An axis the host never set reads 0 here, unlike Unity, which throws an ArgumentException
        /// for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return s_axes.TryGetValue(axisName, out v) ? v : 0f; }
        /// <summary>
        /// Only the sign of the set value comes back here, so 0.4 gives 1 and -0.2 gives -1, unlike
        /// Unity, where a joystick axis gives its raw fractional value.
        /// </summary>
        public static float GetAxisRaw(string axisName) { float v = GetAxis(axisName); return v > 0f ? 1f : v < 0f ? -1f : 0f; }
        /// <summary>
        /// A button the host never set reads false here, unlike Unity, which throws an
        /// ArgumentException for a button name that is not set up.
        /// </summary>
        public static bool GetButton(string buttonName) { return Held(s_buttons, buttonName); }
        public static bool GetButtonDown(string buttonName) { return Edge(s_buttons, buttonName, true); }
        public static bool GetButtonUp(string buttonName) { return Edge(s_buttons, buttonName, false); }
        public static bool GetKey(KeyCode key) { return Held(s_keys, key); }
        public static bool GetKeyDown(KeyCode key) { return Edge(s_keys, key, true); }
        public static bool GetKeyUp(KeyCode key) { return Edge(s_keys, key, false); }
        public static bool GetMouseButton(int button) { return Held(s_mouse, button); }
        public static bool GetMouseButtonDown(int button) { return Edge(s_mouse, button, true); }
        public static bool GetMouseButtonUp(int button) { return Edge(s_mouse, button, false); }
        public static Vector3 mousePosition { get { return s_mousePosition; } }
        public static bool anyKey
        {
            get
            {
                foreach (KeyState s in s_keys.Values) if (s.down) return true;
                foreach (KeyState s in s_mouse.Values) if (s.down) return true;
                return false;
            }
        }
        public static bool touchSupported { get { return true; } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount { get { return s_touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
        public static Touch GetTouch(int index) { return s_touches[index]; }

        internal static void ResetState()
        {
            s_axes.Clear(); s_buttons.Clear(); s_keys.Clear(); s_mouse.Clear();
            s_mousePosition = default(Vector3); s_touches = new Touch[0];
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }
}
