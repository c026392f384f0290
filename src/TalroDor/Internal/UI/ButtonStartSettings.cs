/*
 * Settings asset for the start button: a size flag and outline, text and main colours, editable
 * from the Create menu. INIT stores this asset in the inherited _instance field.
 */
using TalroDor.Internal.Settings;
using UnityEngine;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Size and colours of the start button.
    /// </summary>
    [CreateAssetMenu(fileName = "ButtonStartSettings", menuName = "AA/ButtonStartSettings")]
    public class ButtonStartSettings : SOSingleton<ButtonStartSettings>
    {
        public override void INIT()
        {
            _instance = this;
        }

        public bool largeButtonStart;
        public Color buttonStartOulineColor = Color.white;
        public Color buttonStartTextColor = Color.white;
        public Color buttonStartMainCOlor = Color.green;
    }
}
