using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// One ammo icon of the ammo panel.
    /// </summary>
    public class MunitionItem : MonoBehaviour
    {
    }
}
