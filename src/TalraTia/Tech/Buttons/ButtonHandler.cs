/*
 * Base for UI buttons: it turns EventSystem pointer click, down and up callbacks into C# events.
 * Each event is raised only while the assigned Button is interactable, and a pointer down also
 * plays a medium haptic impact.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace TalraTia.Tech.Buttons
{
    /// <summary>
    /// RequireComponent guarantees a Button on the object, but this code does not fill in the
    /// button field.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public abstract class ButtonHandler : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        public Button button;

        public delegate void ButtonEvent();

        public event ButtonEvent OnClicked;
        public event ButtonEvent OnDown;
        public event ButtonEvent OnUp;

        public virtual void OnPointerClick(PointerEventData _event)
        {
            if (button.interactable)
                OnClicked?.Invoke();
        }

        public virtual void OnPointerDown(PointerEventData _event)
        {
            if (button.interactable)
            {
                OnDown?.Invoke();

                TalroDor.Internal.HapticHelper.MediumImpact();
            }
        }

        public virtual void OnPointerUp(PointerEventData _event)
        {
            if (button.interactable)
                OnUp?.Invoke();
        }
            
    }
}
