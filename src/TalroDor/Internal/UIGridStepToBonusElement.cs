/*
 * On Start, loads a round sprite from Resources and applies it to this object's Image, the
 * outline, inner and current-position images, and the first child's Image; the bonus icon, the
 * text and the validated-level image are left untouched.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal {
    public class UIGridStepToBonusElement : AAMonoBehaviour {
        public Sprite sp;
        public Image imageIconBonus;
        public Text textBonus;
        public Image outline;
        public Image inner;
        public Image iconCurrentPosition;
        public Image iconValidatedLevel;

        void Start () {
            sp = Resources.Load<Sprite> ("sprites/64pxRound");
            GetComponent<Image> ().sprite = sp;
            outline.sprite = sp;
            inner.sprite = sp;
            iconCurrentPosition.sprite = sp;
            transform.GetChild (0).GetComponent<Image> ().sprite = sp;
        }
    }
}
