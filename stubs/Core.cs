// Stand-in for Unity's value types and small static services (Vector3, Color, Quaternion, Random,
// Time, Screen, Input, Application, SystemInfo, Debug, Handheld). Only what the game's scripts call.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        public Vector3 normalized
        {
            get
            {
                float m = magnitude;
                return m > 1e-5f ? this / m : zero;
            }
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            // Does not clamp t, unlike Unity's Vector3.Lerp; a t of 1.5 from 0 to 10 gives 15.
            return a + (b - a) * t;
        }

        internal static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        internal static Vector3 Unscale(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator *(float d, Vector3 a)
        {
            return a * d;
        }

        public static Vector3 operator /(Vector3 a, float d)
        {
            return new Vector3(a.x / d, a.y / d, a.z / d);
        }

        public static bool operator ==(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude < 1e-5f;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Vector3 v && this == v;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2;
        }
    }

    public struct Quaternion
    {
        private Vector3 euler;

        public Vector3 eulerAngles
        {
            get { return euler; }
        }

        /// <summary>
        /// Yaw about y and pitch about x (positive looks down), each in 0..360; no roll. A zero
        /// direction gives no rotation.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.magnitude < 1e-5f)
            {
                return new Quaternion();
            }
            double yaw = Math.Atan2(forward.x, forward.z) * 180 / Math.PI;
            double pitch = -Math.Asin(forward.y / forward.magnitude) * 180 / Math.PI;
            return new Quaternion { euler = new Vector3((float)((pitch + 360) % 360), (float)((yaw + 360) % 360), 0) };
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1); }
        }

        public static Color black
        {
            get { return new Color(0, 0, 0); }
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// The upper bound is excluded; an empty range gives min.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 750;
        public static int height { get; private set; } = 1334;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Takes effect at once, where Unity switches resolution only after the current frame;
            // fullscreen is ignored.
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Input
    {
        internal static bool touchPending;
        internal static int touchFrame = -1;

        /// <summary>
        /// True during the frame after a touch on the pitch.
        /// </summary>
        public static bool GetMouseButtonUp(int button)
        {
            // Right and middle buttons are never reported, unlike Unity, which tracks them too.
            return button == 0 && touchFrame == Engine.frameCount;
        }
    }

    public enum SystemLanguage
    {
        Chinese,
        ChineseSimplified,
        English,
    }

    public static class Application
    {
        /// <summary>
        /// ChineseSimplified where LANG starts with zh, else English.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Reads the LANG variable, where Unity reports the device language and can return
                // many more SystemLanguage values than these three.
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                return lang.StartsWith("zh") ? SystemLanguage.ChineseSimplified : SystemLanguage.English;
            }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // Gives the machine's host name rather than the identifier Unity derives for the
            // device.
            get { return Environment.MachineName; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            // Prints instead of vibrating the device.
            Console.WriteLine("Handheld: vibrate");
        }
    }
}
