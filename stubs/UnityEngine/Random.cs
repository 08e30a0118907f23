// Stand-in for the Unity engine's Random: a seedable generator (Unity 4's Random.seed).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();
        static int _seed;

        public static int seed
        {
            get { return _seed; }
            set { _seed = value; generator = new System.Random(value); }
        }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }

        /// <summary>An int from min included to max excluded; min when max is not above it.</summary>
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

        public static float value { get { return (float)generator.NextDouble(); } }
    }
}
