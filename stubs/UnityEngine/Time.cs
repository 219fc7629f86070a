// Stand-in for the Unity engine (UnityEngine): Time (advanced one fixed step per Engine.Frame()) and Random. Not Unity's code.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time, s_unscaledTime;
        static int s_frameCount;
        static float s_timeScale = 1f;
        static readonly Stopwatch s_clock = Stopwatch.StartNew();

        public static float time => (float)s_time;
        /// <summary>
        /// A frame always counts as Engine.frameDeltaTime rather than the measured time between
        /// frames, as Unity uses.
        /// </summary>
        public static float deltaTime => Engine.frameDeltaTime * s_timeScale;
        public static float unscaledTime => (float)s_unscaledTime;
        public static float unscaledDeltaTime => Engine.frameDeltaTime;
        // The stand-in has one step per frame; assigning is accepted and ignored.
        public static float fixedDeltaTime { get => Engine.frameDeltaTime; set { } }
        public static float timeScale { get => s_timeScale; set => s_timeScale = Math.Max(0f, value); }
        public static float realtimeSinceStartup => (float)s_clock.Elapsed.TotalSeconds;
        public static int frameCount => s_frameCount;

        internal static void Advance()
        {
            s_frameCount++;
            s_time += (double)Engine.frameDeltaTime * s_timeScale;
            s_unscaledTime += Engine.frameDeltaTime;
        }
        internal static void Reset() { s_time = s_unscaledTime = 0; s_frameCount = 0; s_timeScale = 1f; }
    }

    public static class Random
    {
        /// <summary>
        /// The GAME_RANDOM_SEED environment variable, when it parses as an int, fixes the seed;
        /// Unity has no such setting.
        /// </summary>
        static int s_seed = InitialSeed();
        static System.Random s_rng = new System.Random(s_seed);

        static int InitialSeed()
        {
            var env = Environment.GetEnvironmentVariable("GAME_RANDOM_SEED");
            return int.TryParse(env, out int s) ? s : Environment.TickCount;
        }

        // 0..1 inclusive of both ends.
        public static float value => (float)(s_rng.Next() / (double)(int.MaxValue - 1));
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? s_rng.Next(min, max) : s_rng.Next(max + 1, min + 1);
        }

        public static void InitState(int seed) { s_rng = new System.Random(s_seed = seed); }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
        // Uniformly distributed rotation (Shoemake's method).
        public static Quaternion rotation
        {
            get
            {
                double u1 = s_rng.NextDouble(), u2 = s_rng.NextDouble() * 2 * Math.PI, u3 = s_rng.NextDouble() * 2 * Math.PI;
                double a = Math.Sqrt(1 - u1), b = Math.Sqrt(u1);
                return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
            }
        }
    }
}
