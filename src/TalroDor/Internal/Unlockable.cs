/*
 * Component holding one public reference to an Unlockable component.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class Unlockable : MonoBehaviour
    {
        public Unlockable data;

    }
}
