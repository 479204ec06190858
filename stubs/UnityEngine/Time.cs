// Stand-in for UnityEngine's Time: the simulated clock that Host.Step advances.
namespace UnityEngine
{
    public static partial class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeSinceLevelLoad => time - s_LevelLoadTime;
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount => Engine.frameCount;
        public static float smoothDeltaTime => deltaTime;

        private static float s_LevelLoadTime;

        internal static void BeginFrame(float frameTime)
        {
            unscaledDeltaTime = frameTime;
            unscaledTime += frameTime;
            deltaTime = frameTime * timeScale;
            time += deltaTime;
        }

        internal static void MarkLevelLoad()
        {
            s_LevelLoadTime = time;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            timeScale = 1f;
            s_LevelLoadTime = 0f;
        }
    }
}
