/*
 * Exposes a TextMeshPro text field for a game name display.
 */
using TalroDor.Internal.Settings;
using TMPro;
using UnityEngine;

namespace TalroDor.Internal
{
    public class GameNameCrossPromo : MonoBehaviour
    {
        public TextMeshProUGUI text;
    }
}
