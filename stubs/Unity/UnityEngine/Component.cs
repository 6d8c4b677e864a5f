// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: a component belongs to one
// GameObject; Behaviour.enabled raises OnEnable/OnDisable; MonoBehaviour runs coroutines and Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;

        protected Component() { m_Alive = false; }

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;

        public override string name
        {
            get => m_GameObject != null ? m_GameObject.name : base.name;
            set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
        }

        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }

        public bool CompareTag(string tag) => m_GameObject.tag == tag;

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public Component GetComponent(string type) => m_GameObject.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => m_GameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type) => m_GameObject.GetComponentInChildren(type);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
        public T GetComponentInParent<T>(bool includeInactive) => m_GameObject.GetComponentInParent<T>(includeInactive);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentsInParent<T>(includeInactive);

        public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_EnableState;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.OnEnabledChanged(this);
            }
        }

        /// <summary>Told when the behaviour's effective enabled state changes, for the engine's own components.</summary>
        internal virtual void OnStateChanged(bool enabled) { }

        public bool isActiveAndEnabled => m_Alive && m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;

        #region Coroutines

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!isActiveAndEnabled && !(m_Alive && m_GameObject != null && m_GameObject.activeInHierarchy))
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            if (!(m_Alive && m_GameObject != null && m_GameObject.activeInHierarchy))
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(this, routine, null, null);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(this, null, routine, null);
        public void StopCoroutine(string methodName) => Engine.StopCoroutine(this, null, null, methodName);
        public void StopAllCoroutines() => Engine.StopAllCoroutines(this);

        #endregion

        #region Invoke

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);

        /// <summary>
        /// A repeatRate of zero or less makes this a single delayed call in this stub, while Unity
        /// throws when the repeat rate is not above a small positive minimum.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => Engine.CancelInvoke(this, null);

        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);

        #endregion
    }
}
