// Stand-in for UnityEngine.Resources (the Unity engine is not available here): a registry of
// assets under their paths, filled by the start program through EngineLoop.AddResource.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly List<(string path, Object asset)> registry = new List<(string, Object)>();

        static string Normalize(string path) { return path.Trim('/').ToLowerInvariant(); }

        /// <summary>The asset itself, or for a component type the component on a prefab's root.</summary>
        static Object As(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = Normalize(path);
            foreach (var entry in registry)
            {
                if (Normalize(entry.path) != key || entry.asset == null) continue;
                var found = As(entry.asset, systemTypeInstance);
                if (found != null) return found;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>Every asset of the type in the folder at path and its subfolders.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Normalize(path);
            return registry
                .Where(e => e.asset != null && (folder == "" || Normalize(e.path).StartsWith(folder + "/")))
                .Select(e => As(e.asset, typeof(T)))
                .Where(a => a != null)
                .Cast<T>()
                .ToArray();
        }

        /// <summary>Every live object of the type: assets, prefabs and inactive objects too.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Object.FindAll(typeof(T), true).Cast<T>().ToArray();
        }
    }
}
