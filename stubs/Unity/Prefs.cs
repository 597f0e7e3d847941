// Stand-in for PlayerPrefs (persisted to a JSON file) and JsonUtility (fields only, handed on to Newtonsoft.Json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, object> data = new SortedDictionary<string, object>(StringComparer.Ordinal);
        static string file;

        // Loads that JSON file (or starts empty); every later change is written there.
        public static void Open(string path)
        {
            file = path;
            data.Clear();
            if (!File.Exists(path)) return;
            foreach (JProperty p in JObject.Parse(File.ReadAllText(path)).Properties())
                data[p.Name] = p.Value.Type == JTokenType.Integer ? p.Value.Value<int>() : p.Value.Type == JTokenType.Float ? p.Value.Value<float>() : (object)(string)p.Value;
        }

        public static SortedDictionary<string, object> Entries => new SortedDictionary<string, object>(data, StringComparer.Ordinal);
        public static bool HasKey(string key) => data.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static void Save()
        {
            if (file == null) return;
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            Directory.CreateDirectory(dir);
            File.WriteAllText(file, JsonConvert.SerializeObject(data, Formatting.Indented));
        }

        static void Set(string key, object value)
        {
            data[key] = value;
            // Every set is written to the file at once in this stub; Unity writes prefs to disk
            // only on Save or when the application quits.
            Save();
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj, bool prettyPrint = false) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);

        // Public and [SerializeField] fields, no properties, no UnityEngine.Object references; made without constructors when there is no parameterless one.
        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var levels = new List<MemberInfo>();
                for (Type b = type; b != null && b != typeof(object); b = b.BaseType)
                {
                    var level = new List<MemberInfo>();
                    // Field types are not checked here, so Dictionary fields and fields of classes
                    // without [Serializable] are written and read; Unity's JsonUtility skips both.
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly
                            && !f.IsDefined(typeof(NonSerializedAttribute), false) && !IsUnityObject(f.FieldType))
                            level.Add(f);
                    levels.InsertRange(0, level);
                }
                return levels;
            }

            static bool IsUnityObject(Type t) => typeof(Object).IsAssignableFrom(t)
                || (t.IsArray && IsUnityObject(t.GetElementType()))
                || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsUnityObject(t.GetGenericArguments()[0]));

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type type)
            {
                JsonObjectContract c = base.CreateObjectContract(type);
                if (!type.IsValueType && !type.IsAbstract && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                    c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(type);
                return c;
            }
        }
    }
}
