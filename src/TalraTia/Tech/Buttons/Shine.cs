using UnityEngine;

namespace TalraTia.Tech.Buttons
{
    /// <summary>
    /// The light sweep over a button, played by its Animator while animated.
    /// </summary>
    public class Shine : MonoBehaviour
    {
        public Animator animator;

        public void Animated(bool _animated)
        {
            animator.SetBool("Shine", _animated);
        }
    }
}
