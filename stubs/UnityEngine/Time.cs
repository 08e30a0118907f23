// Stand-in for the Unity engine's Time: advanced by EngineHost each frame, never by the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        static float _timeScale = 1f;

        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        public static float realtimeSinceStartup { get; internal set; }

        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float realDelta)
        {
            frameCount++;
            // The whole step goes into deltaTime here; Unity caps deltaTime at
            // Time.maximumDeltaTime, a third of a second by default.
            deltaTime = realDelta * _timeScale;
            time += deltaTime;
            realtimeSinceStartup += realDelta;
        }

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            _timeScale = 1f;
        }
    }
}
