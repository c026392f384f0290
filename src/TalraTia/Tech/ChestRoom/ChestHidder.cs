/*
 * Sets a chest's revealed text, sprite and tint, and plays its "Open" trigger. OnOpened waits 0.01
 * s and then invokes ChestRoom's static item-animator delegate.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace TalraTia.Tech.ChestRoom
{
    public class ChestHidder : MonoBehaviour
    {

        public Animator animator;
        public Text text;
        public Image image;

        private const string open = "Open";
        private const float delayItemAnimator = 0.01f;

        public void Set(string _text, Sprite _sprite, Color _color)
        {
            text.text = _text;
            image.sprite = _sprite;
            image.color = _color;
        }

        public void Open()
        {
            animator.SetTrigger(open);

        }

        public void OnOpened()
        {
            WaitBeforeItemAnimator();
        }

        private async void WaitBeforeItemAnimator()
        {
            await Task.Delay(System.TimeSpan.FromSeconds(delayItemAnimator));
            // ChestRoom.Complete subscribes UseItemAnimator to this delegate, so this call is what
            // collects the shown reward.
            ChestRoom.OnTriggerItemAnimator.Invoke();
        }
    }

}
