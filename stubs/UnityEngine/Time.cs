// Stand-in for Unity's Time: a virtual clock that EngineHost.Frame advances.
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        static double scaledSum, unscaledSum;   // summed in double so long runs don't drift

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get { return Engine.frameCount; } }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0 ? 0 : value; }
        }

        // The clock in double, for timers (WaitForSeconds, Invoke, Destroy(obj, t)); a millionth of a
        // second of slack keeps float steps such as 1/30 from missing a due time by a rounding error.
        internal static double Now { get { return scaledSum; } }
        internal static bool Reached(double due) { return scaledSum + 1e-6 >= due; }
        internal static double RealNow { get { return unscaledSum; } }
        internal static bool RealReached(double due) { return unscaledSum + 1e-6 >= due; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * scale;
            scaledSum += (double)dt * scale;
            unscaledSum += dt;
            time = (float)scaledSum;
        }

        internal static void Reset()
        {
            scale = 1f;
            scaledSum = unscaledSum = 0;
            time = deltaTime = unscaledDeltaTime = 0f;
        }
    }
}
