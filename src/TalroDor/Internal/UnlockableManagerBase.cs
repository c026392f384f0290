/*
 * Component exposing an editable list of Unlockable components, with no logic.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal
{
    public class UnlockableManagerBase : MonoBehaviour
    {

        public List<Unlockable> list;
    }
}
