/*
 * Floating score text taken from a pool. INIT sets the text, places it 1.2 units below the given
 * point with a random sideways offset, resets its scale and starts the tweens. The world variant
 * grows from zero to 0.5, rises 1.1 units, and fades after 1.35 s before going back to the pool.
 * The UI variant rises 1 unit and fades after 0.25 s. OnDisable kills the tweens.
 */
namespace TalroDor.Internal
{
    using UnityEngine;
    using DG.Tweening;
    using UnityEngine.UI;


    public class ITextScoreInGame : PooledPrefabMonobehavior
    {
        public Text text;
        public bool isUI = false;
        public Color colorScore, colorPerfectText;

        public void SetColorScore()
        {
            text.color = colorScore;
        }
        public void SetColorPerfectText()
        {
            text.color = colorPerfectText;
        }

        public ITextScoreInGame INIT(string s, Vector3 position)
        {
            // Format with no arguments still parses braces: "{{" becomes "{", and "{0}" throws
            // FormatException.
            text.text = string.Format(s);
            // Sideways offset is (random − 50) × 0.003, so a roll of 100 shifts it +0.15 and a
            // roll of 0 shifts it −0.15.
            text.transform.position = (position - 1.2f * Vector3.up) + (AARandom.GetRandom100("TextScoreInGameUI") - 50) * 0.003f * Vector3.right;
            text.rectTransform.localScale = Vector3.one;
            DOEnable();
            return this;
        }

        private void DOEnable()
        {
            if (!isUI)
            {
                transform.localScale = Vector3.zero;
                transform.DOScale(.5f, .15f);
                transform.DOMoveY(1.1f, .3f).SetRelative();
                DOTweenModuleUI.DOFade(text, 0, .15f).SetDelay(1.35f).OnComplete(() =>
                {
                    ReturnToPool();
                });
            }
            else
            {

                text.rectTransform.DOMoveY(1f, 0.4f).SetRelative();
                DOTweenModuleUI.DOFade(text, 0, .15f).SetDelay(.25f).OnComplete(() =>
                {
                    ReturnToPool();
                });
            }
        }



        void OnDisable()
        {
            // Killing without completing stops the pending fade, so its OnComplete does not return
            // the object to the pool after disable.
            transform.DOKill();
            text.rectTransform.DOKill();
            text.DOKill();
        }
    }
}
