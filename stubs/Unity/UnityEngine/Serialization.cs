// Stand-in for Unity's serializer, as far as the game's results depend on it: which fields are
// serialized, the empty values a fresh component's serialized fields get, and the field copy
// Instantiate makes (object references inside the copied hierarchy remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serializer
    {
        private const int MaxDepth = 10;
        private static readonly Assembly s_Engine = typeof(Object).Assembly;
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        private static bool IsEngineBookkeeping(FieldInfo f) =>
            f.DeclaringType == typeof(Object) || f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour);

        /// <summary>
        /// The serialized fields of a type: public or [SerializeField], not static, readonly or
        /// [NonSerialized], of a serializable type. The engine's own types keep all their state.
        /// </summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsEngineBookkeeping(f) || f.IsNotSerialized) continue;
                    if (t.Assembly == s_Engine) { list.Add(f); continue; }
                    if (f.IsInitOnly) continue;
                    // A [SerializeReference] field must still pass IsSerializable below, so one
                    // typed as an interface or abstract class is dropped here, while Unity
                    // serializes such fields by reference.
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && f.GetCustomAttribute<SerializeReference>() == null) continue;
                    if (IsSerializable(f.FieldType, true)) list.Add(f);
                }
            fields = list.ToArray();
            s_Fields[type] = fields;
            return fields;
        }

        internal static bool IsSerializable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollection && IsSerializable(t.GetGenericArguments()[0], false);
            if (t.Assembly == s_Engine && !typeof(Delegate).IsAssignableFrom(t)) return true;
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsSerializable;
        }

        internal static object CreateInstance(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>Gives null serialized strings, arrays, lists and [Serializable] classes an empty value, as Unity's serializer does.</summary>
        internal static void FillSerializedFields(object target) => Fill(target, 0);

        private static void Fill(object target, int depth)
        {
            if (target == null || depth > MaxDepth || target.GetType().Assembly == s_Engine) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                object value = f.GetValue(target);
                Type t = f.FieldType;
                if (value == null)
                {
                    if (t == typeof(string)) value = "";
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                    else if (!typeof(Object).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && depth < MaxDepth) value = CreateInstance(t);
                    if (value == null) continue;
                    f.SetValue(target, value);
                }
                if (!typeof(Object).IsAssignableFrom(t) && !t.IsPrimitive && !t.IsEnum && t != typeof(string))
                {
                    if (value is IList list && !(value is Array a && a.Length == 0))
                    {
                        for (int i = 0; i < list.Count; i++)
                            if (list[i] != null && !(list[i] is Object) && !list[i].GetType().IsPrimitive && !(list[i] is string))
                                Fill(list[i], depth + 1);
                    }
                    else if (t.IsClass) Fill(value, depth + 1);
                }
            }
        }

        /// <summary>Copies the serialized fields of one object onto another, remapping references found in the map.</summary>
        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
                f.SetValue(target, Clone(f.GetValue(source), map, 0));
        }

        private static object Clone(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case Delegate d: return Rebind(d, map);
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || depth > MaxDepth) return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Clone(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(Clone(item, map, depth + 1));
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                return Activator.CreateInstance(t, value);
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return value;
            // Each reference to a plain class is cloned on its own, so two fields sharing one
            // [SerializeReference] object end up with two copies, while Unity keeps them shared.
            object clone = t.IsValueType ? value : CreateInstance(t);
            foreach (FieldInfo f in Fields(t))
            {
                object fieldValue = f.GetValue(value);
                if (t.IsValueType) { object boxed = clone; f.SetValue(boxed, Clone(fieldValue, map, depth + 1)); clone = boxed; }
                else f.SetValue(clone, Clone(fieldValue, map, depth + 1));
            }
            return clone;
        }

        private static Delegate Rebind(Delegate d, Dictionary<Object, Object> map)
        {
            Delegate result = null;
            foreach (Delegate single in d.GetInvocationList())
            {
                Delegate copy = single;
                if (single.Target is Object o && map.TryGetValue(o, out Object mapped))
                    copy = Delegate.CreateDelegate(single.GetType(), mapped, single.Method);
                result = Delegate.Combine(result, copy);
            }
            return result;
        }
    }
}
