/*
 * Receives animation callbacks for the free chest. Completion is forwarded to an Action that a
 * listener assigns, and each haptic method plays a fixed HapticHelper pattern; entry and skin-get
 * share the heavy impact.
 */
namespace TalraTia.Tech.FreeChest
{
    using System;
    using TalroDor.Internal;
    using UnityEngine;

    public class ChestCallback : MonoBehaviour
    {
        public Action completeCallback;

        public void AnimationComplete()
        {
            this.completeCallback?.Invoke();
        }

        public void EntryHaptic()
        {
            HapticHelper.HeavyImpact();
        }
        
        public void OpenHaptic()
        {
            HapticHelper.Failure();
        }
        
        public void IdleHaptic()
        {
            HapticHelper.LightImpact();
        }
        
        public void SkinGetHaptic()
        {
            HapticHelper.HeavyImpact();
        }
    }
}
