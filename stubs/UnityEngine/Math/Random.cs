// Stands in for UnityEngine.Random: a seedable, repeatable random source.
namespace UnityEngine
{
    public sealed class Random
    {
        static int s_seed = 12345;
        static System.Random s_rng = new System.Random(12345);

        public static int seed { get { return s_seed; } set { s_seed = value; s_rng = new System.Random(value); } }

        public static float value { get { return (float)s_rng.NextDouble(); } }

        /// <summary>
        /// Unity's float Range can return max, and its value can return 1; NextDouble stays below
        /// 1, so here max never comes back.
        /// </summary>
        public static float Range(float min, float max) { return min + (max - min) * (float)s_rng.NextDouble(); }
        public static int Range(int min, int max) { return max <= min ? min : s_rng.Next(min, max); }

        public static Vector2 insideUnitCircle
        {
            get { float a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); }
        }
        public static Vector3 onUnitSphere
        {
            get { float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z); return new Vector3(Mathf.Cos(a) * r, Mathf.Sin(a) * r, z); }
        }
        public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }
        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
    }
}
