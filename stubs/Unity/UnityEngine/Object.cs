// Stand-in for UnityEngine.Object: names, instance ids, Unity's "fake null" (a destroyed object, or
// a component made with new, compares equal to null), Destroy at the end of the frame,
// DontDestroyOnLoad, Instantiate (a deep copy of a hierarchy with references inside it remapped)
// and the Find* queries over the loaded scenes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId = 1;

        internal bool m_Alive = true;
        internal bool m_DestroyPending;
        private readonly int m_InstanceID;
        private string m_Name = "";

        public Object() { m_InstanceID = s_NextId++; }

        public virtual string name { get => m_Name; set => m_Name = value ?? ""; }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => m_InstanceID;

        internal static bool IsAlive(Object o) => (object)o != null && o.m_Alive;

        public static implicit operator bool(Object exists) => IsAlive(exists);

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = !IsAlive(x), yNull = !IsAlive(y);
            if (xNull && yNull) return true;
            if (xNull || yNull) return false;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public override bool Equals(object other)
        {
            if (other == null) return !IsAlive(this);
            return other is Object o && this == o;
        }

        public override int GetHashCode() => m_InstanceID;

        public override string ToString() => $"{name} ({GetType().Name})";

        #region Destroy

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsAlive(obj)) return;
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            Engine.MoveToDontDestroyOnLoad(go);
        }

        #endregion

        #region Instantiate

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Engine.Instantiate(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Instantiate(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent, true, position, rotation);
        public static Object Instantiate(Object original) => Engine.Instantiate(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Engine.Instantiate(original, parent, false, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, null, true, position, rotation);

        #endregion

        #region Find

        public static T FindObjectOfType<T>() where T : Object => FindObjectOfType<T>(false);

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object =>
            (T)Engine.FindObjects(typeof(T), includeInactive).FirstOrDefault();

        public static Object FindObjectOfType(Type type) => Engine.FindObjects(type, false).FirstOrDefault();

        public static Object FindObjectOfType(Type type, bool includeInactive) => Engine.FindObjects(type, includeInactive).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object =>
            Engine.FindObjects(typeof(T), includeInactive).Cast<T>().ToArray();

        /// <summary>The array has the element type asked for, as Unity's does, so it can be cast to T[].</summary>
        public static Object[] FindObjectsOfType(Type type) => FindObjectsOfType(type, false);

        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            List<Object> found = Engine.FindObjects(type, includeInactive).ToList();
            var array = (Object[])Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) array[i] = found[i];
            return array;
        }

        #endregion
    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }
}
