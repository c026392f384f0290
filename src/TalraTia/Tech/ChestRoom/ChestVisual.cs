/*
 * Animates a chest. After an initial delay it fires "Giggle" with a light haptic every
 * timeBetweenLoop seconds, until Open or Clean clears isAlive. Open also plays a success haptic
 * and the "Open" trigger.
 */
using TalroDor.Internal;
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace TalraTia.Tech.ChestRoom
{
    public class ChestVisual : MonoBehaviour
    {
        public Animator animator;
        public float timeBetweenLoop = 2f;

        private bool isAlive = true;

        private const string open = "Open";
        private const string giggle = "Giggle";


        /// <summary>
        /// The loop is started without being awaited, and every call to SetUp starts another loop.
        /// </summary>
        public void SetUp(float _delay)
        {
            IdleLoop(_delay);
        }

        private async void IdleLoop(float _delay)
        {
            await Task.Delay(TimeSpan.FromSeconds(_delay));

            // isAlive is checked only after each wait, so a loop ends up to timeBetweenLoop
            // seconds after Open or Clean. Nothing here sets it back to true, so a SetUp after
            // that plays no giggles.
            while (isAlive)
            {
                await Task.Delay(TimeSpan.FromSeconds(timeBetweenLoop));
                // Unity's overloaded null check makes a destroyed animator skip the trigger; a
                // chest opened or cleaned during the wait skips it too.
                if (isAlive && animator != null)
                {
                    animator.SetTrigger(giggle);
                    HapticHelper.LightImpact();
                }
            }
        }

        public void Open()
        {
            isAlive = false;

            HapticHelper.Success();
            animator.SetTrigger(open);
        }

        public void Clean()
        {
            isAlive = false;
        }
    }

}
