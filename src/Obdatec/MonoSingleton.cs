using System;
using UnityEngine;

namespace Obdatec
{
    /// <summary>
    /// A manager component made on first use (on its own GameObject, kept across scenes) unless one
    /// is already in the scene. Its calls go to a platform backend of type TBase: the class of the
    /// game that implements TBase (ADPc for the ads).
    /// </summary>
    public class MonoSingleton<T, TBase> : MonoBehaviour where T : MonoSingleton<T, TBase> where TBase : class
    {
        private static T instance;
        private TBase platform;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(go);
                        instance = go.AddComponent<T>();
                    }
                }
                return instance;
            }
        }

        protected TBase Platform
        {
            get
            {
                if (platform == null)
                {
                    foreach (Type type in typeof(TBase).Assembly.GetTypes())
                    {
                        if (!type.IsAbstract && typeof(TBase).IsAssignableFrom(type))
                        {
                            platform = (TBase)Activator.CreateInstance(type);
                            break;
                        }
                    }
                }
                return platform;
            }
        }
    }
}
