/*
 * Base for CanvasGroup-driven UI: Show enables the group through SUtil and then calls StartAnim,
 * and Hide disables it and then calls StopAnim; both animation hooks are empty for subclasses to
 * override.
 */
using UnityEngine;

namespace TalroDor.Internal {
    [RequireComponent (typeof (CanvasGroup))]
    public class UIElement : MonoBehaviour {

        [SerializeField]
        protected CanvasGroup canvasGroup;

        public virtual void Show () {
            FadeIn ();
            StartAnim ();
        }

        public virtual void FadeIn()
        {
            SUtil.EnableCG (canvasGroup);
        }

        public virtual void StartAnim()
        {

        }

        public virtual void Hide () {
            FadeOut();
            StopAnim ();
        }

        public virtual void FadeOut()
        {
            SUtil.DisableCG (canvasGroup);
        }

        public virtual void StopAnim () {
            
        }
    }
}
