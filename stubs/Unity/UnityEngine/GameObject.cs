// Stand-in for UnityEngine.GameObject: components (the Transform first), active state, tags and
// layers, GetComponent* (also by interface, in hierarchy order), Find*, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal SceneData m_Scene;
        private Transform m_Transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Array.Empty<Type>()) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Scene = Engine.SceneForNewObject();
            m_Transform = components.Any(t => typeof(RectTransform).IsAssignableFrom(t)) ? new RectTransform() : new Transform();
            Engine.Attach(this, m_Transform);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            Engine.Register(this);
        }

        public GameObject gameObject => this;
        public Transform transform => m_Transform;
        internal void SetTransform(Transform t) => m_Transform = t;

        /// <summary>
        /// Any int is accepted as a layer here. Unity logs an error and keeps the old layer for
        /// values outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here. Unity throws when a tag that is not defined in the
        /// project's tag list is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Scene scene => new Scene(m_Scene);

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (!m_Alive || m_Scene == null) return false;
                for (Transform t = m_Transform; t != null; t = t.parent)
                    if (!t.gameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            Engine.OnActiveChanged(this, wasActive);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        #region Components

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
                    Engine.ReplaceTransform(this, new RectTransform());
                return m_Transform;
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            Serializer.FillSerializedFields(component);
            Engine.Attach(this, component);
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null && !t.IsAbstract) AddComponent(t);
            Engine.OnComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (Object.IsAlive(c) && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type) =>
            m_Components.FirstOrDefault(c => Object.IsAlive(c) && c.GetType().Name == type);

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null && (!(component is Object o) || o != null);
        }

        public T[] GetComponents<T>() => m_Components.Where(c => Object.IsAlive(c) && c is T).Cast<T>().ToArray();

        public Component[] GetComponents(Type type) => m_Components.Where(c => Object.IsAlive(c) && type.IsInstanceOfType(c)).ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) =>
            (T)(object)Engine.ComponentsInChildren(this, typeof(T), includeInactive).FirstOrDefault();

        public Component GetComponentInChildren(Type type) => Engine.ComponentsInChildren(this, type, false).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            Engine.ComponentsInChildren(this, typeof(T), includeInactive).Cast<T>().ToArray();

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default;
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        #endregion

        #region Messages

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour mb && Object.IsAlive(mb))
                    received |= Engine.InvokeMessage(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        #endregion

        #region Find

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject root in Engine.LoadedRoots())
                    if (root.activeInHierarchy && root.name == parts[0])
                    {
                        Transform t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return Engine.LoadedGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        #endregion
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
