// Stand-in for Unity's Random: static random numbers; the int Range excludes max, the float Range includes it.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random s_Rng = new System.Random();

        // [min, max); min when the two are equal; (max, min] when min is greater.
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            long span = (long)max - min;
            return (int)(min + (long)(s_Rng.NextDouble() * span));
        }

        // [min, max], both ends included.
        public static float Range(float min, float max)
        {
            float t = (float)(s_Rng.Next() / (double)(int.MaxValue - 1));
            return min + (max - min) * t;
        }
    }
}
