/*
 * Holds a serialized Image and, each time the component is enabled, schedules a DOTween delayed
 * call for one second later.
 */
using TalroDor.DrawClimber;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.UI
{
    public class ImageBlink : MonoBehaviour
    {
        [SerializeField]
        private Image image;

        private void OnEnable()
        {
            DOVirtual.DelayedCall(1f, () => { });
        }
    }
}
