/*
 * Keeps named groups of buttons and shows at most one group at a time. Show hides the current
 * group and activates the named one, and Hide deactivates the current group. A State is a
 * serializable name plus the handlers whose GameObjects are toggled together.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace TalraTia.Tech.Buttons
{
    public class ButtonHub : MonoBehaviour
    {
        public List<State> states;

        private State curState;

        public void ShowRandom()
        {
            Show(states.GetRandomValue().name);
        }

        public void Show(string stateName)
        {
            if (states != null && states.Count > 0)
            {
                // Find returns the first state with this name, so a later state with the same name
                // can never be shown. An unknown name leaves the current group visible.
                State newState = states.Find(x => x.name == stateName);
                if (newState != null)
                {
                    curState?.Hide();

                    curState = newState;

                    curState?.Show();
                }
            }
        }

        public void Hide()
        {
            if (states != null && states.Count > 0)
            {
                curState?.Hide();
                curState = null;
            }
        }

        public List<ButtonHandler> GetCurrentStateButtons()
        {
            if (curState == null)
            {
                return new List<ButtonHandler>();
            }
            // Returns the state's own list rather than a copy, so changes a caller makes to it
            // affect the state.
            return curState.buttonHandlers;
        }
    }

    [Serializable]
    public class State
    {
        public string name;
        public List<ButtonHandler> buttonHandlers;

        public void Show()
        {
            foreach (ButtonHandler button in buttonHandlers)
            {
                if (button != null)
                    button.gameObject.SetActive(true);
            }
        }

        public void Hide()
        {
            foreach (ButtonHandler button in buttonHandlers)
            {
                if (button != null)
                    button.gameObject.SetActive(false);
            }
        }
    }
}
