// Stand-in for the Unity engine (UnityEngine.Input): reads what the caller feeds in. A key set up (after it was
// set down) between two frames reads as GetKeyUp in the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static HashSet<KeyCode> sHeld = new HashSet<KeyCode>();
        private static HashSet<KeyCode> sReleased = new HashSet<KeyCode>();
        private static HashSet<KeyCode> sUp = new HashSet<KeyCode>();

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                sHeld.Add(key);
            if (!down && sHeld.Remove(key))
                sReleased.Add(key);
        }

        /// <summary>Takes the releases since the last frame as this frame's (at the frame's start).</summary>
        internal static void Step()
        {
            sUp = sReleased;
            sReleased = new HashSet<KeyCode>();
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return sUp.Contains(key);
        }

        internal static void Reset()
        {
            sHeld.Clear();
            sReleased.Clear();
            sUp.Clear();
        }
    }
}
