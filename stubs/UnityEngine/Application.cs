// Stand-in for Unity's engine (UnityEngine): Application, Time, Debug, Random.
using System;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// This is a writable field fixed at NotReachable, whereas Unity's
        /// Application.internetReachability is a read-only property reporting the device's actual
        /// network state.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime { get { return Engine.deltaTime; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Write("Error: " + message); }
        static void Write(string line) { Engine.Log.Add(line); Console.WriteLine(line); }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        // Excludes max; when min > max the result lies in (max, min].
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? rng.Next(min, max) : max + 1 + rng.Next(min - max);
        }
        // Both ends included.
        public static float Range(float min, float max)
        {
            return min + (float)(rng.Next(0x1000001) / (double)0x1000000) * (max - min);
        }
    }
}
