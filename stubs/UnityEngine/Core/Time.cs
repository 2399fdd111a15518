// Engine stand-in (not Unity): Time, advanced only by the host (Host.Frame).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Static clock that advances only when BeginFrame or BeginFixed is called; between BeginFixed
    /// and EndFixed, time and deltaTime report the fixed-step values.
    /// </summary>
    public static class Time
    {
        internal static double s_time, s_unscaledTime, s_realtime, s_fixedTime, s_levelLoadTime;
        internal static float s_delta, s_unscaledDelta;
        internal static bool s_inFixed;
        static float s_timeScale = 1f;

        public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : s_delta; } }
        /// <summary>
        /// Returns deltaTime unsmoothed, unlike Unity, which smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get { return (float)(s_inFixed ? s_fixedTime : s_time); } }
        public static float fixedTime { get { return (float)s_fixedTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDelta; } }
        public static float unscaledTime { get { return (float)s_unscaledTime; } }
        public static float realtimeSinceStartup { get { return (float)s_realtime; } }
        public static float timeSinceLevelLoad { get { return (float)(s_time - s_levelLoadTime); } }
        public static int frameCount { get; private set; }
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            s_unscaledDelta = dt;
            s_delta = Math.Min(dt, maximumDeltaTime) * s_timeScale;
            s_time += s_delta;
            s_unscaledTime += dt;
            s_realtime += dt;
        }
        internal static void BeginFixed() { s_fixedTime += fixedDeltaTime; s_inFixed = true; }
        internal static void EndFixed() { s_inFixed = false; }

        internal static void ResetState()
        {
            s_time = s_unscaledTime = s_realtime = s_fixedTime = s_levelLoadTime = 0;
            s_delta = s_unscaledDelta = 0f;
            s_inFixed = false; s_timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0; maximumDeltaTime = 1f / 3f;
        }
    }
}
