// Stand-in for the game engine: its value types and static services, written from what the game's
// scripts call.
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    /// <summary>
    /// Only a z angle, in degrees.
    /// </summary>
    public struct Quaternion
    {
        public float z;

        /// <summary>
        /// x and y are dropped; Unity's Euler builds a full 3D rotation from all three.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new() { z = z };
        public Vector3 eulerAngles => new(0, 0, (z % 360 + 360) % 360);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Atan(float f) => MathF.Atan(f);
    }

    public static class Random
    {
        static readonly System.Random random = new();

        /// <summary>
        /// NextDouble never reaches 1, so max is never returned; Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// Each frame counts as a fixed 1/60 s here; Unity's deltaTime is the measured time of the
        /// last frame.
        /// </summary>
        public const float deltaTime = 1 / 60f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Input
    {
        internal static bool pressed, down;

        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        /// <summary>
        /// Presses mouse button 0 for the next frame.
        /// </summary>
        public static void PressMouseButton() => pressed = true;
    }

    /// <summary>
    /// Kept in a file in the working directory: read on first use, written on each set.
    /// </summary>
    public static class PlayerPrefs
    {
        public const string file = "playerprefs.txt";
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs =>
            prefs ??= File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]) : new();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key) => HasKey(key) ? int.Parse(Prefs[key], CultureInfo.InvariantCulture) : 0;
        public static float GetFloat(string key) => HasKey(key) ? float.Parse(Prefs[key], CultureInfo.InvariantCulture) : 0;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        static void Set(string key, string value)
        {
            Prefs[key] = value;
            File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
        }
    }
}
