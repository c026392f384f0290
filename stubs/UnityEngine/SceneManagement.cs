// Stand-in for UnityEngine.SceneManagement (the Unity engine is not available here). A scene is
// built by the builder the start program registered for its build index (EngineLoop.AddScene).
// A load happens at the start of the next frame: the objects not kept are destroyed,
// sceneUnloaded is raised, the scene is built and awoken, then sceneLoaded and
// activeSceneChanged are raised. LoadSceneAsync holds the activation while allowSceneActivation
// is false.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal int m_Handle;

        public int handle { get { return m_Handle; } }
        public int buildIndex { get { return SceneManager.scenes.TryGetValue(m_Handle, out var s) ? s.buildIndex : -1; } }
        public string name { get { return SceneManager.scenes.TryGetValue(m_Handle, out var s) ? s.name : null; } }
        public bool isLoaded { get { return SceneManager.scenes.TryGetValue(m_Handle, out var s) && s.loaded; } }
        public bool IsValid() { return SceneManager.scenes.ContainsKey(m_Handle); }

        public GameObject[] GetRootGameObjects()
        {
            int h = m_Handle;
            return Object.live.OfType<GameObject>().Where(g => !g.isDestroyed && g.transform.parent == null && g.sceneHandle == h).ToArray();
        }

        public bool Equals(Scene other) { return m_Handle == other.m_Handle; }
        public override bool Equals(object other) { return other is Scene s && Equals(s); }
        public override int GetHashCode() { return m_Handle; }
        public static bool operator ==(Scene lhs, Scene rhs) { return lhs.m_Handle == rhs.m_Handle; }
        public static bool operator !=(Scene lhs, Scene rhs) { return lhs.m_Handle != rhs.m_Handle; }
    }

    public static class SceneManager
    {
        internal class SceneInfo
        {
            public int buildIndex;
            public string name;
            public bool loaded;
        }

        internal const int dontDestroyOnLoadHandle = -1;
        internal const int assetHandle = -2;
        internal static readonly Dictionary<int, SceneInfo> scenes = new Dictionary<int, SceneInfo>();
        internal static readonly SortedDictionary<int, (string name, Action build)> buildScenes = new SortedDictionary<int, (string, Action)>();
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        internal static int activeHandle;
        internal static int? buildingHandle;
        static int nextHandle;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCountInBuildSettings { get { return buildScenes.Count; } }

        public static Scene GetActiveScene() { return new Scene { m_Handle = activeHandle }; }

        internal static Scene GetSceneByHandle(int handle) { return new Scene { m_Handle = handle }; }

        static int BuildIndexOf(string sceneName)
        {
            foreach (var kv in buildScenes)
                if (kv.Value.name == sceneName) return kv.Key;
            return -1;
        }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            var op = Queue(sceneBuildIndex, mode);
            if (op != null) op.sync = true;
        }

        /// <summary>
        /// Only a scene name is matched here, and an unknown one gives build index -1 and the
        /// logged error from Queue; Unity also accepts the scene's path as given in the build
        /// settings.
        /// </summary>
        public static void LoadScene(string sceneName) { LoadScene(BuildIndexOf(sceneName), LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Queue(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return Queue(sceneBuildIndex, mode); }
        /// <summary>
        /// Like LoadScene(string), this matches only a scene name and not a scene path, which Unity
        /// also accepts.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Queue(BuildIndexOf(sceneName), LoadSceneMode.Single); }

        static AsyncOperation Queue(int buildIndex, LoadSceneMode mode)
        {
            if (!buildScenes.ContainsKey(buildIndex))
            {
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation { startFrame = Time.frameCount };
            op.load = () => Load(buildIndex, mode);
            pending.Add(op);
            return op;
        }

        /// <summary>Loads what is due, in order; an async load held by allowSceneActivation holds those after it.</summary>
        internal static void ProcessLoads()
        {
            while (pending.Count > 0)
            {
                var op = pending[0];
                if (!op.sync)
                {
                    if (op.startFrame >= Time.frameCount) return;
                    op.progress = 0.9f;
                    if (!op.allowSceneActivation) return;
                }
                pending.RemoveAt(0);
                op.load();
                op.Complete();
            }
        }

        static void Load(int buildIndex, LoadSceneMode mode)
        {
            var entry = buildScenes[buildIndex];
            var old = GetActiveScene();
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in Object.live.OfType<GameObject>().ToArray())
                {
                    if (go.isDestroyed || go.transform.parent != null) continue;
                    if (go.sceneHandle == dontDestroyOnLoadHandle || go.sceneHandle == assetHandle) continue;
                    EngineLoop.DestroyNow(go);
                }
                foreach (var kv in scenes.Where(kv => kv.Value.loaded && kv.Key >= 0).ToArray())
                {
                    kv.Value.loaded = false;
                    if (kv.Value.buildIndex >= 0) sceneUnloaded?.Invoke(new Scene { m_Handle = kv.Key });
                    scenes.Remove(kv.Key);
                }
            }
            int handle = ++nextHandle;
            scenes[handle] = new SceneInfo { buildIndex = buildIndex, name = entry.name, loaded = true };
            if (mode == LoadSceneMode.Single) activeHandle = handle;
            var scene = new Scene { m_Handle = handle };
            buildingHandle = handle;
            EngineLoop.deferAwake = true;
            try { entry.build(); }
            finally
            {
                buildingHandle = null;
                EngineLoop.deferAwake = false;
            }
            EngineLoop.AwakenDeferred();
            Time.LevelLoaded();
            sceneLoaded?.Invoke(scene, mode);
            if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(old, scene);
        }

        internal static void Reset()
        {
            scenes.Clear();
            buildScenes.Clear();
            pending.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
            nextHandle = 0;
            activeHandle = ++nextHandle;
            buildingHandle = null;
            scenes[activeHandle] = new SceneInfo { buildIndex = -1, name = "", loaded = true };
            scenes[dontDestroyOnLoadHandle] = new SceneInfo { buildIndex = -1, name = "DontDestroyOnLoad", loaded = true };
        }

        static SceneManager() { Reset(); }
    }
}
