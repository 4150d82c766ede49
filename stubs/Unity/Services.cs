// Stands in for UnityEngine's player services: Application, Screen, PlayerPrefs, AndroidJavaObject; and the
// UnityEngine.SceneManagement and UnityEngine.Assertions namespaces.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        // The Android player these scripts ship in.
        public static bool isEditor => false;
        public static bool isMobilePlatform => true;

        // GAME_DATA_DIR, or ./GameData under the working directory; created on demand.
        public static string persistentDataPath
        {
            get { string dir = DataDir; Directory.CreateDirectory(dir); return dir; }
        }

        internal static string DataDir
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                return Path.GetFullPath(string.IsNullOrEmpty(dir) ? Path.Combine(Directory.GetCurrentDirectory(), "GameData") : dir);
            }
        }

        // GAME_OFFLINE=1: no network, as on a phone in flight mode.
        public static NetworkReachability internetReachability =>
            Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        /// <summary>
        /// fullscreen is ignored and the size changes at once; Unity also applies fullscreen, and
        /// the switch happens only when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    // Kept as JSON in persistentDataPath/PlayerPrefs.json, written on every change.
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static Dictionary<string, object> values;
        static string file;

        // Stand-in: forget the loaded values, so the next call reads the file of the current GAME_DATA_DIR.
        public static void Reload() { lock (gate) values = null; }

        static Dictionary<string, object> Values
        {
            get
            {
                string path = Path.Combine(Application.DataDir, "PlayerPrefs.json");
                if (values != null && path == file) return values;
                file = path;
                values = new Dictionary<string, object>();
                if (File.Exists(path))
                    foreach (JProperty p in JObject.Parse(File.ReadAllText(path)).Properties())
                        values[p.Name] = p.Value.Type == JTokenType.Integer ? p.Value.Value<int>()
                            : p.Value.Type == JTokenType.Float ? p.Value.Value<float>() : (object)p.Value.Value<string>();
                return values;
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (gate) return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        }

        static void Set(string key, object value)
        {
            // Every change is written to the file at once; Unity keeps changes in memory until
            // Save is called or the application quits.
            lock (gate) { Values[key] = value; Save(); }
        }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static bool HasKey(string key) { lock (gate) return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (gate) if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { lock (gate) { Values.Clear(); Save(); } }

        public static void Save()
        {
            lock (gate)
            {
                var json = new JObject();
                foreach (KeyValuePair<string, object> kv in Values) json[kv.Key] = JToken.FromObject(kv.Value);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, json.ToString());
            }
        }
    }

    // No Java VM here: every call is logged and answers the default.
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) => Debug.Log("AndroidJavaObject " + className + "." + methodName);

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default(T);
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Declares no members here, unlike Unity's SceneManager with LoadScene and GetActiveScene.
    /// </summary>
    public static class SceneManager { }
}

namespace UnityEngine.Assertions
{
    /// <summary>
    /// Declares no members here, unlike Unity's Assert with IsTrue, AreEqual and the like.
    /// </summary>
    public static class Assert { }
}
