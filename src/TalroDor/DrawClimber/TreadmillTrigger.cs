using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// A trigger zone of a treadmill. Treadmill keeps a field of this type for its pool
    /// management but never sets or reads it.
    /// </summary>
    public class TreadmillTrigger : MonoBehaviour
    {
    }
}
