// Stand-in for the Unity engine (UnityEngine): Time, Input, Debug, Application, PlayerPrefs, Random and the key codes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// In Unity, realtimeSinceStartup counts real clock time apart from game time. Here it is
        /// the same as Time.time.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
    }

    public enum KeyCode
    {
        None = 0, Escape = 27, A = 97, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, JoystickButton0 = 330
    }

    public static class Input
    {
        static readonly List<KeyCode> queued = new List<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        /// <summary>Presses a key: it is down on the next frame and up on the frame after.</summary>
        public static void Press(KeyCode key) { queued.Add(key); }

        internal static void NextFrame()
        {
            up.Clear();
            up.UnionWith(down);
            down.Clear();
            down.UnionWith(queued);
            queued.Clear();
        }

        internal static void Clear() { queued.Clear(); down.Clear(); up.Clear(); }

        /// <summary>
        /// In Unity, GetKey stays true on every frame a key is held. Here a press lasts only one
        /// frame, so GetKey gives the same result as GetKeyDown.
        /// </summary>
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
    }

    public static class Debug
    {
        /// <summary>Every line printed, also handed to Logged.</summary>
        public static event Action<string> Logged;
        public static readonly List<string> Errors = new List<string>();

        static void Write(string level, object message)
        {
            string line = level + message;
            Console.WriteLine(line);
            if (Logged != null) Logged(line);
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Errors.Add(Convert.ToString(message)); Write("Error: ", message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogException(Exception e) { LogError(e); }
    }

    public static class Application
    {
        static string data;
        static string persistent;

        /// <summary>
        /// Unity's dataPath and persistentDataPath are read-only. This stub lets both be set.
        /// </summary>
        public static string dataPath
        {
            get { return data ?? (data = Path.Combine(AppContext.BaseDirectory, "Assets")); }
            set { data = value; }
        }

        public static string persistentDataPath
        {
            get { return persistent ?? (persistent = Path.Combine(Path.GetTempPath(), "Valmevia")); }
            set { persistent = value; PlayerPrefs.Unload(); }
        }

        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string bundleIdentifier = "com.valmevia.fish";

        /// <summary>
        /// Unity's Quit shuts down the player. Here it only sets Engine.QuitRequested.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }

    /// <summary>Values kept in a file under persistentDataPath on Save, read back on first use.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Unload() { values = null; }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return values;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] parts = line.Split(new[] { '\t' }, 3);
                    if (parts.Length < 3) continue;
                    string text = parts[2].Replace("\\n", "\n").Replace("\\\\", "\\");
                    if (parts[0] == "i") values[parts[1]] = int.Parse(text, CultureInfo.InvariantCulture);
                    else if (parts[0] == "f") values[parts[1]] = float.Parse(text, CultureInfo.InvariantCulture);
                    else values[parts[1]] = text;
                }
                return values;
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p =>
                (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t" +
                Convert.ToString(p.Value, CultureInfo.InvariantCulture).Replace("\\", "\\\\").Replace("\n", "\\n")));
        }

        static T Get<T>(string key, T def) { object v; return Values.TryGetValue(key, out v) && v is T ? (T)v : def; }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return min >= max ? min : random.Next(min, max); }
        /// <summary>
        /// Unity's float Range includes max. NextDouble stays below 1, so here the result never
        /// reaches max when min &lt; max.
        /// </summary>
        public static float Range(float min, float max) { return (float)random.NextDouble() * (max - min) + min; }
    }
}
