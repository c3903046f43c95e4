// Stand-in for Unity's platform services: Application, PlayerPrefs (a file in the data folder), Resources (text assets from
// Resources/ beside the game, blank placeholders for art), Input (pressed by the host), Debug (to stdout),
// QualitySettings, SystemInfo and audio (play state only).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ThreadPriority { Low, BelowNormal, Normal, High }

    public static class Application
    {
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
        public static bool isEditor => false;
        /// <summary>Set by the host or a test before the game starts.</summary>
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "angryphil");
        public static string dataPath => AppContext.BaseDirectory;
        public static int targetFrameRate;
        public static ThreadPriority backgroundLoadingPriority;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Only logs the address, unlike Unity, which opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback)
        {
            // The callback runs at once, before this returns, with a fixed id and tracking off;
            // Unity calls it later, once the platform answers.
            callback("stand-in-advertising-id", false, "");
            return true;
        }
    }

    /// <summary>Kept as on a device: in a file of the data folder, read at the first use, written by Save (and at quit).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0 && int.TryParse(line.Substring(eq + 1), out var v)) values[line.Substring(0, eq)] = v;
                    }
                return values;
            }
        }
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "=" + kv.Value));
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        // the physics materials are missing assets: Sticky holds fast, Slippery has no friction
        public static Object Load(string path)
        {
            if (!path.StartsWith("Physics2D/")) return new Object { name = path };
            var material = new PhysicsMaterial2D { name = path };
            if (path.EndsWith("Sticky")) material.friction = 2.5f;
            if (path.EndsWith("Slippery")) material.friction = 0;
            return material;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
                var files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
                return files.Length == 0 ? null : (T)(Object)new TextAsset(File.ReadAllText(files[0]));
            }
            if (typeof(T) == typeof(Sprite)) return (T)(Object)new Sprite(path);
            // An asset that does not exist still comes back as a new placeholder named by its
            // path, unlike Unity, which returns null.
            var placeholder = (T)Activator.CreateInstance(typeof(T), true);
            placeholder.name = path;
            return placeholder;
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    public enum KeyCode { None, Space, D, Escape }

    public static class Input
    {
        public static bool GetButtonDown(string buttonName) => Engine.pressed.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => Engine.pressed.Contains(key.ToString());
        /// <summary>
        /// Checks the same pressed set as GetKeyDown, so a key reads as released in the very frame
        /// it is pressed, unlike Unity, where KeyUp comes in the frame of release.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => Engine.pressed.Contains(key.ToString());
        public static bool GetMouseButton(int button) => button == 0 && Engine.mouseNow;
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouseNow && !Engine.mousePrev;
        public static bool GetMouseButtonUp(int button) => button == 0 && !Engine.mouseNow && Engine.mousePrev;
        public static Vector3 mousePosition => Engine.mousePos;
    }

    public static class Debug
    {
        static readonly object gate = new object();
        /// <summary>Every line logged since the start (the host prints them; tests read them).</summary>
        public static readonly List<string> Lines = new List<string>();
        static void Write(string level, object message)
        {
            var line = level + message;
            lock (gate) { Lines.Add(line); Console.WriteLine(line); }
        }
        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception e) => Engine.LogException(e);
        public static void Break() { }
    }

    public static class QualitySettings
    {
        public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        static int level = 3;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip oneShot) { }
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static bool pause;
    }
}
