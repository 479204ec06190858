// Stand-in for UnityEngine's Time: the simulated clock that Host.Step advances.
namespace UnityEngine
{
    public static partial class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount => Engine.frameCount;

        /// <summary>Simulated seconds a frame lasts.</summary>
        private const float FrameTime = 0.02f;

        internal static void BeginFrame()
        {
            deltaTime = FrameTime;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
        }
    }
}
