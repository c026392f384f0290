/*
 * Singleton UI controller that outlives scene loads and handles score, best score, diamonds, combo
 * and congrats text, popups and the progression bar. Awake hands off to DOAwake, which resets time
 * scales and hides the panels. It then loads the best score, subscribes to scene loads, sets the
 * static instance and calls INIT. Every static method forwards to a virtual underscore method on
 * that instance, so each one requires an IMenuManager to have woken first. Points raise the shared
 * score. Success and game over compare it with the stored best, and game over then resets it to
 * zero.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Settings.UI;
using DG.Tweening;
using Gilzoide.Saves;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace TalroDor.Internal.UI
{
    public class IMenuManager : MonoBehaviour
    {
        #region SETTINGS

        public MenuManagerSettings settings;

        #endregion

        #region UNITY EVENTS

        [System.Serializable]
        public class OnScoreUpdated : UnityEvent<int>
        {
        }

        [System.Serializable]
        public class OnBestScoreUpdated : UnityEvent<int>
        {
        }

        #endregion

        #region ABTest

        /// <summary>
        /// When true, both DOCongrats and _DOCongrats return without showing the congrats text.
        /// </summary>
        [SerializeField]
        private GlobalBool isOldDevice;

        #endregion

        /// <summary>
        /// Hides the confetti that OnLevelCompleted shows after a successful level.
        /// </summary>
        public void OnGameManagerStarted()
        {
            uiConfettis.Hide();
        }

        /// <summary>
        /// A successful level goes to OnSuccess and shows confetti. A failed one goes to
        /// OnGameOver, which also resets the score.
        /// </summary>
        public void OnLevelCompleted(int currentLevel, bool levelCompleted, int score)
        {
            if (levelCompleted)
            {
                OnSuccess(currentLevel);
                uiConfettis.Show();
            }
            else
            {
                OnGameOver(currentLevel);
            }
        }

        [SerializeField] private List<CanvasGroup> canvasGroupsToHideAtAwake;

        /// <summary>
        /// Only DO_ON_START invokes this, and only in play mode.
        /// </summary>
        public UnityEvent doOnStart;
        public OnScoreUpdated onScoreUpdated;
        public OnBestScoreUpdated onBestScoreUpdated;
        public IncrementProgressionVoidEvent incrementProgressionVoidEvent;
        public IncrementProgressionBoolEvent incrementProgressionBoolEvent;
        public IncrementProgressionFloatEvent incrementProgressionFloatEvent;
        public ForceProgressionEvent forceProgressionEvent;
        public ForceProgressionIntEvent forceProgressionIntEvent;

        [SerializeField]
        private ContinueScreen _continueScreen;

        /// <summary>
        /// Reads through the static instance, so it fails until some IMenuManager has woken.
        /// </summary>
        public static ContinueScreen continueScreen
        {
            get { return instance._continueScreen; }
        }

        /// <summary>
        /// Shared GlobalInt assets. Only the best score is written to PlayerPrefs, under
        /// BEST_SCORE; the current score starts at 0 on each DOAwake.
        /// </summary>
        [SerializeField] private GlobalInt score;
        [SerializeField] private GlobalInt bestScore;
        private const string BEST_SCORE = "BEST_SCORE";
        /// <summary>
        /// Screen position where OnAddPoint spawns its "+N" popups.
        /// </summary>
        [SerializeField] private GlobalVector3 textScorePosition;
        /// <summary>
        /// DOAwake fills this with UI_CAM's GameObject.
        /// </summary>
        [SerializeField] private GlobalGameObject uiCam;
        [SerializeField] private GlobalBool useLevelSelectionUI;


        /// <summary>
        /// These munition helpers forward to panelMunition through the singleton.
        /// </summary>
        public static void InitMunitionPanel(int count) => instance.panelMunition.Init(count);
        public static void UseOneMunition() => instance.panelMunition.DOUseOneMunition();
        public static bool CanUseMunition() => instance.panelMunition.canUseMunition;

        [SerializeField]
        public Camera UI_CAM;

        [SerializeField]
        private UIConfettis uiConfettis;

        [SerializeField]
        private GameObject
            uiPanelInGame;

        [SerializeField]
        private UIPanelSuccess uiPanelSuccess;

        [SerializeField]
        private UIPanelGameOver uiPanelGameOver;

        [SerializeField]
        private PanelMunition panelMunition;

        [SerializeField]
        private Canvas canvas;

        public static Canvas CANVAS
        {
            get { return instance.canvas; }
        }

        private Camera cam;

        public static void ShowPopupContinue(UnityAction<bool> onRewardedVideoSuccess)
            => instance.uiPanelGameOver.ShowPopupContinue(onRewardedVideoSuccess);

        /// <summary>
        /// DOAwake sets this from settings. It also recomputes canSpawnTextScoreInGameUIPrefab,
        /// overwriting the serialized value, and that flag guards every pool call.
        /// </summary>
        private ITextScoreInGame textScoreInGameUIPrefab;
        [SerializeField]
        private bool canSpawnTextScoreInGameUIPrefab;

        /// <summary>
        /// Takes an instance from the prefab's pool and initializes it with text and position. The
        /// prefab may be null, so callers check canSpawnTextScoreInGameUIPrefab first, as
        /// OnAddPoint does.
        /// </summary>
        public virtual ITextScoreInGame _SpawnTextInGameUI(string text, Vector3 screenPosition)
        {
            return textScoreInGameUIPrefab.GetPooledInstance<ITextScoreInGame>().INIT(text, screenPosition);
        }

        public static ITextScoreInGame SpawnTextInGameUI(string text, Vector3 screenPosition)
        {
            return instance._SpawnTextInGameUI(text, screenPosition);
        }

        /// <summary>
        /// The pool is parented to this transform, which survives scene loads.
        /// </summary>
        private void InitUIPool()
        {
            if (canSpawnTextScoreInGameUIPrefab == true)
            {
                textScoreInGameUIPrefab.InitPool(transform);
            }
        }

        /// <summary>
        /// Called on every scene load, so popups from the previous scene do not linger.
        /// </summary>
        private void DespawnUIPool()
        {
            if (canSpawnTextScoreInGameUIPrefab == true)
            {
                textScoreInGameUIPrefab.DespawnAll();
            }
        }

        /// <summary>
        /// Alpha goes to 0 in DOAwake and back to 1 in Start and on each scene load, so the UI
        /// stays invisible while it is set up.
        /// </summary>
        [SerializeField]
        private CanvasGroup menuManagerCanvasGroup;

        [SerializeField]
        private CanvasGroup gameModeSelectionCanvasGroup;

        public static void Add1Diamond() => instance._Add1Diamond();

        [SerializeField]
        private TextMeshProUGUI textDiamond;

        /// <summary>
        /// INIT overwrites the serialized value with the PlayerPrefs DIAMOND_COUNT value, which
        /// defaults to 0.
        /// </summary>
        [SerializeField]
        private int diamondCount;

        #region combo show UI

        [SerializeField]
        private UnityEngine.UI.Text textComboCount;

        #endregion

        public RectTransform rectTransform;

        /// <summary>
        /// Adds one diamond and saves the new total at once, then pulses the label. Scale resets to
        /// 1, grows to 1.1 over 0.15 s, and two yoyo loops bring it back to 1 at 0.3 s.
        /// </summary>
        public virtual void _Add1Diamond()
        {
            instance.diamondCount += 1;
            PlayerPrefs.SetInt("DIAMOND_COUNT", instance.diamondCount);
            instance.textDiamond.SetText(instance.diamondCount.ToString());

            instance.textDiamond.DOKill();
            instance.textDiamond.transform.localScale = Vector3.one;
            instance.textDiamond.transform.DOScale(1.1f, 0.15f).SetLoops(2, LoopType.Yoyo);
        }

        /// <summary>
        /// Set near the end of DOAwake. Awake reads it to destroy later copies.
        /// </summary>
        private static IMenuManager instance;

        #region Progression

        public TextMeshProUGUI textNewBestScore;

        #endregion

        /// <summary>
        /// DOAwake runs its body only while this is false.
        /// </summary>
        private bool isAwake;

        /// <summary>
        /// The first IMenuManager to wake becomes the instance. Any other copy, such as one
        /// brought in by a later scene, destroys itself so only one set of panels and listeners
        /// exists.
        /// </summary>
        private void Awake()
        {
            // Unity's overloaded bool test treats a destroyed instance as absent, so a replacement
            // can take over.
            if (instance && instance != this)
            {
                Destroy(gameObject);
                return;
            }

            DOAwake();
        }

        [SerializeField]
        private GlobalBool useSceneCamInsteadOfUICam;

        /// <summary>
        /// The order matters: the panels are activated and enabled first and their containers
        /// hidden afterwards, so they are ready to animate but not visible.
        /// </summary>
        public void DOAwake()
        {
            if (isAwake == false)
            {
                // Restores normal speed for both Unity time and DOTween, in case a previous state
                // left either paused or slowed.
                Time.timeScale = 1f;
                DOTween.timeScale = 1;

                menuManagerCanvasGroup.alpha = 0;

                rectTransform = transform.rectTransform();

                uiCam.value = UI_CAM.gameObject;

                // The best score defaults to 0 on first run, and the current score starts at 0.
                bestScore.value = PlayerPrefs.GetInt(BEST_SCORE, 0);
                score.value = 0;

                textScoreInGameUIPrefab = settings.textScoreInGameUiPrefab;
                // Unity's object bool check, so a missing prefab turns popups off instead of
                // failing later.
                if (textScoreInGameUIPrefab)
                {
                    canSpawnTextScoreInGameUIPrefab = true;
                }
                else
                {
                    canSpawnTextScoreInGameUIPrefab = false;
                }


                textComboCount.gameObject.SetActive(false);

                uiPanelInGame.SetActive(true);
                uiPanelSuccess.gameObject.SetActive(true);
                uiPanelGameOver.gameObject.SetActive(true);

                uiPanelSuccess.enabled = true;
                uiPanelGameOver.enabled = true;

                uiPanelSuccess.container.Hide();
                uiPanelGameOver.container.Hide();

                // Paired with the removals in OnDisable and OnDestroy, so a destroyed manager is
                // not called on later loads.
                SceneManager.sceneLoaded += OnSceneLoaded;

                // The object persists across scenes. Any copy placed in a later scene finds
                // instance set and destroys itself in Awake.
                DontDestroyOnLoad(gameObject);

                instance = this;

                InitUIPool();

                INIT();
            }
        }

        /// <summary>
        /// Shows the UI, picks up the new scene's main camera and clears the popups left from the
        /// old scene.
        /// </summary>
        private void OnSceneLoaded(Scene arg0, LoadSceneMode mode)
        {
            menuManagerCanvasGroup.alpha = 1;
            cam = Camera.main;
            DespawnUIPool();
        }

        #region MENU SELECTION

        #region GAME

        /// <summary>
        /// A false value is ignored, so only an actual start invokes doOnStart.
        /// </summary>
        public virtual void OnGameStarted(bool started)
        {
            if (started == true)
            {
                DO_ON_START();
            }
        }

        #endregion

        #region LEVEL

        /// <summary>
        /// Same routing as the three-argument overload, but without confetti.
        /// </summary>
        public virtual void OnLevelCompleted(int level, bool success)
        {
            if (success)
            {
                OnSuccess(level);
            }
            else
            {
                OnGameOver(level);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Resets the per-scene visuals and reloads diamonds from PlayerPrefs. Runs from DOAwake
        /// and again on every scene load once Start has subscribed SceneManagerOnSceneLoaded.
        /// </summary>
        public virtual void INIT()
        {
            if (textNewBestScore)
            {
                textNewBestScore.gameObject.SetActive(false);
            }

            #region Diamond

            diamondCount = PlayerPrefs.GetInt("DIAMOND_COUNT", 0);
            textDiamond.SetText(diamondCount.ToString());

            #endregion

            #region COMBO

            // Scale zero keeps the combo text invisible until _AnimTextComboCount sets it to 1.25.
            textComboCount.transform.localScale = Vector3.zero;

            #endregion
            
            #region PanelGameOver

            gameModeSelectionCanvasGroup.gameObject.SetActive(false);

            #endregion

            // When true, the canvas renders through the current scene's main camera instead of the
            // dedicated UI camera.
            if (useSceneCamInsteadOfUICam.value)
            {
                canvas.worldCamera = Camera.main;
            }
        }

        /// <summary>
        /// The flag is checked here and again in _DOCongrats, so a direct call to the instance
        /// method also respects it.
        /// </summary>
        public static void DOCongrats(string s)
        {
            if (instance.isOldDevice.value == false)
            {
                instance._DOCongrats(s);
            }
        }

        

        /// <summary>
        /// Killing the text and transform tweens first lets a new message restart cleanly. The
        /// scale runs from 1 to 1.1 over 0.65 s while alpha fades over 0.5 s after a 0.15 s delay.
        /// Both end at 0.65 s, and then the text is deactivated. s is passed to string.Format, so
        /// it must not contain unmatched braces.
        /// </summary>
        public virtual void _DOCongrats(string s)
        {
            if (instance.isOldDevice.value == false)
            {
                textComboCount.gameObject.SetActive(true);
                textComboCount.text = string.Format(s);

                textComboCount.DOKill();
                textComboCount.transform.DOKill();

                textComboCount.transform.localScale = Vector3.one;
                textComboCount.color = new Color(textComboCount.color.r, textComboCount.color.g, textComboCount.color.b, 1f);
                // With true, SetUpdate runs the tween on unscaled time, so it still plays when
                // Time.timeScale is 0.
                textComboCount.transform.DOScale(1.1f, 0.65f).SetUpdate(dotweenIndependantTimeScale);

                textComboCount.DOFade(0, 0.5f).SetDelay(0.15f).SetUpdate(dotweenIndependantTimeScale)
                    .OnComplete(() =>
                    {
                        textComboCount.gameObject.SetActive(false);

                        textComboCount.DOKill();
                        textComboCount.transform.DOKill();
                    });
            }
        }
        
        public static void DOCongratsLONG(string s)
        {
            instance._DOCongratsLONG(s);
        }
        

        /// <summary>
        /// A longer variant: the scale grows to 1.25 over 2 s while the fade starts at 1 s and
        /// lasts 1 s. The text disappears at the 2 s mark.
        /// </summary>
        public virtual void _DOCongratsLONG(string s)
        {
            textComboCount.gameObject.SetActive(true);
            textComboCount.text = string.Format(s);

            textComboCount.DOKill();
            textComboCount.transform.DOKill();

            textComboCount.transform.localScale = Vector3.one;
            textComboCount.color = new Color(textComboCount.color.r, textComboCount.color.g, textComboCount.color.b, 1f);
            textComboCount.transform.DOScale(1.25f, 2).SetUpdate(dotweenIndependantTimeScale);

            textComboCount.DOFade(0, 1).SetDelay(1f).SetUpdate(dotweenIndependantTimeScale)
                .OnComplete(() =>
                {
                    textComboCount.gameObject.SetActive(false);

                    textComboCount.DOKill();
                    textComboCount.transform.DOKill();
                });
        }

        public static void HideCongrats()
        {
            instance._HideCongrats();
        }

        /// <summary>
        /// Killing the running tweens first means an earlier fade's OnComplete never fires. Only
        /// this 0.15 s fade then deactivates the text.
        /// </summary>
        public virtual void _HideCongrats()
        {
            textComboCount.DOKill();
            textComboCount.transform.DOKill();
            textComboCount.DOFade(0, 0.15f).SetUpdate(dotweenIndependantTimeScale).OnComplete(() =>
            {
                textComboCount.gameObject.SetActive(false);

                textComboCount.DOKill();
                textComboCount.transform.DOKill();
            });
        }


        #region animation between platform jump

        public static void AnimTextComboCount(string s, int comboCount)
        {
            instance._AnimTextComboCount(s, comboCount);
        }

        /// <summary>
        /// A count below 1 hides the text at once. Otherwise the count is appended: s = "x",
        /// comboCount = 3 gives "x3". The text then pops from 1.25 back to 1 in 0.15 s.
        /// </summary>
        public virtual void _AnimTextComboCount(string s, int comboCount)
        {
            if (comboCount < 1)
            {
                instance.textComboCount.gameObject.SetActive(false);
                return;
            }

            textComboCount.text = string.Format(s + comboCount);
            textComboCount.gameObject.SetActive(true);
            textComboCount.color = new Color(textComboCount.color.r, textComboCount.color.g, textComboCount.color.b, 1f);

            textComboCount.transform.DOKill();
            textComboCount.transform.localScale = Vector3.one * 1.25f;
            textComboCount.transform.DOScale(1f, 0.15f).SetUpdate(instance.dotweenIndependantTimeScale);
        }

        public static void AnimOutTextComboCount(float duration, float delay)
        {
            instance._AnimOutTextComboCount(duration, delay);
        }

        /// <summary>
        /// Shrinks the combo text to zero scale after the given delay. It stays active, just
        /// invisible.
        /// </summary>
        public virtual void _AnimOutTextComboCount(float duration, float delay)
        {
            textComboCount.transform.DOKill();
            textComboCount.transform.DOScale(0, duration).SetDelay(delay).SetUpdate(dotweenIndependantTimeScale);
        }

        
        /// <summary>
        /// Passed to every SetUpdate call here. When true, all these UI tweens ignore
        /// Time.timeScale.
        /// </summary>
        [SerializeField]
        private bool dotweenIndependantTimeScale = true;

        #endregion

        #region SCORE

        /// <summary>
        /// Reruns INIT after each scene load. Start subscribes it.
        /// </summary>
        private void SceneManagerOnSceneLoaded(Scene arg0, LoadSceneMode arg1)
        {
            INIT();
        }

        /// <summary>
        /// Removing a handler that was never added is a no-op, so both removals are harmless.
        /// </summary>
        private void OnDisable()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
        }


        private void OnDestroy()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
        }


        /// <summary>
        /// The isPlaying guard keeps edit-mode calls from subscribing handlers or touching scene
        /// objects.
        /// </summary>
        public virtual void Start()
        {
            if (Application.isPlaying)
            {
                menuManagerCanvasGroup.alpha = 1;
                SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
                textNewBestScore.gameObject.SetActive(false);
                instance.progression.IsEnabled = false;
            }
        }

        public static int GetLastScore()
        {
            return instance._GetLastScore();
        }

        public virtual int _GetLastScore()
        {
            return score.value;
        }

        public static int GetBestScore()
        {
            return instance._GetBestScore();
        }

        public virtual int _GetBestScore()
        {
            return bestScore.value;
        }

        public static void SaveLastScore(bool isSuccess = false)
        {
            instance._SaveLastScore(isSuccess);
        }

        /// <summary>
        /// Only a strictly higher score replaces the best. With best 40 and score 55, 55 is stored,
        /// saved and sent to onBestScoreUpdated; with score 40, nothing changes.
        /// </summary>
        public virtual void _SaveLastScore(bool isSuccess = false)
        {
            if (GetBestScore() < score.value)
            {
                bestScore.value = instance.score.value;
                PlayerPrefs.SetInt(BEST_SCORE, instance.score.value);
                onBestScoreUpdated.Invoke(instance.score.value);
            }
        }

        public static void ResetLastScore()
        {
            instance._ResetLastScore();
        }

        public virtual void _ResetLastScore()
        {
            score.value = 0;
        }

        #endregion

        #region GAME RESULT

        public static void OnSuccess(int level)
        {
            instance._OnSuccess(level);
        }

        public virtual void _OnSuccess(int level)
        {
            SaveLastScore(isSuccess: true);
        }

        public static void OnGameOver(int level = 1)
        {
            instance._OnGameOver(level);
        }

        /// <summary>
        /// Saving must come before the reset, otherwise the best-score check would compare against
        /// 0. Success does not reset, so the score carries into the next level.
        /// </summary>
        public virtual void _OnGameOver(int level = 1)
        {
            SaveLastScore();
            ResetLastScore();
        }

        #endregion


        #region PROGRESSION

        public static void ShowProgression(float meters, UnityAction callback)
        {
            instance._ShowProgression(meters, callback);
        }


        /// <summary>
        /// The previous cumulative total is kept before the new distance is added as the truncated
        /// meters + 1. For example, 12.7 meters adds (int)13.7 = 13. The bar is then enabled and
        /// filled, and callback is passed to DOFill.
        /// </summary>
        public virtual void _ShowProgression(float meters, UnityAction callback)
        {
            SUtil.cumulatedScore_previous = SUtil.cumulatedScore;
            SUtil.cumulatedScore += (int) (meters + 1);

            progression.IsEnabled = true;
            progression.DOFill(callback);
        }


        public static void DOFadeOutProgression(float duration, float delay)
        {
            instance._DOFadeOutProgression(duration, delay);
        }

        public virtual void _DOFadeOutProgression(float duration, float delay)
        {
            // Fades the whole progression group, on unscaled time when dotweenIndependantTimeScale
            // is true.
            progression.canvasGroupParent.DOFade(0, duration).SetDelay(delay).SetUpdate(dotweenIndependantTimeScale);
        }

        #endregion


        /// <summary>
        /// Spawns the "+N" popup when a prefab exists, then adds the points and reports the new
        /// total. For example, score 10 plus 5 invokes onScoreUpdated with 15.
        /// </summary>
        public virtual void OnAddPoint(int pointToAdd)
        {
            if (canSpawnTextScoreInGameUIPrefab == true)
            {
                SpawnTextInGameUI("+" + pointToAdd, textScorePosition.value);
            }
            score.value += pointToAdd;
            onScoreUpdated.Invoke(score.value);
        }

        /// <summary>
        /// Same effect as OnGameStarted(true).
        /// </summary>
        public static void ForceOnStart() => instance._ForceOnStart();

        public virtual void _ForceOnStart() => DO_ON_START();

        /// <summary>
        /// Can be run from the context menu, but listeners fire only in play mode.
        /// </summary>
        [ContextMenu("DO ON START")]
        public virtual void DO_ON_START()
        {
            if (Application.isPlaying)
            {
                doOnStart.Invoke();
            }
        }

        #region PROGRESSION UI

        /// <summary>
        /// A call with no arguments resolves to this overload rather than the bool one, because C#
        /// prefers the candidate that needs no default arguments.
        /// </summary>
        public virtual void IncrementProgression()
        {
            incrementProgressionVoidEvent.Invoke();
        }

        public virtual void IncrementProgression(bool isPerfect = false)
        {
            incrementProgressionBoolEvent.Invoke(isPerfect);
        }

        public virtual void IncrementProgression(float pourcentToAdd)
        {
            incrementProgressionFloatEvent.Invoke(pourcentToAdd);
        }

        /// <summary>
        /// An int argument picks the int overload below, so each value type reaches its own event.
        /// </summary>
        public virtual void ForceProgression(float currentProgression)
        {
            forceProgressionEvent.Invoke(currentProgression);
        }

        public virtual void ForceProgression(int currentProgressionInt)
        {
            forceProgressionIntEvent.Invoke(currentProgressionInt);
        }

        [System.Serializable]
        public class IncrementProgressionVoidEvent : UnityEvent
        {
        }

        [System.Serializable]
        public class IncrementProgressionBoolEvent : UnityEvent<bool>
        {
        }

        [System.Serializable]
        public class IncrementProgressionFloatEvent : UnityEvent<float>
        {
        }

        [System.Serializable]
        public class ForceProgressionEvent : UnityEvent<float>
        {
        }

        [System.Serializable]
        public class ForceProgressionIntEvent : UnityEvent<int>
        {
        }

        public Progression progression;

        /// <summary>
        /// Forwards the level and step count (default 0) to initProgressionEvent listeners.
        /// </summary>
        public virtual void Init(int currentLevel, int steps = 0)
            => initProgressionEvent.Invoke(currentLevel, steps);

        public InitProgressionEvent initProgressionEvent;

        [System.Serializable]
        public class InitProgressionEvent : UnityEvent<int, int>
        {
        }

        #endregion


        #region CyveBex

        private void OnApplicationQuit()
        {
        }

        #endregion
    }
}
