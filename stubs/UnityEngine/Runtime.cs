// Stand-in for the Unity engine: time, input, random numbers, prefs, application, debug, gizmos,
// and the animator, audio, mesh and navigation components, without a renderer or a sound device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get { return EngineHost.FrameTime; } }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode { Return, P, O }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }
    }

    public static class Random
    {
        /// <summary>
        /// The generator starts from a fixed seed of 0 here, so each run gives the same numbers,
        /// unlike Unity, which seeds it differently each run.
        /// </summary>
        static System.Random rng = new System.Random(0);
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        public static float value { get { return (float)rng.NextDouble(); } }
        public static Vector2 insideUnitCircle
        {
            get { double a = rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(rng.NextDouble()); return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a))); }
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints are kept, in memory, and they are lost when the process ends, unlike Unity,
        /// which saves prefs to disk.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Application
    {
        /// <summary>The address last asked for (the stand-in has no browser).</summary>
        public static string lastURL;
        public static void OpenURL(string url) { lastURL = url; Console.WriteLine("OpenURL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        /// <summary>The cubes drawn since the last reset: the editor's drawing, kept so it can be seen.</summary>
        public static readonly List<(Vector3 center, Vector3 size, Matrix4x4 matrix, Color color)> cubes = new List<(Vector3, Vector3, Matrix4x4, Color)>();
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color = Color.white;
        public static void DrawCube(Vector3 center, Vector3 size) { cubes.Add((center, size, matrix, color)); }
        internal static void Clear() { cubes.Clear(); matrix = Matrix4x4.identity; color = Color.white; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        /// <summary>
        /// A trigger stays true here until ResetTrigger, unlike Unity, where a transition that uses
        /// the trigger clears it.
        /// </summary>
        public void SetTrigger(string name) { bools[name] = true; }
        public void ResetTrigger(string name) { bools[name] = false; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, unlike Unity, where it turns false once the
        /// clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector4[] tangents = new Vector4[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
        public Vector2[] uv = new Vector2[0];
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0]; triangles = new int[0]; colors = new Color[0]; uv = new Vector2[0]; }
    }

    public class MeshFilter : Component { public Mesh mesh; }

    public class NavMeshAgent : Behaviour { }
}
