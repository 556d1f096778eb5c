// Stand-in for Unity's small engine types and services that the game's scripts call: vectors, rotations,
// time, saved settings, input, logging, the application, shaders and materials.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
    }

    public struct Quaternion
    {
        Vector3 euler;
        public Vector3 eulerAngles => euler;
        public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));
        public static Quaternion Euler(Vector3 euler) => new Quaternion { euler = euler };
    }

    public struct Color { }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();
        public static int Range(int min, int max) => source.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
        internal static float time;
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => ints.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static void DeleteAll() => ints.Clear();
    }

    // The host sets the pointer (Engine.Press, Engine.Release). A press lasts at least one frame, and
    // GetMouseButtonUp is true for the one frame after the release.
    public static class Input
    {
        internal static bool held, seen, releasing, up;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static string identifier => "com.example.archery";
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public class Shader : Object
    {
        // Only the shaders included in the build (Engine.IncludeShader) are found.
        public static Shader Find(string name) => Engine.shaders.Find(s => s.name == name);
    }

    public class Material : Object
    {
        public Material(Shader shader) { }
    }
}
