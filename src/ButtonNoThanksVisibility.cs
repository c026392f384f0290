/*
 * Holds a reference to a TextMeshPro UI text set in the inspector.
 */
using TalroDor.Internal;
using TMPro;
using UnityEngine;

public class ButtonNoThanksVisibility : MonoBehaviour
{
    public TextMeshProUGUI TextMeshPro;
}
