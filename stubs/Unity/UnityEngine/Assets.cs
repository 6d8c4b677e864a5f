// Stand-in for Unity's asset types: ScriptableObject (created with its serialized fields filled),
// TextAsset and Resources.Load reading the files copied beside the program from src/Resources.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Serializer.CreateInstance(type);
            Serializer.FillSerializedFields(so);
            so.SendMessageToSelf("Awake");
            so.SendMessageToSelf("OnEnable");
            return so;
        }

        private void SendMessageToSelf(string message)
        {
            for (Type t = GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) { m.Invoke(this, null); return; }
            }
        }

        /// <summary>An editor call; at run time it does nothing.</summary>
        public void SetDirty() { }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        /// <summary>
        /// The bytes are re-encoded as UTF-8 from the stored text, unlike Unity, where bytes holds
        /// the file's raw contents, so a binary file does not come back unchanged here.
        /// </summary>
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }

    public static class Resources
    {
        /// <summary>The folder that stands for the project's Resources folders.</summary>
        public static string root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            if (file == null) return null;
            // Only a TextAsset (or plain Object) load returns anything, read as text; any other
            // type gives null here, where Unity would load a sprite, prefab or other asset of that
            // type.
            if (systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object))
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            return null;
        }
    }
}
