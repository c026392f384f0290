// Stand-in for UnityEngine.MissingReferenceException (the Unity engine is not available here):
// what the engine throws when a destroyed object is still used.
using System;

namespace UnityEngine
{
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }

        internal static void ThrowIfDestroyed(Object obj)
        {
            if (obj.isDestroyed)
                throw new MissingReferenceException("The object of type '" + obj.GetType().Name + "' has been destroyed but you are still trying to access it.");
        }
    }
}
