/*
 * Shows a loading overlay whose fill bar runs slowly from start, then restarts faster when the
 * active scene changes to one containing an AASauce object. Start subscribes the restart handler
 * to SceneManager.activeSceneChanged and begins a 10 s fill. The restart handler runs a 3 s fill
 * plus a coroutine that speeds it up once its wait conditions clear. When that fill completes, a
 * second handler is subscribed, and the next scene change hides the page and destroys its parent
 * object.
 */
using System.Collections;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.SOEvent;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TalroDor.Internal.UI
{
    public class UILoadingPage : MonoBehaviour
    {
        [SerializeField] private CurrentLevel _currentLevel;
        [SerializeField] private AAGameEvent onLoadingPageFillAmountImageDone, onLoadingPageStartAnim;
        [SerializeField] private GlobalBool useLogo, useLoadingPage;
        public CanvasGroup CanvasGroup;
        public Image background, fillImage;
        public GameObject LOGO;

        private MenuManagerSettings settings => MenuManagerSettings.instance;

        /// <summary>
        /// activeSceneChanged is static, so both handlers are removed on disable and on destroy;
        /// removing one that was never added does nothing.
        /// </summary>
        private void OnDestroy()
        {
            SceneManager.activeSceneChanged -= OnActiveSceneChangedRestartFill;
            SceneManager.activeSceneChanged -= OnActiveSceneChangedHidePage;
        }

        private void OnDisable()
        {
            SceneManager.activeSceneChanged -= OnActiveSceneChangedRestartFill;
            SceneManager.activeSceneChanged -= OnActiveSceneChangedHidePage;
        }

        private Tweener tween;
        private Coroutine coroutine;

        private void OnActiveSceneChangedRestartFill(Scene arg0, Scene arg1)
        {
            // Without an AASauce in the new scene the handler stays subscribed and tries again on
            // the next scene change.
            if (FindObjectOfType<AASauce>() == null)
            {
                return;
            }
            
            SceneManager.activeSceneChanged -= OnActiveSceneChangedRestartFill;
            if (!AASauce.isInit)
            {
                AASauce.instance = FindObjectOfType<AASauce>();
            }

            // Kills the 10 s tween; the new tween starts from the current fill amount, so the bar
            // keeps its progress and covers the rest in 3 s. SetUpdate(true) makes it ignore
            // Time.timeScale.
            tween.Kill();
            tween = fillImage.DOFillAmount(1, 3f).SetEase(Ease.Linear).SetUpdate(true).OnStart(() =>
            {
                onLoadingPageStartAnim.Raise();
            }).OnComplete(() =>
            {
                SceneManager.activeSceneChanged += OnActiveSceneChangedHidePage;
                onLoadingPageFillAmountImageDone.Raise();
            });
            
            StartCoroutine(WaitForRVAvailable());
        }
        
        private void OnActiveSceneChangedHidePage(Scene arg0, Scene arg1)
        {
            SceneManager.activeSceneChanged -= OnActiveSceneChangedRestartFill;
            SceneManager.activeSceneChanged -= OnActiveSceneChangedHidePage;
            gameObject.SetActive(false);
            fillImage.DOKill();
            // Destroying the parent removes the whole overlay hierarchy, not just this component.
            Destroy(this.transform.parent.gameObject);
        }

        private void Setup()
        {
            background.color = settings.loadingPageBackgroundColor;
            LOGO.SetActive(useLogo.value);
        }

        // Start is called before the first frame update
        IEnumerator Start()
        {
            // The coroutine Start does all its setup in its first step and ends with yield break,
            // so it behaves like a plain Start.
            if (Application.isPlaying)
            {
                if (!useLoadingPage.value)
                {
                    SUtil.DestroyIfInPlayMode(gameObject);
                }
                SceneManager.activeSceneChanged += OnActiveSceneChangedRestartFill;
                if (CanvasGroup)
                {
                    CanvasGroup.alpha = 1;
                    CanvasGroup.blocksRaycasts = true;
                    CanvasGroup.interactable = true;
                }
                Setup();
                fillImage.DOKill();
                fillImage.fillAmount = 0f;
                // Slow placeholder fill shown until a qualifying scene change restarts it.
                tween = fillImage.DOFillAmount(1, 10).SetEase(Ease.Linear).SetUpdate(true);
            }

            yield break;
        }

        private IEnumerator WaitForRVAvailable()
        {
            // On level 1 the rewarded-video check is skipped; otherwise availability is polled
            // every 10 frames.
            while ((_currentLevel.currentLevel != 1) && (!CyveBex.IsRewardedVideoAvailable("")))
            {
                for(var n = 0; n < 10; n++) yield return null;
            }
            
            while (!AASauce.isInit)
            {
                for(var n = 0; n < 3; n++) yield return null;
            }
            
            yield return null;
            while (tween is null)
            {
                for(var n = 0; n < 3; n++) yield return null;
            }
            
            // Ramps the fill tween's time scale to 10 over one second, so the rest of the 3 s fill
            // then plays ten times faster.
            tween.DOTimeScale(10f, 1f).SetEase(Ease.Linear).SetUpdate(true);
        }
    }
}
