/*
 * Acts as a one-shot button: the first collision with a Player-tagged collider sinks it by yShift
 * over 0.5 s. For the human player only, it also spawns a coin that is collected at once, plus a
 * collect effect.
 */
using TalroDor.Internal.UI;
using DG.Tweening;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class CoinButtonScript : MonoBehaviour
    {
        private bool _activated;

        public float yShift = -1;

        void OnCollisionEnter(Collision collision)
        {
            if (_activated)
                return;
            if (collision.collider.CompareTag("Player"))
            {
                // Set before the player check, so a non-player climber also uses up the button.
                _activated = true;
                transform.DOLocalMoveY(yShift, 0.5f).SetRelative();


                Player player = collision.collider.gameObject.GetComponentInParent<Player>();

                if (player != null && player.GetIsPlayer())
                {
                    RewardManager.SpawnCoin(transform.position, Quaternion.identity,transform).OnCollect(0,null);

                    AAPoolManager.instance.SpawnCoinCollectedFX (transform, transform.position, 3);
                }
            }
        }
    }
}
