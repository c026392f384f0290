using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TalroDor.Internal
{
    /// <summary>
    /// Singleton overlay that covers the screen with a CanvasGroup and fades it in, out or flashes
    /// it; the last instance to wake becomes instance.
    /// </summary>
    public class FadeManager : MonoBehaviour
    {
        public static FadeManager instance;

        [SerializeField] GlobalColor colorIn;
        [SerializeField] GlobalColor colorOut;

        [SerializeField] GlobalFloat durationIn;
        [SerializeField] GlobalFloat durationOut;
        [SerializeField] GlobalFloat delayIn;
        [SerializeField] GlobalFloat delayOut;

        [SerializeField] CanvasGroup canvasHidder;
        [SerializeField] Image canvasImageHidder;

        public void Awake()
        {
            // Every new instance overwrites instance, so a second FadeManager loaded later
            // replaces the reference but both objects survive.
            instance = this;
            DontDestroyOnLoad(gameObject);
            canvasHidder.gameObject.SetActive(true);
            // Screen starts covered with the colorIn colour, so a DOFadeOut is expected to reveal
            // the first scene.
            canvasHidder.EnableCG();
            canvasImageHidder.color = colorIn.Get();
            // Both colours are reset to black after the first use, so any colour set on the assets
            // only applies to this first cover.
            colorOut.Set(Color.black);
            colorIn.Set(Color.black);
        }
        /// <summary>
        /// Fonction qui Fadein l’écran avec paramètre. Var du SO DOIT être set.
        /// </summary>
        /// <param name="onCompleted">la fonction a call quand la fonction est fini</param>
        public void DOFadeIn(UnityAction onCompleted)
        {
            // A duration of zero or less skips the tween: the screen is covered at once, then the
            // callback runs.
            if (durationIn.Get() <= 0)
            {
                canvasHidder.DOKill();
                canvasImageHidder.color = colorIn.Get();
                canvasHidder.EnableCG();
                onCompleted?.Invoke();
                canvasHidder.gameObject.SetActive(true);
            }
            else
                ForcedAnimIn(colorIn.Get(),
                                durationIn.Get(),
                                delayIn.Get(), 
                                onCompleted);
        }

        /// <summary>
        /// FadeIn la scene avec parametre.
        /// </summary>
        /// <param name="forcedColor">force la couleur</param>
        /// <param name="forcedDuration">force la durée</param>
        /// <param name="forcedDelay">force le delay</param>
        /// <param name="onCompleted">la fonction a call quand la fonction est fini</param>
        public void ForcedAnimIn(Color forcedColor, float forcedDuration, float forcedDelay, UnityAction onCompleted)
        {
            canvasHidder.gameObject.SetActive(true);
            // Kills any running fade or flash so two tweens never drive the alpha at once.
            canvasHidder.DOKill();

            canvasImageHidder.color = forcedColor;

            // The cover blocks input while fading in and stays blocking after completion, since
            // nothing clears it here.
            canvasHidder.interactable = true;
            canvasHidder.blocksRaycasts = true;
            canvasHidder.alpha = 0;

            canvasHidder.DOFade(1f, forcedDuration)
                .SetDelay(forcedDelay)
                .SetEase(Ease.Linear)
                .SetUpdate(true)
                .OnComplete(() => onCompleted?.Invoke());
        }

        /// <summary>
        /// Fonction qui FadeOut l’écran avec paramètre. Var du SO DOIT être set.
        /// </summary>
        /// <param name="onCompleted">la fonction a call quand la fonction est fini</param>
        public void DOFadeOut(UnityAction onCompleted)
        {
            // Same zero-duration shortcut as DOFadeIn, ending with the cover hidden.
            if (durationOut.Get() <= 0)
            {
                canvasHidder.DOKill();
                canvasHidder.DisableCG();
                onCompleted?.Invoke();
                canvasHidder.gameObject.SetActive(false);
            }
            else
                ForcedAnimOut(colorOut.Get(),
                                 durationOut.Get(),
                                 delayOut.Get(),
                                 onCompleted);
        }
        /// <summary>
        /// FadeOut la scene avec parametre.
        /// </summary>
        /// <param name="forcedColor">force la couleur</param>
        /// <param name="forcedDuration">force la durée</param>
        /// <param name="forcedDelay">force le delay</param>
        /// <param name="onCompleted">la fonction a call quand la fonction est fini</param>
        public void ForcedAnimOut(Color forcedColor, float forcedDuration, float forcedDelay, UnityAction onCompleted)
        {
            canvasHidder.gameObject.SetActive(true);
            canvasHidder.DOKill();

            canvasImageHidder.color = forcedColor;

            canvasHidder.interactable = true;
            canvasHidder.blocksRaycasts = true;
            canvasHidder.alpha = 1;

            canvasHidder.DOFade(0f, forcedDuration)
                .SetDelay(forcedDelay)
                .SetEase(Ease.Linear)
                .SetUpdate(true)
                .OnComplete(() =>
                {
                    // Input is released only after the fade reaches 0, then the callback runs,
                    // then the object is disabled.
                    canvasHidder.DisableCG();
                    onCompleted?.Invoke();
                    canvasHidder.gameObject.SetActive(false);
                });
        }
        /// <summary>
        /// Flash the scene.
        /// </summary>
        public void DOFlash(UnityAction OnCompleted = null)
        {
            DOFlash(Color.white, OnCompleted);
        }
        /// <summary>
        /// Flash starts at half opacity and fades to 0 in 0.3 s, unscaled, without blocking input;
        /// the object is left active afterwards.
        /// </summary>
        public void DOFlash(Color color, UnityAction onCompleted = null)
        {
            canvasHidder.gameObject.SetActive(true);
            canvasHidder.DOKill();

            canvasImageHidder.color = color;

            canvasHidder.interactable = false;
            canvasHidder.blocksRaycasts = false;
            canvasHidder.alpha = 0.5f;

            canvasHidder.DOFade(0f, 0.3f)
                .SetEase(Ease.Linear)
                .SetUpdate(true)
                .OnComplete(() => onCompleted?.Invoke());
        }
    }
}
