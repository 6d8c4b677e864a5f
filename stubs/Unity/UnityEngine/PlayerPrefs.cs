// Stand-in for UnityEngine.PlayerPrefs and JsonUtility. PlayerPrefs keeps a type per key, as Unity
// does (an int key read as a float gives the default), and saves them as one JSON file under
// Application.persistentDataPath. JsonUtility hands on to Newtonsoft.Json with Unity's field rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, JValue> s_Values;
        private static bool s_Dirty;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, JValue> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, JValue>();
                if (File.Exists(FilePath))
                    foreach (JProperty p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
                        s_Values[p.Name] = (JValue)p.Value;
                return s_Values;
            }
        }

        private static void Set(string key, JValue value)
        {
            Values[key] = value;
            s_Dirty = true;
        }

        public static void SetInt(string key, int value) => Set(key, new JValue((long)value));
        public static void SetFloat(string key, float value) => Set(key, new JValue((double)value));
        public static void SetString(string key, string value) => Set(key, new JValue(value ?? ""));

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out JValue v) && v.Type == JTokenType.Integer ? (int)(long)v.Value : defaultValue;

        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float defaultValue) =>
            Values.TryGetValue(key, out JValue v) && v.Type == JTokenType.Float ? (float)(double)v.Value : defaultValue;

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) =>
            Values.TryGetValue(key, out JValue v) && v.Type == JTokenType.String ? (string)v.Value : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key) { if (Values.Remove(key)) s_Dirty = true; }

        public static void Save() { s_Dirty = true; Flush(); }

        internal static void Flush()
        {
            if (!s_Dirty) return;
            s_Dirty = false;
            Directory.CreateDirectory(Application.persistentDataPath);
            var json = new JObject();
            foreach (KeyValuePair<string, JValue> p in Values) json[p.Key] = p.Value;
            File.WriteAllText(FilePath, json.ToString(Formatting.Indented));
        }
    }

    public static class JsonUtility
    {
        private sealed class FieldContractResolver : DefaultContractResolver
        {
            /// <summary>
            /// Fields holding a UnityEngine.Object are dropped from the JSON, where Unity's
            /// JsonUtility writes such references as instance IDs.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                Serializer.Fields(objectType).Where(f => !typeof(Object).IsAssignableFrom(f.FieldType)).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }

        private static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            FloatParseHandling = FloatParseHandling.Double
        };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            object result;
            try { result = JsonConvert.DeserializeObject(json, type, s_Settings); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            if (result != null && !type.IsValueType) Serializer.FillSerializedFields(result);
            return result ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
        }
    }
}
