// Stand-in for UnityEngine's Input, Touch, TouchPhase and KeyCode: state set by the host (Host.SetMouse,
// Host.SetTouches, Host.PressKey); "down"/"up" flags hold for the one frame after the state changed.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public partial struct Touch
    {
        public Touch(Vector2 position, TouchPhase phase, Vector2 deltaPosition = default)
        {
            this.position = position;
            this.phase = phase;
            this.deltaPosition = deltaPosition;
        }

        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static partial class Input
    {
        // Host-side state, applied at the start of each frame.
        private static Vector3 s_HostMouse;
        private static bool s_HostHeld;
        private static bool s_PendingDown;
        private static bool s_PendingUp;
        private static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        private static Touch[] s_HostTouches = new Touch[0];

        // This frame's state, read by the game.
        private static Vector3 s_Mouse;
        private static bool s_Held;
        private static bool s_Down;
        private static bool s_Up;
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        private static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition => s_Mouse;
        /// <summary>
        /// Only button 0 is ever reported here, so buttons 1 and 2 always read false, while Unity
        /// also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && s_Held;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Down;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_Up;

        public static int touchCount => s_Touches.Length;
        public static Touch[] touches => (Touch[])s_Touches.Clone();
        public static Touch GetTouch(int index) => s_Touches[index];
        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>A key pressed through Host.PressKey: down for that one frame.</summary>
        public static bool GetKeyDown(KeyCode key) => s_KeysDown.Contains(key);

        internal static void SetMouse(Vector3 position, bool held)
        {
            s_HostMouse = position;
            if (held && !s_HostHeld)
            {
                s_PendingDown = true;
            }
            else if (!held && s_HostHeld)
            {
                s_PendingUp = true;
            }
            s_HostHeld = held;
            // The position is visible at once (the host may query between frames).
            s_Mouse = position;
        }

        internal static void SetTouches(Touch[] touches)
        {
            s_HostTouches = touches ?? new Touch[0];
        }

        internal static void PressKey(KeyCode key)
        {
            s_PendingKeys.Add(key);
        }

        internal static void BeginFrame()
        {
            s_Mouse = s_HostMouse;
            s_Held = s_HostHeld;
            s_Down = s_PendingDown;
            s_Up = s_PendingUp;
            s_PendingDown = false;
            s_PendingUp = false;
            s_KeysDown.Clear();
            s_KeysDown.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
            s_Touches = s_HostTouches;
        }

        internal static void Reset()
        {
            s_HostMouse = Vector3.zero;
            s_HostHeld = false;
            s_PendingDown = false;
            s_PendingUp = false;
            s_PendingKeys.Clear();
            s_HostTouches = new Touch[0];
            s_Mouse = Vector3.zero;
            s_Held = false;
            s_Down = false;
            s_Up = false;
            s_KeysDown.Clear();
            s_Touches = new Touch[0];
            multiTouchEnabled = true;
        }
    }
}
