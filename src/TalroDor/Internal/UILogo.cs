/*
 * Hide shrinks the logo to zero and fades its CanvasGroup out together over 0.3 seconds,
 * deactivating the object once the fade ends.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace TalroDor.Internal {
    public class UILogo : MonoBehaviour {

        public CanvasGroup canvasGroup;
        public TextMeshProUGUI text;

        public void Hide () {
            transform.DOScale (0, .3f);
            canvasGroup.DOFade (0, .3f).OnComplete (() => {
                gameObject.SetActive (false);
            });
        }
    }

}
