using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// The upgrade panel of the incremental UI: its upgrade buttons and its hand tutorial.
    /// </summary>
    public class IncrementalPanelView : MonoBehaviour
    {
        [SerializeField] List<UpgradeButton> buttons;
        [SerializeField] GameObject tutorial;

        public void Refresh()
        {
            foreach (var button in buttons)
            {
                button.UpdateButtonDatas();
            }
        }

        /// <summary>
        /// The tutorial shows while it may and a button can be bought.
        /// </summary>
        public void CheckTutorial(bool canShow)
        {
            if (tutorial)
            {
                tutorial.SetActive(canShow && buttons.Exists(b => b.buttonActivated));
            }
        }
    }
}
