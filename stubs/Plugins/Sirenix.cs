// Stand-in for Odin Inspector and Serializer (Sirenix, an editor and serialization plug-in, not
// available here): the base classes and the attribute the game uses, with no behaviour of their
// own; the engine stand-in's serialization applies.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract class SerializedMonoBehaviour : MonoBehaviour { }

    public abstract class SerializedScriptableObject : ScriptableObject { }
}

namespace Sirenix.Serialization
{
    /// <summary>Marks a field for Odin's serializer.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class OdinSerializeAttribute : Attribute { }
}
