// Stand-in for Unity's data access: Resources (reads the Resources folder copied next to the program:
// .json/.txt give a TextAsset, .wav an AudioClip whose length comes from the WAV header), JsonUtility
// (through Newtonsoft.Json: public and [SerializeField] fields, ISerializationCallbackReceiver),
// PlayerPrefs (kept in a JSON file outside the repository) and the serialization attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        static Object Read(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            // Only .json and .txt become a TextAsset here, and any other extension gives null;
            // Unity also reads .bytes, .csv, .xml and other text files as TextAsset.
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".json":
                case ".txt":
                    return new TextAsset { name = name, text = File.ReadAllText(file) };
                case ".wav":
                    // The clip gets a length but no samples: byte rate and data size are read at
                    // fixed offsets of a canonical 44-byte header, so 176400 data bytes at 44100
                    // bytes a second give 4 s, whereas Unity decodes the audio itself.
                    using (var r = new BinaryReader(File.OpenRead(file)))
                    {
                        r.BaseStream.Seek(28, SeekOrigin.Begin);
                        int byteRate = r.ReadInt32();
                        r.BaseStream.Seek(40, SeekOrigin.Begin);
                        int dataSize = r.ReadInt32();
                        return AudioClip.Create(name, byteRate > 0 ? (float)dataSize / byteRate : 0);
                    }
                default:
                    return null;
            }
        }

        public static Object Load(string path)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            return file == null ? null : Read(file);
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        /// <summary> Every asset in the folder and its subfolders. </summary>
        public static Object[] LoadAll(string path)
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(Read).Where(o => o != null).ToArray();
        }

        /// <summary>
        /// Does nothing here, whereas Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        /// <summary> Serializes fields as Unity does: public ones and private ones marked [SerializeField]. </summary>
        class UnityFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var list = new List<MemberInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && (f.Attributes & FieldAttributes.NotSerialized) == 0));
                return list;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type type)
            {
                JsonObjectContract c = base.CreateObjectContract(type);
                if (type.GetConstructor(Type.EmptyTypes) == null)
                    c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(type);
                c.OverrideCreator = null;
                c.CreatorParameters.Clear();
                return c;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new UnityFields() };

        public static T FromJson<T>(string json)
        {
            T value = JsonConvert.DeserializeObject<T>(json, settings);
            (value as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return value;
        }

        public static string ToJson(object obj)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            return JsonConvert.SerializeObject(obj, settings);
        }
    }

    public static class PlayerPrefs
    {
        static string file;
        static JObject values;

        /// <summary> The JSON file that holds the prefs; set by the host, a fresh one per test. </summary>
        public static string FilePath
        {
            get => file ??= Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ??
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "SafetyLessons", "PlayerPrefs.json");
            set { file = value; values = null; }
        }

        /// <summary> Strings stay strings: a date string (LCDate) is not read back as a date. </summary>
        static JObject Values => values ??= File.Exists(FilePath) ? JObject.Load(new JsonTextReader(new StringReader(File.ReadAllText(FilePath))) { DateParseHandling = DateParseHandling.None }) : new JObject();

        /// <summary>
        /// Each Set rewrites the whole file at once, so Save has nothing left to do, whereas Unity
        /// keeps changes in memory until Save or quit.
        /// </summary>
        static void Set(string key, JToken value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, Values.ToString());
        }

        public static int GetInt(string key, int defaultValue = 0) => Values[key]?.Type == JTokenType.Integer ? (int)Values[key] : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Values[key]?.Type == JTokenType.String ? (string)Values[key] : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Values[key] != null;
        public static void Save() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    /// <summary> Url-encodes its fields, as a form post sends them. </summary>
    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string fieldName, string value) =>
            fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        public byte[] data => System.Text.Encoding.UTF8.GetBytes(string.Join("&", fields));
    }

    /// <summary>
    /// The numeric values differ from Unity's, where Tab is 9 and A is 97, so casting a key to int
    /// gives other numbers.
    /// </summary>
    public enum KeyCode { None, Tab, Escape, Space, Return, A, B }

    /// <summary> A key the host pressed is down for the one frame after the press. </summary>
    public static class Input
    {
        static readonly HashSet<object> pressed = new HashSet<object>(), down = new HashSet<object>();
        public static void Press(object key) => pressed.Add(key);
        public static bool IsDown(object key) => down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        internal static void BeginFrame()
        {
            down.UnionWith(pressed);
            pressed.Clear();
        }
        internal static void EndFrame() => down.Clear();
        internal static void Reset() { pressed.Clear(); down.Clear(); }
    }
}
