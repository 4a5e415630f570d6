// Stand-in for the Unity engine (UnityEngine.QualitySettings): holds the quality level set; no drawing.
namespace UnityEngine
{
    public static class QualitySettings
    {
        private static int sLevel;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            sLevel = index;
        }

        public static int GetQualityLevel()
        {
            return sLevel;
        }
    }
}
