// Stand-in for Unity's UnityEngine.Time: frame-driven clocks; deltaTime is the frame's real time times timeScale.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float real)
        {
            frameCount++;
            unscaledDeltaTime = real;
            // There is no cap here; Unity limits deltaTime by Time.maximumDeltaTime, a third of a
            // second by default.
            deltaTime = real * timeScale;
            time += deltaTime;
            unscaledTime += real;
            realtimeSinceStartup += real;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }
}
