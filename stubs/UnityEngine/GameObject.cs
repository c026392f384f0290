// Stand-in for UnityEngine.GameObject (the Unity engine is not available here): components,
// activation firing OnEnable/OnDisable, layers, tags and the component searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_ActiveSelf = true;
        /// <summary>The scene a root object belongs to; children take their root's.</summary>
        [NonSerialized] internal int sceneHandle;
        [NonSerialized] internal bool isAsset;

        /// <summary>
        /// Any int is stored here, whereas Unity's layer setter accepts only 0 to 31 and logs an
        /// error for any other value.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is stored here, even a tag that is not defined, whereas Unity's tag setter
        /// throws for a tag missing from the Tag Manager.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = EngineLoop.buildingAsset;
            sceneHandle = EngineLoop.CurrentSceneHandle;
            m_Transform = (Transform)EngineLoop.CreateComponent(this, typeof(Transform));
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components)
                AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || isDestroyed) return false;
                var parent = m_Transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public SceneManagement.Scene scene { get { return SceneManagement.SceneManager.GetSceneByHandle(transform.root.gameObject.sceneHandle); } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (was != activeInHierarchy)
                EngineLoop.HierarchyActivationChanged(this, !was);
        }

        /// <summary>
        /// A tag that is not defined simply gives false in this stub, whereas Unity reports an
        /// error for it.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (typeof(Component).IsAssignableFrom(req.m_Type0) && GetComponent(req.m_Type0) == null)
                    AddComponent(req.m_Type0);
            }
            var c = EngineLoop.CreateComponent(this, componentType);
            if (c is Transform t)
            {
                m_Transform.MoveTo(t);
                components.Remove(m_Transform);
                m_Transform.isDestroyed = true;
                m_Transform = t;
                return c;
            }
            // Built as a scene or prefab is (the editor's part), the component gets the editor's Reset.
            if (EngineLoop.deferAwake || EngineLoop.buildingAsset)
                EngineLoop.SendMessage(c, "Reset");
            if (activeInHierarchy)
                EngineLoop.Awaken(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.isDestroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (!c.isDestroyed && c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var result = new List<T>();
            foreach (var c in components)
                if (!c.isDestroyed && c is T t) result.Add(t);
            return result.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (var t in GetComponentsInChildren<T>(includeInactive))
                return t;
            return default;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        /// <summary>Depth first, this object first; inactive objects only with includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            result.AddRange(go.GetComponents<T>());
            foreach (var child in go.m_Transform.children.ToArray())
                Collect(child.gameObject, includeInactive, result);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = m_Transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>An object with the engine's built-in mesh of the shape, a MeshRenderer with the default material, and a collider.</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            Mesh mesh = Mesh.Primitive(type);
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" };
            // Capsule and Cylinder fall through to the last branch and get a BoxCollider sized to
            // the mesh bounds in this stub, whereas Unity gives both a CapsuleCollider.
            if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
            else if (type == PrimitiveType.Plane || type == PrimitiveType.Quad) go.AddComponent<MeshCollider>().sharedMesh = mesh;
            else go.AddComponent<BoxCollider>().size = mesh.bounds.size;
            return go;
        }

        /// <summary>The first active object of that name, or at that path of names separated by '/'.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in FindAll(typeof(GameObject), false))
            {
                if (name.Contains("/"))
                {
                    if (go.transform.parent == null && go.transform.Find(name.Substring(name.IndexOf('/') + 1)) is Transform t
                        && go.name == name.Substring(0, name.IndexOf('/')))
                        return t.gameObject;
                }
                else if (go.name == name) return go;
            }
            return null;
        }
    }
}
