// The serialization rules of the engine stand-in (the Unity engine is not available here), used
// by Instantiate, by JsonUtility and when an object is made: a game class's serialized fields
// are its public or [SerializeField] fields, not static, readonly or [NonSerialized], of a type
// the engine serializes (primitives, enums, strings, engine objects, [Serializable] classes and
// structs, one-dimensional arrays and lists of these). The stand-in's own types keep every field
// that is not [NonSerialized].
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    internal static class Serializer
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type type)
        {
            if (fields.TryGetValue(type, out var found)) return found;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (t.Assembly == engine) list.Add(f);
                    else if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                        list.Add(f);
                }
            }
            return fields[type] = list.ToArray();
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if ((t.IsArray && t.GetArrayRank() == 1) || IsList(t))
            {
                var e = ElementType(t);
                return !e.IsArray && !IsList(e) && IsSerializable(e);
            }
            return IsSerializableClass(t);
        }

        static bool IsSerializableClass(Type t)
        {
            return !t.IsAbstract && !t.IsInterface && !t.IsPointer && t.Assembly != typeof(object).Assembly
                && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>The empty value the engine gives a serialized field left null: "", an empty array or list, a new instance.</summary>
        static object Empty(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t)) return New(t);
            if (!t.IsValueType && IsSerializableClass(t) && depth < 7)
            {
                var value = New(t);
                FillDefaults(value, depth + 1);
                return value;
            }
            return null;
        }

        /// <summary>Gives the serialized fields of a game object that are left null their empty value, as when the engine makes it.</summary>
        internal static void FillDefaults(object obj, int depth = 0)
        {
            foreach (var f in Fields(obj.GetType()))
            {
                if (f.DeclaringType.Assembly == engine || f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                var value = f.GetValue(obj);
                if (value == null) f.SetValue(obj, Empty(f.FieldType, depth));
                else if (IsSerializableClass(f.FieldType) && depth < 7) FillDefaults(value, depth + 1);
            }
        }

        /// <summary>Copies the serialized fields; references to objects in map point at their copies.</summary>
        internal static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            if (source is ISerializationCallbackReceiver before) before.OnBeforeSerialize();
            foreach (var f in Fields(source.GetType()))
                f.SetValue(target, CloneValue(f.GetValue(source), f.FieldType, map));
            if (target is ISerializationCallbackReceiver after) after.OnAfterDeserialize();
        }

        static object CloneValue(object value, Type declared, Dictionary<object, object> map)
        {
            if (value == null) return Empty(declared, 0);
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || (t.IsValueType && t.Assembly == engine)) return value;
            if (value is Delegate d)
                return d.Target is Object target && map.TryGetValue(target, out var newTarget)
                    ? Delegate.CreateDelegate(d.GetType(), newTarget, d.Method) : d;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CloneValue(array.GetValue(i), t.GetElementType(), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                var copy = (IList)New(t);
                foreach (var item in list)
                    copy.Add(CloneValue(item, ElementType(t), map));
                return copy;
            }
            if (value is IDictionary dict && t.IsGenericType)
            {
                var copy = (IDictionary)New(t);
                foreach (DictionaryEntry e in dict)
                    copy[CloneValue(e.Key, t.GetGenericArguments()[0], map)] = CloneValue(e.Value, t.GetGenericArguments()[1], map);
                return copy;
            }
            if (t.Assembly == typeof(object).Assembly) return value;
            var clone = New(t);
            CopyFields(value, clone, map);
            return clone;
        }
    }

    /// <summary>Instantiate: a copy of the GameObject tree, each component a fresh instance with its serialized fields copied.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldSpace, (Vector3 position, Quaternion rotation)? at)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = EngineLoop.Construct(original.GetType(), null);
                map[original] = copy;
                Serializer.CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                EngineLoop.SendMessage(copy, "Awake");
                EngineLoop.SendMessage(copy, "OnEnable");
                return copy;
            }
            var source = original as GameObject ?? ((Component)original).gameObject;
            var pairs = new List<(Component from, Component to)>();
            GameObject Create(GameObject from, Transform under)
            {
                var to = new GameObject(from.name) { layer = from.layer, tag = from.tag };
                to.m_ActiveSelf = from.m_ActiveSelf;
                map[from] = to;
                if (from.transform.GetType() != typeof(Transform)) to.AddComponent(from.transform.GetType());
                to.transform.CopyLocal(from.transform);
                map[from.transform] = to.transform;
                pairs.Add((from.transform, to.transform));
                if (under != null)
                {
                    to.transform.m_Parent = under;
                    under.children.Add(to.transform);
                }
                foreach (var c in from.components.ToArray())
                {
                    if (c is Transform || c.isDestroyed) continue;
                    var copy = EngineLoop.CreateComponent(to, c.GetType());
                    map[c] = copy;
                    pairs.Add((c, copy));
                }
                foreach (var child in from.transform.children.ToArray())
                    Create(child.gameObject, to.transform);
                return to;
            }
            var root = Create(source, null);
            foreach (var (from, to) in pairs)
                Serializer.CopyFields(from, to, map);
            root.name = source.name + "(Clone)";
            if (at.HasValue)
            {
                if (parent != null) root.transform.SetParent(parent, false);
                root.transform.position = at.Value.position;
                root.transform.rotation = at.Value.rotation;
            }
            else if (parent != null && !worldSpace)
            {
                root.transform.SetParent(parent, false);
            }
            else
            {
                root.transform.localPosition = source.transform.position;
                root.transform.localRotation = source.transform.rotation;
                root.transform.localScale = source.transform.lossyScale;
                if (parent != null) root.transform.SetParent(parent, true);
            }
            if (root.activeInHierarchy)
                EngineLoop.HierarchyActivationChanged(root, true);
            return (Object)map[original];
        }
    }
}
