// Stand-in for UnityEngine's Time: the simulated clock that Host.Step advances.
namespace UnityEngine
{
    public static partial class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount => Engine.frameCount;

        internal static void BeginFrame(float frameTime)
        {
            deltaTime = frameTime;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
        }
    }
}
