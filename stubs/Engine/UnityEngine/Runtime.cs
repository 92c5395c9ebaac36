// Stand-in for Unity's runtime services: Time (the frame clock), Application (scenes, platform, paths), Screen, Input,
// Debug, Resources, AssetBundle, PlayerPrefs (a file under a folder a setting names), coroutine yields and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        /// <summary>
        /// Returns the total game time, so unlike Unity it does not restart when a level loads.
        /// </summary>
        public static float timeSinceLevelLoad { get { return time; } }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
            frameCount++;
        }

        internal static void Reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1f; }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback logCallback;

        public static string loadedLevelName { get; internal set; } = "";
        public static int targetFrameRate = -1;
        /// <summary>
        /// Always reports WindowsEditor whatever the host is, where Unity reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        /// <summary>
        /// Always true here, unlike Unity, where a built player reports false.
        /// </summary>
        public static bool isEditor { get { return true; } }
        public static bool isPlaying { get { return true; } }
        public static bool quitRequested { get; private set; }

        // The data folder of the player (its Resources folder, and the file a jar: URL names); set by the setting UNITY_DATA_PATH.
        public static string dataPath
        {
            get { return Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Data"); }
        }

        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        // The folder PlayerPrefs and the game's files are kept in; set by the setting UNITY_PERSISTENT_DATA_PATH.
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                           ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".battlemaiden");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadLevel(name); }
        /// <summary>
        /// Only raises quitRequested and logs, where Unity closes the player (and ignores the call
        /// in the editor).
        /// </summary>
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
        /// <summary>
        /// Writes an empty file under persistentDataPath and ignores superSize, where Unity saves a
        /// PNG image of the screen.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize = 0) { File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]); }
        /// <summary>
        /// Only logs the URL, where Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }

    public static class Screen
    {
        public static int width = 960;
        public static int height = 640;
    }

    public enum KeyCode { None, Escape, Return, Space, Mouse0 }

    // The device's input: the host sets the mouse (pointer) state; nothing is pressed otherwise.
    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetMouseButton(int b) { return held[b]; }
        public static bool GetMouseButtonDown(int b) { return down[b]; }
        public static bool GetMouseButtonUp(int b) { return up[b]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Answers like GetKeyDown: a key pressed with PressKey counts only until EndFrame, whereas
        /// Unity's GetKey stays true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }

        public static void SetMouseButton(int b, bool pressed)
        {
            if (pressed && !held[b]) down[b] = true;
            if (!pressed && held[b]) up[b] = true;
            held[b] = pressed;
        }

        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) down[i] = up[i] = false;
            keysDown.Clear();
        }
    }

    public static class Debug
    {
        public static bool quiet = Environment.GetEnvironmentVariable("UNITY_LOG") == "0";

        public static void Log(object message) { Write(message, LogType.Log); }
        public static void Log(object message, Object context) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogError(object message, Object context) { Write(message, LogType.Error); }
        public static void LogException(Exception e) { Write(e, LogType.Exception); }

        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            if (!quiet) Console.Error.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
            Application.logCallback?.Invoke(text, type == LogType.Exception ? (message as Exception)?.StackTrace ?? "" : "", type);
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.LoadAsset(path, null); }
        public static Object Load(string path, Type type) { return Engine.LoadAsset(path, type); }
        public static T Load<T>(string path) where T : Object { return Engine.LoadAsset(path, typeof(T)) as T; }
        // every asset in the Resources folder (and its subfolders) at the path
        public static Object[] LoadAll(string path)
        {
            string root = System.IO.Path.Combine(Application.dataPath, "Resources");
            string dir = System.IO.Path.Combine(root, path);
            if (!System.IO.Directory.Exists(dir)) return new Object[0];
            return System.IO.Directory.GetFiles(dir, "*", System.IO.SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Engine.LoadAsset(System.IO.Path.ChangeExtension(System.IO.Path.GetRelativePath(root, f), null).Replace('\\', '/'), null)).ToArray();
        }
        /// <summary>
        /// Empty body, where Unity unloads assets that are no longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    // An asset bundle: every asset asked of it is a blank placeholder named after the asset. A blank bundle's body may
    // list its assets, a file name a line; a listed asset's type follows its file's extension.
    public class AssetBundle : Object
    {
        internal string[] files = new string[0];
        public Object Load(string name) { return Load(name, null); }
        public Object Load(string name, Type type)
        {
            string file = Array.Find(files, f => Path.GetFileNameWithoutExtension(f) == name);
            return Engine.LoadAsset(this.name + "/" + name, type ?? (file != null ? Engine.AssetType(file) : null));
        }
        public T LoadAsset<T>(string name) where T : Object { return Engine.LoadAsset(this.name + "/" + name, typeof(T)) as T; }
        /// <summary>
        /// Empty body, where Unity frees the bundle's data and, when the argument is true, the
        /// objects loaded from it too.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    // PlayerPrefs keeps its keys in a file under Application.persistentDataPath.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (values != null && loadedFrom == path) return values;
                values = new Dictionary<string, string>();
                loadedFrom = path;
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return values;
            }
        }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var kv in Values) lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
            File.WriteAllLines(FilePath, lines);
        }

        /// <summary>
        /// Writes the whole file on every set, where Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal System.Collections.IEnumerator root;
        internal readonly Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        internal object waitFor;
        internal bool stopped, done;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
        public int priority;
    }

    // Fetches http(s) URLs for real; a file URL (also Unity's "jar:file://<apk>!/assets/<path>") is read from the folder
    // Application.dataPath names. An asset bundle fetched this way is a blank placeholder bundle named after the URL.
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task<byte[]> task;
        readonly string address;
        string errorText;
        AssetBundle bundle;

        public WWW(string url)
        {
            address = url;
            task = Fetch(url);
        }

        /// <summary>
        /// Ignores version and keeps no cache, so each call fetches the URL again, unlike Unity,
        /// which reuses a cached bundle of that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        async Task<byte[]> Fetch(string u)
        {
            try
            {
                if (u.StartsWith("http://") || u.StartsWith("https://"))
                {
                    HttpResponseMessage r = await http.GetAsync(u);
                    byte[] body = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) errorText = (int)r.StatusCode + " " + r.ReasonPhrase;
                    return body;
                }
                return File.ReadAllBytes(LocalPath(u));
            }
            catch (Exception e) { errorText = e.Message; return new byte[0]; }
        }

        static string LocalPath(string u)
        {
            int bang = u.IndexOf("!/assets/");
            if (u.StartsWith("jar:") && bang >= 0) return Path.Combine(Application.dataPath, u.Substring(bang + 9));
            return u.StartsWith("file://") ? u.Substring(7) : u;
        }

        public bool isDone { get { return task.IsCompleted; } }
        /// <summary>
        /// Jumps from 0 to 1 when the fetch ends, where Unity also reports progress in between.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? errorText : null; } }
        public byte[] bytes { get { return isDone ? task.Result : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public string url { get { return address; } }

        public AssetBundle assetBundle
        {
            get
            {
                if (!isDone || errorText != null) return null;
                if (bundle == null)
                    bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(address.Split('?')[0]),
                                               files = text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries) };
                return bundle;
            }
        }

        public void Dispose() { }
    }
}
