// Stand-in for UnityEngine.Time: the clock of the player loop (PlayerLoopRunner advances it each frame).
namespace UnityEngine
{
    public class Time
    {
        private static double _time;
        private static double _unscaledTime;
        private static double _levelLoadTime;

        public static float time { get { return (float)_time; } }

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        /// <summary>
        /// This advances only by simulated steps, unlike Unity, where it is wall-clock time since
        /// startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)_unscaledTime; } }

        public static float timeSinceLevelLoad { get { return (float)(_time - _levelLoadTime); } }

        public static int frameCount { get; private set; }

        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            _unscaledTime += step;
            _time += deltaTime;
        }

        internal static void LevelLoaded()
        {
            _levelLoadTime = _time;
        }

        internal static void ResetClock()
        {
            _time = 0;
            _unscaledTime = 0;
            _levelLoadTime = 0;
            frameCount = 0;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            timeScale = 1f;
        }
    }
}
