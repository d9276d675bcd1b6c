// Stand-in for UnityEngine's Debug, Application, Screen, PlayerPrefs, QualitySettings, Input and inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Every line logged, kept for the host.</summary>
        public static readonly List<string> log = new List<string>();
        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogException(Exception e) { Write("Exception", e); }
        static void Write(string kind, object message)
        {
            string line = kind + ": " + message;
            log.Add(line);
            if (Console != null) Console(line);
        }
        /// <summary>Where log lines go besides the list (the host may set it to Console.WriteLine).</summary>
        public static Action<string> Console;
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

    public enum SystemLanguage { English, Spanish, Portuguese, Catalan, Basque, French, German, Unknown }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string version = "1.0";
        public static string identifier = "com.calvilio.homeadventure";
        public static int targetFrameRate = -1;
        /// <summary>Every URL opened, kept for the host.</summary>
        public static readonly List<string> openedURLs = new List<string>();
        public static bool quitRequested;
        /// <summary>
        /// OpenURL only adds the URL to openedURLs; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { openedURLs.Add(url); }
        /// <summary>
        /// Quit only sets quitRequested, and frames go on being stepped; in a Unity player the
        /// application closes.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size here is a fixed field that the host may write; Unity's Screen.width and
        /// height are read-only and follow the real display or window.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class QualitySettings
    {
        public static int level;
        public static void SetQualityLevel(int index) { level = index; }
    }

    public enum KeyCode { None, Escape, Space, Return }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static int downFrame = -1;
        /// <summary>Host: the key goes down in the coming frame.</summary>
        public static void PressKey(KeyCode key) { if (downFrame != Time.frameCount + 1) down.Clear(); downFrame = Time.frameCount + 1; down.Add(key); }
        internal static void Reset() { down.Clear(); downFrame = -1; }
        public static bool GetKeyDown(KeyCode key) { return downFrame == Time.frameCount && down.Contains(key); }
    }

    /// <summary>Kept in a file: the folder is PlayerPrefs.folder, from the PLAYERPREFS_DIR environment variable by default.</summary>
    public static class PlayerPrefs
    {
        public static string folder = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR") ??
                                      Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStubPrefs");
        static Dictionary<string, string> values;
        static string loadedFrom;
        static string FilePath { get { return Path.Combine(folder, "playerprefs.txt"); } }
        static PlayerPrefs() { Engine.reset += () => values = null; }  // a relaunch reads them from their file again

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                loadedFrom = FilePath;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = Unescape(line.Substring(tab + 1));
                    }
                return values;
            }
        }
        static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\\\", "\\"); }
        static string Escape(string s) { return (s ?? "").Replace("\\", "\\\\").Replace("\n", "\\n"); }

        public static void Save()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + Escape(p.Value)));
        }
        /// <summary>
        /// Each setter writes the whole file straight away; Unity keeps changes in memory until
        /// PlayerPrefs.Save or a normal quit.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value ?? ""; Save(); }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            // Every value is kept as text, so GetInt parses whatever a key holds, even one set by
            // SetString; Unity keeps ints and strings apart and gives the default for a key of the
            // other type.
            return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }
}
