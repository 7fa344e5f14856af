// Stands in for UnityEngine.Random (the engine's global random generator).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        /// <summary>Reseeds the generator so a run can be repeated.</summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }

        /// <summary>An int from min up to but excluding max (min when max &lt;= min).</summary>
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            float t = (float)(rng.Next(0, int.MaxValue) / (double)(int.MaxValue - 1));
            return min + (max - min) * t;
        }
    }
}
