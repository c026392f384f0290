/*
 * An example listener that logs a message each time the assigned standard button is clicked. It
 * subscribes only while enabled, so it logs nothing while disabled.
 */
using UnityEngine;

namespace TalraTia.Tech.Buttons
{
    public class ButtonStandardDemo : MonoBehaviour
    {
        public ButtonStandard buttonStandard;

        private void OnEnable()
        {
            if (buttonStandard != null)
                buttonStandard.OnClicked += OnButtonClick;
        }

        private void OnDisable()
        {
            if (buttonStandard != null)
                buttonStandard.OnClicked -= OnButtonClick;
        }

        private void OnButtonClick()
        {
            Debug.Log("Button Standard has been pressed");
        }
    }
}
