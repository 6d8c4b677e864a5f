// The project's assets as the host provides them: the data assets (ScriptableObjects) read from
// src/Data/*.json, blank placeholders for art and sound, and the prefabs the scene builders make,
// which a data asset names by string.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static class Assets
    {
        private static Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();
        private static Dictionary<string, Object> s_Prefabs = new Dictionary<string, Object>();
        private static Dictionary<string, ScriptableObject> s_Data = new Dictionary<string, ScriptableObject>();

        public static string DataFolder => Path.Combine(AppContext.BaseDirectory, "Data");

        #region Placeholders

        private static T Placeholder<T>(string name, Func<T> make) where T : Object
        {
            string key = typeof(T).Name + ":" + name;
            if (!s_Placeholders.TryGetValue(key, out Object o) || o == null)
            {
                o = make();
                o.name = name;
                s_Placeholders[key] = o;
            }
            return (T)o;
        }

        public static Sprite Sprite(string name) => Placeholder(name, () => new Sprite());

        public static AudioClip Clip(string name, float length = 0.5f) => Placeholder(name, () => new AudioClip(name, length));

        public static Texture2D Texture(string name) => Placeholder(name, () => new Texture2D());

        public static Material Material(string name) => Placeholder(name, () => new Material((Shader)null));

        public static AnimationClip AnimationClip(string name, float length) => Placeholder(name, () => new AnimationClip(name, length));

        #endregion

        #region Prefabs

        /// <summary>Registers a prefab under the name a data asset uses for it.</summary>
        public static T Prefab<T>(string name, T prefab) where T : Object
        {
            s_Prefabs[name] = prefab;
            return prefab;
        }

        public static T Prefab<T>(string name) where T : Object
        {
            if (!s_Prefabs.TryGetValue(name, out Object o)) throw new KeyNotFoundException("No prefab named " + name);
            if (o is T t) return t;
            if (o is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return (T)(object)go.GetComponent(typeof(T));
            throw new InvalidCastException($"Prefab {name} is no {typeof(T).Name}");
        }

        #endregion

        #region Data

        /// <summary>The data asset of that file name in src/Data, read once.</summary>
        public static T Data<T>(string name) where T : ScriptableObject => (T)Data(typeof(T), name);

        /// <summary>A data asset by file name; an asset with no file (e.g. Spine data) is an empty placeholder of its type.</summary>
        private static ScriptableObject Data(Type type, string name)
        {
            if (s_Data.TryGetValue(name, out ScriptableObject so) && so != null) return so;
            string file = Path.Combine(DataFolder, name + ".json");
            so = File.Exists(file) ? (ScriptableObject)Read(type, JToken.Parse(File.ReadAllText(file))) : ScriptableObject.CreateInstance(type);
            so.name = name;
            s_Data[name] = so;
            return so;
        }

        private static readonly JsonSerializer s_Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            Converters = { new StringEnumConverter(), new ObjectConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace
        });

        private static object Read(Type type, JToken token)
        {
            var so = ScriptableObject.CreateInstance(type);
            using (JsonReader reader = token.CreateReader()) s_Serializer.Populate(reader, so);
            // A nested asset with a name can be named by other assets, as a reference in Unity would.
            if (token is JObject obj && obj["name"] != null)
            {
                so.name = (string)obj["name"];
                s_Data[so.name] = so;
            }
            return so;
        }

        /// <summary>Fields as Unity serializes them: public or [SerializeField].</summary>
        private sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                    members.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsInitOnly && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)));
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }

        /// <summary>A nested object is a ScriptableObject written inline; a string names a placeholder or a prefab.</summary>
        private sealed class ObjectConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override bool CanWrite => false;

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                if (token.Type == JTokenType.Null) return null;
                if (token.Type == JTokenType.Object && typeof(ScriptableObject).IsAssignableFrom(objectType))
                    return Read(objectType, token);
                string name = (string)token;
                if (s_Data.TryGetValue(name, out ScriptableObject known) && objectType.IsInstanceOfType(known)) return known;
                if (objectType == typeof(Sprite)) return Sprite(name);
                if (objectType == typeof(AudioClip)) return Clip(name);
                if (objectType == typeof(Texture2D) || objectType == typeof(Texture)) return Texture(name);
                if (typeof(ScriptableObject).IsAssignableFrom(objectType)) return Data(objectType, name);
                MethodInfo prefab = typeof(Assets).GetMethod(nameof(Prefab), 1, new[] { typeof(string) }).MakeGenericMethod(objectType);
                return prefab.Invoke(null, new object[] { name });
            }
        }

        #endregion
    }
}
