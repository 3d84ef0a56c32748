// Stand-in for Unity's application services (UnityEngine): Application, Screen, Input, PlayerPrefs
// (kept in a file under Application.persistentDataPath), Resources and TextAsset (read from the
// game's res/ folder), SystemInfo and the editor attributes the game's classes carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum ScreenOrientation { Portrait = 1 }

    public enum KeyCode { Escape = 27 }

    public static class Application
    {
        /// <summary>Environment variable naming the folder that stands for the device's data folder.</summary>
        public const string PersistentDataPathVariable = "UNITY_PERSISTENT_DATA_PATH";

        public static readonly List<string> OpenedURLs = new List<string>();

        public static int targetFrameRate { get; set; } = -1;
        public static string version { get; set; } = "1.0.0";
        public static bool isQuitting { get; internal set; }

        /// <summary>
        /// In this stub the path comes from the UNITY_PERSISTENT_DATA_PATH variable or a folder
        /// under the user's home, and it is read again and the folder created on every get, unlike
        /// Unity, which gives a per-app folder chosen by the platform.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(PersistentDataPathVariable);
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Nothing is opened in this stub; the URL is only recorded, where Unity hands it to the
        /// system to open.
        /// </summary>
        public static void OpenURL(string url) => OpenedURLs.Add(url);

        public static void Quit()
        {
            // The program keeps running after Quit here, unlike a Unity player, which closes.
            isQuitting = true;
            EngineHost.SendApplicationQuit();
            PlayerPrefs.Save();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are settable here with fixed defaults, unlike Unity, where Screen.width and height
        /// are read-only and report the actual display.
        /// </summary>
        public static int width { get; set; } = 1500;
        public static int height { get; set; } = 2668;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Next = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);

        /// <summary>Host side: the key goes down during the next frame.</summary>
        public static void PressKey(KeyCode key) => s_Next.Add(key);

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Down.UnionWith(s_Next);
            s_Next.Clear();
        }

        internal static void Reset() { s_Down.Clear(); s_Next.Clear(); }
    }

    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.json";
        static Dictionary<string, string> s_Values;
        static string s_LoadedFrom;

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, FileName);
                if (s_Values == null || s_LoadedFrom != file)
                {
                    s_LoadedFrom = file;
                    s_Values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return s_Values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void DeleteKey(string key) => Values.Remove(key);

        public static void Save()
        {
            var values = Values;
            File.WriteAllText(s_LoadedFrom, JsonSerializer.Serialize(values));
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text => System.Text.Encoding.UTF8.GetString(m_Bytes);
        public byte[] bytes => m_Bytes;
        public override string ToString() => text;
    }

    public static class Resources
    {
        static string s_Root;

        /// <summary>The folder the game's resources are read from: the nearest 002_EducationUI/res above
        /// the working or the program's folder, unless set.</summary>
        public static string root
        {
            get => s_Root ??= FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory);
            set => s_Root = value;
        }

        static string FindRoot(string from)
        {
            for (var dir = new DirectoryInfo(from); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "002_EducationUI", "res");
                if (Directory.Exists(candidate)) return candidate;
            }
            return null;
        }

        /// <summary>Full path of a resource file: the path as given, else with a known extension.</summary>
        public static string FullPath(string path)
        {
            if (root == null) return null;
            string full = Path.Combine(root, path);
            if (File.Exists(full)) return full;
            foreach (var ext in new[] { ".json", ".txt", ".bytes", ".xml" })
                if (File.Exists(full + ext)) return full + ext;
            return null;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            string full = FullPath(path);
            if (full == null) return null;
            if (type == typeof(TextAsset) || type == typeof(Object)) return new TextAsset(File.ReadAllBytes(full)) { name = Path.GetFileNameWithoutExtension(full) };
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = Prefab.Load(full);
                return type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            // Any other type gives null in this stub, where Unity also loads assets such as
            // sprites or audio clips.
            return null;
        }

        /// <summary>
        /// Nothing is unloaded here and no AsyncOperation is returned, unlike Unity.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>A prefab stands here as a JSON description: {"name": "...", "components": [...]}, each
    /// component either "TypeName" or {"type": "TypeName", "fields": {"publicField": value, ...}} with
    /// the serialized values of its public fields (enums by name or number).
    /// Loading builds an asset object (not in the scene, no messages); Instantiate makes live copies.</summary>
    static class Prefab
    {
        static readonly Dictionary<string, GameObject> s_Loaded = new Dictionary<string, GameObject>();
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true, Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() } };

        internal static GameObject Load(string file)
        {
            if (s_Loaded.TryGetValue(file, out var cached) && cached) return cached;
            using var doc = JsonDocument.Parse(File.ReadAllText(file));
            var go = new GameObject(doc.RootElement.GetProperty("name").GetString()) { m_IsAsset = true };
            foreach (var c in doc.RootElement.GetProperty("components").EnumerateArray())
            {
                if (c.ValueKind == JsonValueKind.String)
                {
                    go.AddComponent(FindType(c.GetString()));
                    continue;
                }
                Type type = FindType(c.GetProperty("type").GetString());
                Component component = go.AddComponent(type);
                if (!c.TryGetProperty("fields", out var fields)) continue;
                foreach (var f in fields.EnumerateObject())
                {
                    var field = type.GetField(f.Name) ?? throw new MissingFieldException(type.FullName, f.Name);
                    field.SetValue(component, f.Value.Deserialize(field.FieldType, s_Options));
                }
            }
            return s_Loaded[file] = go;
        }

        static Type FindType(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = asm.GetType(name);
                if (t != null) return t;
            }
            throw new TypeLoadException("Prefab component type not found: " + name);
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Both give the machine name in this stub, unlike Unity, which gives a device-specific
        /// identifier and the hardware model name.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
        public static string deviceModel => Environment.MachineName;
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class HelpURLAttribute : Attribute { public HelpURLAttribute(string url) { } }
}
