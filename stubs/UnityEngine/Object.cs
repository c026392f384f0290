// Stand-in for UnityEngine.Object (the Unity engine is not available here): Unity's null rule,
// names, Instantiate as a copy of the serialized state, deferred Destroy, DontDestroyOnLoad and
// FindObjectOfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>Every object not yet destroyed, in creation order.</summary>
        internal static readonly List<Object> live = new List<Object>();
        static int nextId;

        [NonSerialized] internal readonly int instanceId;
        [NonSerialized] internal bool isDestroyed;
        [NonSerialized] internal bool destroyPending;
        [NonSerialized] string m_Name = "";

        public Object()
        {
            // IDs here count up from 1. In Unity, objects created at runtime get negative instance
            // IDs, so code should not rely on the sign of an ID.
            instanceId = ++nextId;
            live.Add(this);
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value ?? ""; }

        public int GetInstanceID() { return instanceId; }

        public override string ToString()
        {
            return isDestroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return CompareBaseObjects(this, other as Object);
        }

        public override int GetHashCode() { return instanceId; }

        static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = (object)lhs == null || lhs.isDestroyed;
            bool rhsNull = (object)rhs == null || rhs.isDestroyed;
            if (lhsNull || rhsNull) return lhsNull && rhsNull;
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
        public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
        public static implicit operator bool(Object exists) { return !CompareBaseObjects(exists, null); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        /// <summary>The object goes at the end of the frame, or once t seconds of game time have passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null) return;
            EngineLoop.DestroyNow(obj);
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
            go.sceneHandle = SceneManagement.SceneManager.dontDestroyOnLoadHandle;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in FindAll(type, false))
                return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            foreach (var o in FindAll(typeof(T), false))
                result.Add((T)o);
            return result.ToArray();
        }

        /// <summary>Live objects of the type: assets and objects on inactive GameObjects only when includeAll.</summary>
        internal static IEnumerable<Object> FindAll(Type type, bool includeAll)
        {
            foreach (var o in live.ToArray())
            {
                if (o.isDestroyed || !type.IsInstanceOfType(o)) continue;
                if (!includeAll)
                {
                    GameObject go = o as GameObject ?? (o as Component)?.gameObject;
                    if (go != null && (go.isAsset || !go.activeInHierarchy)) continue;
                }
                yield return o;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, null);
        }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            return (T)Cloner.Clone(original, parent, instantiateInWorldSpace, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, (position, rotation));
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, (position, rotation));
        }
    }
}
