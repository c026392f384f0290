/*
 * Base for UI panels, holding the container that subclasses show and hide.
 */
using UnityEngine;

namespace TalroDor.Internal.UI
{
    public class UIPanelInterface : AAMonoBehaviour
    {
        public UIPanelContainer container;

    }
}
