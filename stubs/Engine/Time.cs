// Stand-in for the Unity engine: Time, advanced by EngineHost.Step.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static double s_FixedTime;
        internal static double s_Realtime;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;
        static float s_TimeScale = 1f;
        static float s_FixedDeltaTime = 0.02f;

        public static float time { get { return (float)(s_InFixedStep ? s_FixedTime : s_Time); } }
        public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float fixedDeltaTime { get { return s_FixedDeltaTime; } set { s_FixedDeltaTime = Mathf.Max(value, 0.0001f); } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = Mathf.Max(value, 0f); } }
        public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
        public static int frameCount { get { return s_FrameCount; } }

        internal static void BeginFrame(float dt)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = dt;
            // The scaled step is not capped at Time.maximumDeltaTime here, unlike Unity.
            s_DeltaTime = dt * s_TimeScale;
            s_Time += s_DeltaTime;
            // Real time advances only by the dt passed in, not by the wall clock as in Unity.
            s_Realtime += dt;
        }

        internal static void Reset()
        {
            s_Time = s_FixedTime = s_Realtime = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_FrameCount = 0;
            s_InFixedStep = false;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
        }
    }
}
