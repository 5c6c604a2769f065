// Stand-in for Unity's services (Time, Application, Screen, Input, Debug, PlayerPrefs, Resources, SystemInfo, WWW, Android calls).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime
        {
            get { return EngineLoop.Step; }
        }

        public static float unscaledDeltaTime
        {
            // Same fixed step as deltaTime, since this stub has no Time.timeScale; in Unity only
            // this value ignores the time scale.
            get { return EngineLoop.Step; }
        }

        public static float time
        {
            get { return (float)EngineLoop.Now; }
        }
    }

    public enum RuntimePlatform
    {
        Android = 11
    }

    public static class Application
    {
        // The folder comes from VAJEYAB_DATA (default ./save), so a second start sees the first one's files.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("VAJEYAB_DATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Directory.GetCurrentDirectory(), "save");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string version
        {
            get { return Environment.GetEnvironmentVariable("VAJEYAB_VERSION") ?? "1.0"; }
        }

        public static RuntimePlatform platform
        {
            // Always Android in this stub, while Unity reports the platform actually running.
            get { return RuntimePlatform.Android; }
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            EngineLoop.quitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A plain field that changes nothing here; in Unity setting it controls when the device
        /// screen dims.
        /// </summary>
        public static int sleepTimeout;

        public static int width
        {
            // Fixed portrait size in this stub; Unity returns the real screen or window size.
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        // One device per data folder: a stable id made from persistentDataPath.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Application.persistentDataPath));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        Q = 113
    }

    public static class Input
    {
        private static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        // Host: the key reads as pressed during the next frame.
        public static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }

        internal static void EndFrame()
        {
            down.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Line breaks become spaces here so each message stays on one console line; Unity logs
            // the text as given.
            Console.WriteLine((message?.ToString() ?? "Null").Replace("\r", "").Replace('\n', ' '));
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> store;
        private static string loadedFrom;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        private static Dictionary<string, object> Store
        {
            get
            {
                string path = FilePath;
                if (path == loadedFrom)
                    return store;
                store = new Dictionary<string, object>();
                loadedFrom = path;
                if (File.Exists(path))
                    foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
                        store[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
                return store;
            }
        }

        private static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Store, new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }

        public static bool HasKey(string key)
        {
            return Store.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Store.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            // Each Set rewrites the whole file at once here, while Unity keeps changes in memory
            // until PlayerPrefs.Save or a normal quit.
            Store[key] = value;
            Save();
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Store.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Store[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Store.Clear();
            Save();
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        // Host: a prefab that Load returns (or whose component it returns) under that path.
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            prefabs[path] = EngineLoop.Prefab(prefab);
        }

        // TextAsset: Resources/<path>(.json|.txt) beside the program; GameObject or component: a registered
        // prefab; Sprite and AudioClip: a blank placeholder (no art here).
        public static T Load<T>(string path) where T : Object
        {
            string name = Path.GetFileName(path);
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                string found = new[] { file + ".json", file + ".txt", file }.FirstOrDefault(File.Exists);
                return found == null ? null : new TextAsset { name = name, text = File.ReadAllText(found) } as T;
            }
            if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(AudioClip))
                return (T)Activator.CreateInstance(typeof(T), true);
            if (!prefabs.TryGetValue(path, out GameObject prefab) || prefab == null)
                return null;
            return prefab as T ?? prefab.GetComponent<T>();
        }
    }

    public class WWW
    {
        public static string EscapeURL(string s)
        {
            return System.Net.WebUtility.UrlEncode(s);
        }
    }

    // Android calls print what they were asked to do and return nothing (an object result is a named placeholder).
    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (!(this is AndroidJavaClass))
                Console.WriteLine("Android: new {0}({1})", className, Join(args));
        }

        public void Call(string methodName, params object[] args)
        {
            Print(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Print<T>(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Print<T>(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            Console.WriteLine("Android: {0}.{1}", className, fieldName);
            return Result<T>(fieldName);
        }

        /// <summary>
        /// Releases nothing here; in Unity Dispose frees the underlying Java reference.
        /// </summary>
        public void Dispose()
        {
        }

        public override string ToString()
        {
            return className;
        }

        private T Print<T>(string methodName, object[] args)
        {
            Print(methodName, args);
            return Result<T>(methodName);
        }

        private void Print(string methodName, object[] args)
        {
            Console.WriteLine("Android: {0}.{1}({2})", className, methodName, Join(args));
        }

        private static T Result<T>(string name)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaClass(name) : default(T);
        }

        private static string Join(object[] args)
        {
            return string.Join(", ", (args ?? new object[0]).Select(a => a?.ToString() ?? "null"));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
