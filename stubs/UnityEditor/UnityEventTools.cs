// Stand-in for the Unity editor's UnityEventTools (the Unity editor is not available here): the
// start program wires a UnityEvent as the Inspector would, with a persistent listener.
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) { unityEvent.m_PersistentCalls.Add(call); }
        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) { unityEvent.m_PersistentCalls.Add(call); }
        public static void AddPersistentListener<T0, T1>(UnityEvent<T0, T1> unityEvent, UnityAction<T0, T1> call) { unityEvent.m_PersistentCalls.Add(call); }
        public static void AddPersistentListener<T0, T1, T2>(UnityEvent<T0, T1, T2> unityEvent, UnityAction<T0, T1, T2> call) { unityEvent.m_PersistentCalls.Add(call); }
    }
}
