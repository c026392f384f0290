/*
 * Base for ScriptableObject singletons. Each closed SOSingleton<T> type has its own static
 * _instance, which stays null until a subclass's INIT override assigns it, and instance just
 * returns that field.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace TalroDor.Internal.Settings
{
    public class SOSSingletonBase : SerializedScriptableObject
    {
        public virtual void INIT()
        {
        }
    }

    public class SOSingleton<T> : SOSSingletonBase where T : SOSSingletonBase
    {
        public static T _instance;

        public static T instance => _instance;
    }
}
