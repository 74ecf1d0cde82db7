// Engine stand-in: UnityEngine.Random.
namespace UnityEngine
{
    /// <summary>
    /// Uses an unseeded System.Random. The float Range never returns max, unlike Unity's, where max
    /// is inclusive.
    /// </summary>
    public static class Random
    {
        static System.Random rng_ = new System.Random();

        public static float value { get { return (float)rng_.NextDouble(); } }
        public static float Range(float min, float max) { return min + (float)rng_.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : rng_.Next(min, max); }
    }
}
