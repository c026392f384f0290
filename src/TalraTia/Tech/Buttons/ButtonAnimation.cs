/*
 * Drives a button's Animator and shine from a ButtonHandler's press and release events. Pressing
 * clears the "Loop" bool, fires "Pressed" and stops the shine. Releasing fires "Released",
 * restores "Loop" to the configured value and restarts the shine. Handlers are attached in Start
 * and detached in OnDestroy.
 */
using UnityEngine;

namespace TalraTia.Tech.Buttons
{
    public class ButtonAnimation : MonoBehaviour
    {
        public ButtonHandler buttonHandler;
        public Animator animator;
        public Shine shine;
        public bool loop;

        public void Start()
        {
            if (buttonHandler != null)
            {
                buttonHandler.OnDown += Pressed;
                buttonHandler.OnUp += Released;
            }

            if (animator != null)
                animator.SetBool("Loop", loop);
        }

        private void Pressed()
        {
            animator.SetBool("Loop", false);
            animator.SetTrigger("Pressed");
            shine.Animated(false);
        }

        private void Released()
        {
            animator.SetTrigger("Released");
            animator.SetBool("Loop", loop);
            shine.Animated(true);
        }

        private void OnDestroy()
        {
            if (buttonHandler != null)
            {
                // Detaching stops the handler from calling Pressed or Released on this component
                // after it is destroyed.
                buttonHandler.OnDown -= Pressed;
                buttonHandler.OnUp -= Released;
            }
        }
    }
}
