/*
 * Declares closed, serializable UnityEvent subclasses for the argument types the game uses, so
 * fields of these types can be serialized and wired up in the inspector.
 */
using TalroDor.DrawClimber;
using TalroDor.Internal.Spline;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    [System.Serializable]
    public class UnityEventVector3 : UnityEvent<Vector3> { }

    [System.Serializable]
    public class UnityEventString : UnityEvent<string> { }

    [System.Serializable]
    public class UnityEventPlayerBase : UnityEvent<PlayerBase> { }

    [System.Serializable]
    public class UnityEventListVector3 : UnityEvent<List<Vector3>> { }

    [System.Serializable]
    public class UnityEventIntInt : UnityEvent<int, int> { }

    [System.Serializable]
    public class UnityEventIntBool : UnityEvent<int, bool> { }

    [System.Serializable]
    public class UnityEventIntBoolInt : UnityEvent<int, bool, int> { }

    /// <summary>
    /// Written as Spline.Spline to name the Spline type inside the imported Spline namespace.
    /// </summary>
    [System.Serializable]
    public class UnityEventSplineBool : UnityEvent<Spline.Spline, bool> { }

    [System.Serializable]
    public class UnityEventTemporaryEventTypeBool : UnityEvent<TemporaryEventType, bool> { }
}
