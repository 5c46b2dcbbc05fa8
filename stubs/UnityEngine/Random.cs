// Stand-in for Unity's Random (UnityEngine can't be had here).
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random s_Random = new System.Random();

        /// <summary>A float between min and max.</summary>
        public static float Range(float min, float max)
        {
            return min + (float)s_Random.NextDouble() * (max - min);
        }

        /// <summary>An int from min up to max - 1 (min when max &lt;= min).</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_Random.Next(min, max);
        }
    }
}
