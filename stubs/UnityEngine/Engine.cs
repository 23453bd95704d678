// Stand-in for the Unity engine: Time, Application, Screen, Input, Debug, PlayerPrefs, SystemInfo, Resources, SceneManager, enums and attributes (not the real engine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, fixedNow, realtime;
        internal static float delta, unscaledDelta;
        internal static bool inFixed;   // inside FixedUpdate: time and deltaTime are the fixed step's
        public static float time => (float)(inFixed ? fixedNow : now);
        public static float deltaTime => inFixed ? fixedDeltaTime : delta;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            now = fixedNow = realtime = 0; delta = unscaledDelta = 0; inFixed = false;
            fixedDeltaTime = 0.02f; timeScale = 1; frameCount = 0;
        }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage
    {
        English = 10, French = 14, German = 15, Indonesian = 20, Korean = 23, Portuguese = 28, Russian = 30,
        Spanish = 34, Thai = 36, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }
    public enum KeyCode { Escape = 27 }

    /// <summary>The setters are the host's (stand-in extras); Unity's are read-only.</summary>
    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform { get; set; }
        public static bool isMobilePlatform { get; set; }
        public static NetworkReachability internetReachability { get; set; }
        public static SystemLanguage systemLanguage { get; set; }
        /// <summary>Stand-in extras: URLs passed to OpenURL, and whether Quit was called.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        /// <summary>GAME_PERSISTENT_DATA_PATH, else a folder under the temp directory (created).</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "game-persistent-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only records the URL, where Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { OpenedUrls.Add(url); }
        static Application() { Reset(); }
        internal static void Reset()
        {
            targetFrameRate = -1; platform = RuntimePlatform.LinuxPlayer; isMobilePlatform = false;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; systemLanguage = SystemLanguage.English;
            OpenedUrls.Clear();
        }
    }

    /// <summary>The setters are the host's (stand-in extras).</summary>
    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 unless the host sets them, where Unity reports the real screen or
        /// window size.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
    }

    public static class Debug
    {
        // The host runs as a release player, not a development build.
        public static bool isDebugBuild => false;
        /// <summary>
        /// Prints only when Host.Verbose is set, where Unity logs every message.
        /// </summary>
        public static void Log(object message) { if (Host.Verbose) Console.WriteLine(message); }
        public static void LogError(object message) { if (Host.Verbose) Console.WriteLine("Error: " + message); }
    }

    /// <summary>Kept in playerprefs.json under Application.persistentDataPath; written on every change.</summary>
    public static class PlayerPrefs
    {
        internal class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
        internal static Store store;
        static string file;

        // Loaded lazily: again after Host.Reset or when the folder changes.
        static Store S
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (store == null || path != file)
                {
                    file = path;
                    try { store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options) : null; }
                    catch (JsonException) { store = null; }
                    store = store ?? new Store();
                }
                return store;
            }
        }

        static void Put<T>(Dictionary<string, T> d, string key, T value) { Remove(key); d[key] = value; Save(); }
        static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }

        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        public static void SetInt(string key, int value) => Put(S.ints, key, value);
        public static void SetFloat(string key, float value) => Put(S.floats, key, value);
        public static void SetString(string key, string value) => Put(S.strings, key, value);
        public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => S.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void Save() { var s = S; File.WriteAllText(file, JsonSerializer.Serialize(s, options)); }
    }

    public static class SystemInfo
    {
        /// <summary>Host.DeviceId when set, else a hash of this machine and user (stable on one machine).</summary>
        public static string deviceUniqueIdentifier => Host.DeviceId ?? Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
    }

    /// <summary>Answers with what the host registered (Host.RegisterResource); unregistered art is a blank placeholder.</summary>
    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance;
            if (!Host.loaded.TryGetValue(path, out var o) && Host.resources.TryGetValue(path, out var factory))
                Host.loaded[path] = o = Host.Build(() =>
                {
                    var x = factory();
                    if (x is GameObject go) { go.asset = true; go.factory = factory; }   // a prefab: inactive, no messages
                    return x;
                });
            if (o is GameObject prefab && typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
            if (o != null || Host.resources.ContainsKey(path)) return type.IsInstanceOfType(o) ? o : null;
            // For an unregistered path, null comes back only when Object or GameObject is asked
            // for. Other types get a placeholder, made once per type and path and then cached.
            // Unity gives null for any missing asset.
            if (type == typeof(Object) || type == typeof(GameObject)) return null;
            var key = type.FullName + ":" + path;
            if (!Host.loaded.TryGetValue(key, out o))
            {
                if (typeof(Component).IsAssignableFrom(type))
                    o = Host.Build(() => { var go = new GameObject(path) { asset = true }; return go.AddComponent(type); });
                else
                {
                    o = (Object)Activator.CreateInstance(type, true);
                    o.name = path;
                }
                Host.loaded[key] = o;
            }
            return o;
        }
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Host.sceneName };

        /// <summary>Loads during the next frames (progress 0.9, then activation when allowed); unknown names throw.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // Unity logs an error and returns null for a scene missing from the build rather than
            // throwing.
            Host.CheckScene(sceneName);
            var op = new AsyncOperation { scene = sceneName };
            Host.sceneLoads.Add(op);
            return op;
        }
    }
}
