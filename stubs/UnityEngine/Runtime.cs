// Stand-in for the game engine's runtime services (UnityEngine 3.x): game clock, application and
// platform, persisted preferences, logging, the built game's resources, and the 3.x legacy
// iPhone classes, which answer as the engine does on Android; the genuineness check can be asked
// and never finds the copy genuine (no stand-in passes it).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum iPhoneNetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaWiFiNetwork }
    public enum ScreenOrientation { LandscapeLeft, AutoRotation }

    public static class Time
    {
        static float scale = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return scale; } set { scale = value; } }
        internal static void Advance()
        {
            deltaTime = Engine.FrameTime * scale;
            time += deltaTime;
            realtimeSinceStartup += Engine.FrameTime;
            frameCount++;
        }
        internal static void Reset() { scale = 1f; deltaTime = 0; time = 0; realtimeSinceStartup = 0; frameCount = 0; }
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
        public static bool showCursor = true, lockCursor;
        public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath = ".";
        public static string loadedLevelName = "";
        public static int loadedLevel;
        public static void LoadLevel(string name) { Engine.RequestLoad(name, false); }
        public static void LoadLevel(int index) { Engine.RequestLoad(Engine.SceneName(index), false); }
        public static void LoadLevelAdditive(string name) { Engine.RequestLoad(name, true); }
        public static void LoadLevelAdditive(int index) { Engine.RequestLoad(Engine.SceneName(index), true); }
        /// <summary>
        /// This stub only writes the URL to standard error; the engine hands it to the system to
        /// open, for example in a browser.
        /// </summary>
        public static void OpenURL(string url) { Console.Error.WriteLine("OpenURL: " + url); }
        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit");
            Engine.quitRequested = true;
        }
    }

    /// <summary>Preferences kept in the data folder's file, written at each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (System.IO.File.Exists(File))
                    foreach (string line in System.IO.File.ReadAllLines(File))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length < 3) continue;
                        string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
                        values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                            : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
                    }
                return values;
            }
        }
        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllLines(File, Values.Select(kv =>
                (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" +
                Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }
        static void Set(string key, object v) { Values[key] = v; Save(); }
        public static void SetInt(string key, int v) { Set(key, v); }
        public static void SetFloat(string key, float v) { Set(key, v); }
        public static void SetString(string key, string v) { Set(key, v); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int def) { return Values.TryGetValue(key, out object v) && v is int i ? i : def; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float def) { return Values.TryGetValue(key, out object v) && v is float f ? f : def; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string def) { return Values.TryGetValue(key, out object v) && v is string s ? s : def; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        /// <summary>Drops the cache, so the next read comes from the data folder (a new start).</summary>
        public static void Reload() { values = null; }
    }

    public static class Debug
    {
        /// <summary>
        /// Always false in this stub; the engine answers true in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e)
        {
            string at = (e.StackTrace ?? "").Split('\n').FirstOrDefault() ?? "";
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + " " + at.Trim());
        }
    }

    /// <summary>The built game's resources: what the host registers under a path.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static void Register(string path, Object asset) { assets[path] = asset; }
        public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
        public static Object Load(string path, Type type)
        {
            Object o = Load(path);
            return o != null && type.IsInstanceOfType(o) ? o : null;
        }
        /// <summary>
        /// Frees nothing in this stub, so assets added with Register stay loaded; the engine
        /// unloads assets that nothing still references.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    // 3.x legacy classes: reachability as the engine reports it; the genuineness check answers false.
    public static class iPhoneSettings
    {
        public static iPhoneNetworkReachability internetReachability
        {
            get { return (iPhoneNetworkReachability)(int)Application.internetReachability; }
        }
    }

    public static class iPhoneUtils
    {
        public static bool isApplicationGenuineAvailable { get { return true; } }
        public static bool isApplicationGenuine { get { return false; } }
    }
}
