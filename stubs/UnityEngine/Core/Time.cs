// Stands in for UnityEngine.Time: a fixed 1/30 s step per frame, so runs are quick and repeatable.
namespace UnityEngine
{
    public sealed class Time
    {
        internal const float Step = 1f / 30f;
        internal static float s_fixedTime, s_levelStart;
        public static float time { get; private set; }
        static float unscaledTime;
        /// <summary>
        /// Counts fixed 1/30 s frame steps here, while Unity's is wall-clock seconds since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get { return Step * timeScale; } }
        public static float unscaledDeltaTime { get { return Step; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float timeSinceLevelLoad { get { return time - s_levelStart; } }

        internal static void Advance() { time += deltaTime; unscaledTime += Step; frameCount++; }
        internal static void ResetAll() { time = unscaledTime = s_fixedTime = s_levelStart = 0f; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
    }
}
