/*
 * Asset holding an unlockable's progression value, unlocked flag and icon sprite.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class UnlockableSO : ScriptableObject
    {
        public float progression;
        public bool isUnlocked;
        public Sprite icon;
    }
}
