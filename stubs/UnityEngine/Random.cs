// Stand-in for the Unity engine (UnityEngine.Random): random numbers.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random sRandom = new System.Random();

        /// <summary>An int from min up to but not including max (min if max &lt;= min).</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : sRandom.Next(min, max);
        }

    }
}
