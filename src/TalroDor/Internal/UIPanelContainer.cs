/*
 * Shows and hides a panel by toggling a serialized object, a Canvas and a CanvasGroup through
 * SUtil, but only in play mode. Hide leaves the object active and only disables the group and the
 * canvas. The serialized gameObject field hides the inherited property, so it can point to another
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal {
    public class UIPanelContainer : AAMonoBehaviour {
        [SerializeField] protected CanvasGroup canvasGroup;
        [SerializeField] protected Canvas canvas;
        [SerializeField] protected GameObject gameObject;

        public virtual void Show () {
            if (Application.isPlaying) {
                gameObject.SetActive (true);
                canvas.enabled = true;
                SUtil.EnableCG (canvasGroup);
            }
        }

        public virtual void Show (float alpha, bool interactable, bool blocksRaycasts) {
            if (Application.isPlaying) {
                gameObject.SetActive (true);
                canvas.enabled = true;
                SUtil.EnableCG (canvasGroup, alpha, interactable, blocksRaycasts);
            }
        }

        public virtual void Hide () {
            if (Application.isPlaying) {
                SUtil.DisableCG (canvasGroup);
                canvas.enabled = false;
            }
        }

        public CanvasGroup GetCanvasGroup () {
            return canvasGroup;
        }
    }

}
