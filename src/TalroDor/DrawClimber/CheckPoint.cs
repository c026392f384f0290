/*
 * Marks a checkpoint as reached for one side. Awake reads, from the PlayerBase under the enclosing
 * Level, whether this course belongs to the player. The first Player-tagged climber of that side
 * to enter the trigger activates the checkpoint once, shows the flag and stores this position as
 * its last checkpoint. For the player, it also plays a sound, shows a translated congrats message
 * and triggers a haptic.
 */
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Localization;
using TalroDor.Internal.Sound;
using TalroDor.Internal.UI;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class CheckPoint : MonoBehaviour
    {
        public Flag flag;
        private bool isActive;
        private bool isPlayer;
        private PlayerBase parentPlayer;

        void Awake()
        {
            Level tmpLevel = gameObject.GetComponentInParent<Level>();
            if(tmpLevel)
            {
                parentPlayer = tmpLevel.GetComponentInChildren<PlayerBase>(true);
                if(parentPlayer)
                {
                    // Without a Level or PlayerBase, isPlayer stays false, and only non-player
                    // climbers can trigger it.
                    isPlayer = parentPlayer.GetIsPlayer();
                }
            }
        }
        void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag("Player"))
                return;
            var climber = other.gameObject.GetComponentInParent<PlayerBase>();
            if (climber == null)
                return;
            if (climber.GetIsPlayer() == isPlayer && !isActive)
            {
                isActive = true;
                flag.gameObject.SetActive(true);
                flag.SHOW();
                climber.UpdateLastCheckPoint(transform.position);
                if(climber.GetIsPlayer())
                {
                    SoundManager.PlayFX("SOUND CHECKPOINT");
                    IMenuManager.DOCongrats(AALocalizationManager.Translate("Checkpoint!"));
                    HapticHelper.MediumImpact();
                }
            }
        }
    }
}
