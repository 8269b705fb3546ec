// Stand-in for the Unity engine's platform services: Application, Screen, Input, PlayerPrefs (a JSON
// file in persistentDataPath), JsonUtility (public fields), AssetBundle (a folder), SystemInfo.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Application
    {
        public static readonly List<string> OpenedUrls = new List<string>();

        public static bool QuitRequested { get; private set; }
        public static int targetFrameRate { get; set; }
        public static string identifier { get; set; } = "";
        /// <summary>
        /// Always Android in this stub, unlike Unity, which reports the platform the player runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// Always reports a local-network connection here; Unity reports the device's actual
        /// reachability.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static string persistentDataPath
        {
            get
            {
                // Unity picks a per-application folder for each platform; this stub takes
                // GAME_DATA_DIR, or else a data folder under the current directory.
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                return Path.GetFullPath(string.IsNullOrEmpty(dir) ? "data" : dir);
            }
        }

        /// <summary>
        /// Only records the URL in OpenedUrls; Unity opens it in a browser or app.
        /// </summary>
        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
        }

        /// <summary>
        /// Only raises QuitRequested; Unity shuts the built player down.
        /// </summary>
        public static void Quit()
        {
            QuitRequested = true;
        }

        internal static void Reset()
        {
            OpenedUrls.Clear();
            QuitRequested = false;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static float dpi { get { return 420f; } }
        public static Rect safeArea { get { return new Rect(0, 0, width, height); } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }

        /// <summary>
        /// Empty body: the level is ignored, unlike Unity, which switches the quality level.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
        }
    }

    public static class Input
    {
        static Vector3 s_MousePosition;
        static bool s_Held, s_Down, s_Up;
        static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get { return s_MousePosition; } }

        /// <summary>
        /// Only button 0 is tracked, and only through SetMouse; other buttons always give false,
        /// unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
        public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }

        public static void SetMouse(Vector3 screenPosition, bool held)
        {
            s_MousePosition = screenPosition;
            s_Down |= held && !s_Held;
            s_Up |= !held && s_Held;
            s_Held = held;
        }

        public static void ReleaseKey(KeyCode key)
        {
            s_KeysUp.Add(key);
        }

        internal static void EndFrame()
        {
            s_Down = false;
            s_Up = false;
            s_KeysUp.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            s_Held = false;
            s_MousePosition = Vector3.zero;
        }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static readonly object s_Lock = new object();
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };
        static Store s_Store;
        static string s_File;
        static bool s_Dirty;

        static Store Current
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (s_Store == null || file != s_File)
                {
                    Save();
                    s_File = file;
                    s_Store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file), s_Options) : new Store();
                }
                return s_Store;
            }
        }

        internal static void Reload()
        {
            Save();
            lock (s_Lock)
                s_Store = null;
        }

        /// <summary>
        /// Writes only if a Set happened since the last write, and only when called directly, from
        /// Reload or on a data-folder change; Unity also saves prefs when the application quits,
        /// which Quit here does not.
        /// </summary>
        public static void Save()
        {
            lock (s_Lock)
            {
                if (!s_Dirty)
                    return;
                s_Dirty = false;
                Directory.CreateDirectory(Path.GetDirectoryName(s_File));
                File.WriteAllText(s_File, JsonSerializer.Serialize(s_Store, s_Options));
            }
        }

        static void Set<T>(Func<Store, Dictionary<string, T>> table, string key, T value)
        {
            lock (s_Lock)
            {
                Store store = Current;
                store.ints.Remove(key);
                store.strings.Remove(key);
                table(store)[key] = value;
                s_Dirty = true;
            }
        }

        static T Get<T>(Func<Store, Dictionary<string, T>> table, string key, T defaultValue)
        {
            lock (s_Lock)
                return table(Current).TryGetValue(key, out T value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(s => s.ints, key, value); }
        public static void SetString(string key, string value) { Set(s => s.strings, key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(s => s.ints, key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(s => s.strings, key, defaultValue); }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            using MemoryStream stream = new MemoryStream();
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
                WriteObject(writer, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            return (T)ReadObject(doc.RootElement, typeof(T));
        }

        /// <summary>
        /// Only public instance fields are written and read; Unity's JsonUtility also handles
        /// private fields marked SerializeField.
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            return type.GetFields(BindingFlags.Instance | BindingFlags.Public)
                .Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && f.DeclaringType.Namespace != typeof(Object).Namespace)
                .OrderBy(f => Depth(f.DeclaringType));
        }

        static int Depth(Type t)
        {
            int d = 0;
            for (; t != null; t = t.BaseType)
                d++;
            return d;
        }

        static void WriteObject(Utf8JsonWriter writer, object obj)
        {
            writer.WriteStartObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                writer.WritePropertyName(f.Name);
                WriteValue(writer, f.GetValue(obj));
            }
            writer.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter writer, object value)
        {
            switch (value)
            {
                case null: writer.WriteNullValue(); break;
                case string s: writer.WriteStringValue(s); break;
                case bool b: writer.WriteBooleanValue(b); break;
                case Enum e: writer.WriteNumberValue(Convert.ToInt64(e)); break;
                case float f: writer.WriteNumberValue(f); break;
                case double d: writer.WriteNumberValue(d); break;
                case IConvertible c when value.GetType().IsPrimitive: writer.WriteNumberValue(c.ToInt64(null)); break;
                case IEnumerable list:
                    writer.WriteStartArray();
                    foreach (object item in list)
                        WriteValue(writer, item);
                    writer.WriteEndArray();
                    break;
                default: WriteObject(writer, value); break;
            }
        }

        static object ReadObject(JsonElement element, Type type)
        {
            object obj = Activator.CreateInstance(type);
            foreach (FieldInfo f in Fields(type))
            {
                if (element.TryGetProperty(f.Name, out JsonElement value))
                    f.SetValue(obj, ReadValue(value, f.FieldType));
            }
            return obj;
        }

        static object ReadValue(JsonElement element, Type type)
        {
            if (element.ValueKind == JsonValueKind.Null)
                return null;
            if (type == typeof(string))
                return element.GetString();
            if (type == typeof(bool))
                return element.GetBoolean();
            if (type.IsEnum)
                return Enum.ToObject(type, element.GetInt64());
            if (type.IsPrimitive)
                return Convert.ChangeType(element.GetDouble(), type);
            if (type.IsArray || typeof(IList).IsAssignableFrom(type))
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                foreach (JsonElement e in element.EnumerateArray())
                    list.Add(ReadValue(e, item));
                if (!type.IsArray)
                    return list;
                Array array = Array.CreateInstance(item, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            return ReadObject(element, type);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public class AssetBundle : Object
    {
        string m_Root;

        public static AssetBundle LoadFromFile(string path)
        {
            return Directory.Exists(path) ? new AssetBundle { m_Root = path } : null;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            string file = Directory.GetFiles(m_Root, "*", SearchOption.AllDirectories)
                .FirstOrDefault(f => Path.GetRelativePath(m_Root, f).Replace('\\', '/').ToLowerInvariant() == name.ToLowerInvariant());
            // Any asset type other than TextAsset gives null here, and names match the file's path
            // under the folder, ignoring case.
            return file == null ? null : new TextAsset(File.ReadAllText(file)) as T;
        }
    }
}
