// Stand-in for Unity's UnityEngine.Random (one shared generator; InitState reseeds it).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) { generator = new System.Random(seed); }

        // A float in [0, 1], both ends included.
        public static float value { get { return (float)(generator.Next(0, 16777217) / 16777216.0); } }

        // Integer range: max is exclusive (returns min when the range is empty).
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? generator.Next(min, max) : generator.Next(max + 1, min + 1);
        }

        // Float range: both ends are included.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double t = generator.NextDouble() * 2.0 * System.Math.PI, r = System.Math.Sqrt(generator.NextDouble());
                return new Vector2((float)(r * System.Math.Cos(t)), (float)(r * System.Math.Sin(t)));
            }
        }
    }
}
