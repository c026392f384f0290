using UnityEngine;

namespace TalraTia.Tech
{
    /// <summary>
    /// One component of type T per game. Instance finds the one in the scene, or makes it on a new
    /// GameObject kept across scenes; it does not rely on an Awake, so subclasses keep their own.
    /// </summary>
    public abstract class SingletonMB<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        /// <summary>
        /// A destroyed instance counts as missing, so a new launch or scene gets a fresh one.
        /// </summary>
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
    }
}
