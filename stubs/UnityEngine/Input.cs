// Stand-in for Unity's Input: keys, axes, joysticks, touches and the mouse button, as the driver
// sets them for the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly List<KeyCode> toPress = new List<KeyCode>();
        static readonly List<KeyCode> toRelease = new List<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] currentTouches = new Touch[0];
        static Vector2[] nextTouches;
        static bool clickNext;
        static bool mouseDown;

        /// <summary>The axes the game's Input Manager defines.</summary>
        static readonly string[] definedAxes = { "Horizontal", "Vertical", "axis_L_X", "axis_L_Y" };

        internal static string[] joystickNames = new string[0];

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            toPress.Clear();
            toRelease.Clear();
            axes.Clear();
            currentTouches = new Touch[0];
            nextTouches = null;
            clickNext = mouseDown = false;
            joystickNames = new string[0];
        }

        internal static void Press(KeyCode key) { toPress.Add(key); }

        internal static void Release(KeyCode key) { toRelease.Add(key); }

        internal static void SetAxis(string axis, float value)
        {
            if (Array.IndexOf(definedAxes, axis) < 0)
                throw new ArgumentException("Input Axis " + axis + " is not setup.");
            axes[axis] = value;
        }

        internal static void SetTouches(Vector2[] positions) { nextTouches = positions; }

        internal static void ClickMouse(int button) { clickNext = button == 0; }

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyCode k in toPress)
                if (held.Add(k))
                    down.Add(k);
            foreach (KeyCode k in toRelease)
                if (held.Remove(k))
                    up.Add(k);
            toPress.Clear();
            toRelease.Clear();
            mouseDown = clickNext;
            clickNext = false;
            if (nextTouches != null)
            {
                // Only position is filled; fingerId, phase and deltaPosition keep their defaults,
                // whereas Unity sets them for each touch.
                currentTouches = Array.ConvertAll(nextTouches, p => new Touch { position = p });
                nextTouches = null;
            }
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        public static bool anyKeyDown { get { return down.Count > 0 || mouseDown; } }

        /// <summary>
        /// Only button 0 can ever report a press in this stub; Unity also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        public static float GetAxis(string axisName)
        {
            if (Array.IndexOf(definedAxes, axisName) < 0)
                throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            float value;
            // The value is exactly what SetAxis last stored, with no smoothing, and held keys
            // never move an axis here, unlike Unity, where the Input Manager can drive an axis
            // from keys.
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static string[] GetJoystickNames() { return (string[])joystickNames.Clone(); }

        public static int touchCount { get { return currentTouches.Length; } }

        public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }
    }
}
