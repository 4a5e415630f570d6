// Stand-in for the Unity engine (UnityEngine.Time): the clock of the frame loop, which steps by
// fixedDeltaTime each frame (EngineLoop.Frame).
namespace UnityEngine
{
    public static class Time
    {
        internal static double sTime;
        private static float sDeltaTime;

        public static float fixedDeltaTime = 0.02f;

        public static float deltaTime
        {
            get { return sDeltaTime; }
        }

        public static int frameCount { get; private set; }

        /// <summary>The loop's frames stand for real time: the time since the loop's start.</summary>
        public static float realtimeSinceStartup
        {
            get { return (float)sTime; }
        }

        internal static void Step()
        {
            sDeltaTime = fixedDeltaTime;
            sTime += fixedDeltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            sTime = 0;
            sDeltaTime = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
        }
    }
}
