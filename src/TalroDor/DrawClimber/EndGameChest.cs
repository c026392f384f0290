/*
 * Runs the chest at the end of the race. At Start the chest and gold are shrunk to zero and the
 * animator and collider are off. The first Player-tagged trigger entry with a PlayerBase claims
 * the chest. When that racer reaches the end line having finished first, the chest activates. For
 * the controlled player the camera turns to the chest, and OnPlayerReachedChest is called after 2s
 * even without a collision. Reaching the chest stops the racer and, if it finished first, opens
 * the chest. Half a second later the particles appear, and for the controlled player the win event
 * and sound fire.
 */
using UnityEngine;
using DG.Tweening;
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Sound;

namespace TalroDor.DrawClimber
{
    public class EndGameChest : MonoBehaviour
    {
        private const string OPEN_TRIGGER = "Open";
        private const float OPEN_UI_DELAY = 0.5f;
        /// <summary>
        /// Fallback delay: the chest opens after this time even if the player never physically
        /// touches it.
        /// </summary>
        private const float MAX_WAIT_FOR_SLOW_ONES = 2f;
        private const float CAMERA_FOCUS_SPEED = 3f;

        public Transform Chest;
        public Transform GoldPile;
        public Animator Anim;
        public GameObject Particles;
        public Transform MainCamPos;
        public Collider ChestCollider;
        public AAGameEvent onWinAnimationDone;

        private bool _chestAppeared;
        private bool _chestOpened;
        private PlayerBase _player;

        private void Start()
        {
            Anim.enabled = false;
            Chest.localScale = Vector3.zero;
            GoldPile.localScale = Vector3.zero;
            ChestCollider.enabled = false;
        }

        private void OpenChest()
        {
            // Haptics, the win event and the sound fire only when GetIsPlayer is true.
            if (_player.GetIsPlayer())
            {
                HapticHelper.MediumImpact();
            }

            Anim.SetTrigger(OPEN_TRIGGER);
            _chestOpened = true;
            DOVirtual.DelayedCall(OPEN_UI_DELAY, () =>
            {
                Particles.SetActive(true);
                if (_player.GetIsPlayer())
                {
                    Debug.LogError("11111");
                    onWinAnimationDone.Raise();
                    SoundManager.PlayFX("SOUND CLAP BONUS CHESS END");
                }
            });
        }

        private void OnPlayerReachedChest()
        {
            // _chestOpened makes the collision and the delayed call open the chest only once;
            // whichever comes first wins.
            if (_chestAppeared && !_chestOpened)
            {
                _player.ForceStopPlayer();

                if (_player.finishedFirst)
                {
                    OpenChest();
                }
            }
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (collision.collider.CompareTag("Player"))
            {
                OnPlayerReachedChest();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // Only the first qualifying entrant is stored; later entries are ignored.
            if (_chestAppeared || !other.CompareTag("Player"))
            {
                return;
            }

            PlayerBase playerInParent = other.gameObject.GetComponentInParent<PlayerBase>();
            if (playerInParent != null)
            {
                _player = playerInParent;
                _chestAppeared = true;

                // An end-line call that arrived before _player was set returned early, so it is
                // replayed here.
                if (_player.hasEnteredFinishingLine)
                {
                    OnPlayerReachEndLine(_player.GetIsPlayer());
                }
            }
        }

        public void OnPlayerReachEndLine(bool isPlayer)
        {
            // Calls for a different racer, or made before any racer has claimed the chest, do
            // nothing.
            if (_player == null || _player.GetIsPlayer() != isPlayer)
                return;

            if (_player.finishedFirst)
            {
                Anim.enabled = true;

                ChestCollider.enabled = true;

                if (isPlayer)
                {
                    // Turned off so it does not fight the new look-at aimed at the chest.
                    GameManager.instance.cameraSmoothTransform.enabled = false;

                    GameManager.instance.ConfigureNewSmoothLookAt(Chest, CAMERA_FOCUS_SPEED, MainCamPos.transform.position, 2);
                    DOVirtual.DelayedCall(MAX_WAIT_FOR_SLOW_ONES, OnPlayerReachedChest);
                }

            }
        }

        public void ONUpdate(bool gameIsStarted)
        {
            if (!_chestOpened)
            {
                // Keeps driving the claiming racer until the chest opens.
                _player?.DoUpdate(true);
            }
        }
    }
}
