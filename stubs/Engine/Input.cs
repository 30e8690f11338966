// Stand-in for the Unity engine: Input (keys and mouse buttons pressed through EngineHost) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// This is always 0 in this stub. Unity reports the number of touches currently on the
        /// screen.
        /// </summary>
        public static int touchCount { get { return 0; } }

        public static bool anyKey { get { return s_Held.Count > 0; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        internal static void Press(KeyCode key) { s_Pending.Add(key); }

        // A key pressed before this frame is down and held this frame, and up the frame after.
        internal static void BeginFrame()
        {
            s_Up.Clear();
            foreach (var k in s_Held)
                if (!s_Pending.Contains(k)) s_Up.Add(k);
            s_Down.Clear();
            s_Down.UnionWith(s_Pending);
            s_Held.Clear();
            s_Held.UnionWith(s_Pending);
            s_Pending.Clear();
        }

        internal static void Reset()
        {
            s_Pending.Clear();
            s_Down.Clear();
            s_Held.Clear();
            s_Up.Clear();
            mousePosition = Vector3.zero;
        }
    }

    // Unity's values.
    public enum KeyCode
    {
        None = 0,
        Space = 32,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Keypad9 = 265,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289,
        Mouse0 = 323,
    }
}
