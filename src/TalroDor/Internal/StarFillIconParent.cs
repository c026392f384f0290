/*
 * Drives one star marker against a threshold value: Init resets the star's tweens, scale, position
 * and color, then Check compares a progression with value to show, hide or animate it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal {
    public class StarFillIconParent : MonoBehaviour {
        public Image bar;
        public Image star;
        public float value;
        public bool weLoseStars;
        Vector3 starPosition;
        bool alreadyAnim;

        bool isInit;
        Color color;

        public void Init (float value, bool weLoseStars) {
            this.value = value;
            this.weLoseStars = weLoseStars;

            alreadyAnim = false;

            star.transform.DOKill ();
            star.DOKill ();
            star.transform.localScale = Vector3.one;

            // The first Init captures the star's starting position and color; later Inits restore
            // them, undoing an earlier drop-and-fade.
            if (!isInit) {
                starPosition = star.transform.localPosition;
                color = star.color;
            } else {
                star.transform.localPosition = starPosition;
                star.color = color;
            }

            isInit = true;

            Check (0);
        }

        public void Check (float progression) {
            // Once the losing animation has started, checks are ignored until the next Init.
            if (alreadyAnim) return;
            if (weLoseStars) {
                // Losing mode: with value 0.5, progression 0.4 keeps the star, and 0.6 drops it
                // 0.3 units down and fades it out over half a second, only once.
                if (progression <= value) {
                    star.gameObject.SetActive (true);
                } else {
                    alreadyAnim = true;
                    star.transform.DOMoveY (-.3f, .5f).SetRelative ();
                    star.DOFade (0, .5f).OnComplete (() => {
                        star.gameObject.SetActive (false);
                    });
                }
            } else {
                star.gameObject.SetActive (value >= progression);
                if (value >= progression) {
                    star.gameObject.SetActive (true);
                    // Fades in from transparent each time the check passes, so repeated checks
                    // replay the fade; a fade still running is completed first, so the new one
                    // ends at the star's own alpha.
                    star.DOKill (true);
                    star.DOFade (0, .5f).From ();
                } else {
                    star.gameObject.SetActive (false);
                }
            }
        }

        /// <summary>
        /// Uses activeInHierarchy, so this is also false when a parent is inactive.
        /// </summary>
        public bool IsEnabled () {
            return star.gameObject.activeInHierarchy;
        }
    }
}
