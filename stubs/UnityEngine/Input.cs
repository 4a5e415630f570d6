// Stand-in for the Unity engine (UnityEngine.Input): reads what the caller feeds in. A key set down or up
// between two frames reads as GetKeyDown/GetKeyUp in the next frame; GetKey while it is held.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static HashSet<KeyCode> sHeld = new HashSet<KeyCode>();
        private static HashSet<KeyCode> sPressed = new HashSet<KeyCode>(), sReleased = new HashSet<KeyCode>();
        private static HashSet<KeyCode> sDown = new HashSet<KeyCode>(), sUp = new HashSet<KeyCode>();
        private static Dictionary<string, float> sAxes = new Dictionary<string, float>();

        public static void SetKey(KeyCode key, bool down)
        {
            if (down && sHeld.Add(key))
                sPressed.Add(key);
            if (!down && sHeld.Remove(key))
                sReleased.Add(key);
        }

        public static void SetAxis(string name, float value)
        {
            sAxes[name] = value;
        }

        public static float GetAxis(string axisName)
        {
            float v;
            return sAxes.TryGetValue(axisName, out v) ? v : 0f;
        }

        /// <summary>Takes the presses and releases since the last frame as this frame's (at the frame's start).</summary>
        internal static void Step()
        {
            sDown = sPressed;
            sUp = sReleased;
            sPressed = new HashSet<KeyCode>();
            sReleased = new HashSet<KeyCode>();
        }

        public static bool GetKey(KeyCode key)
        {
            return sHeld.Contains(key) || sDown.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return sDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return sUp.Contains(key);
        }

        internal static void Reset()
        {
            sHeld.Clear();
            sPressed.Clear();
            sReleased.Clear();
            sDown.Clear();
            sUp.Clear();
            sAxes.Clear();
        }
    }
}
