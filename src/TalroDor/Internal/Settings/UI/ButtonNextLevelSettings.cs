/*
 * Colours for the next-level button: the outline, text and main colours default to white, white
 * and magenta. They are read through instance once INIT has assigned it.
 */
using UnityEngine;

namespace TalroDor.Internal.Settings.UI
{
    [CreateAssetMenu(menuName = "AA/ButtonNextLevelSettings", fileName = "ButtonNextLevelSettings")]
    public class ButtonNextLevelSettings : SOSingleton<ButtonNextLevelSettings>
    {
        public override void INIT()
        {
            _instance = this;
        }

        public Color buttonNextLevelOulineColor = Color.white;
        public Color buttonNextLevelTextColor = Color.white;
        public Color buttonNextLevelMainColor = Color.magenta;
    }
}
