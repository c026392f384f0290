/*
 * Runs one level's lifecycle: boot checks, the start button, progression events, success, game
 * over with a continue popup, and the scene load that follows. State is shared through
 * ScriptableObject globals such as gameHasStartedGB, score, progression and the lose counter.
 * Changes are announced through game events, so most public methods only raise an event. DOAwake
 * hands the manager to the event handler and resets state; Start then reports analytics and shows
 * the button or runs waitForButtonStart. GameEndedLogic begins loading the next or current scene
 * with activation held back, and FadeInGameEndCallBack releases it after the fade.
 */
namespace TalroDor.Internal
{
    using TalroDor.Internal;
    using TalroDor.Internal.Settings;
    using TalroDor.Internal.Settings.UI;
    using MoreMountains.NiceVibrations;
    using System.Collections;
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;

    using DG.Tweening;
    using UnityEngine.Events;
    using TalroDor.Internal.SOEvent;
    using TalroDor.Internal.UI;
    using TalroDor.DrawClimber;
    using GameAnalyticsSDK;

    public class IGameManager : AAMonoBehaviour
    {

        [SerializeField]
        private GlobalBool isShowingHandUpgradeTuto;

        [SerializeField]
        AAGameEventBool DOShowUIBonusBandeauEvent;

        [SerializeField]
        GlobalInt LEVEL_PLAYED_SINCE_WAKE_UP;
        #region Old IgameManager


        [SerializeField] GameManagerEventHandler _gameManagerEventHandler;
        [SerializeField] public CurrentLevel _currentLevel;

        [SerializeField] private protected GlobalPlayerPrefsInt countTotalLoseCurrentLevel;

        [SerializeField]
        GlobalGameObject buttonStartGO;

        [SerializeField]
        private protected GlobalFloat progression;

        [SerializeField]
        private protected GlobalInt score;

        [SerializeField]
        private protected GlobalBool useWorldMap;

        [SerializeField]
        private bool HideProperties = true;

        [SerializeField]
        private GlobalBool gameHasStartedGB;

        /// <summary>
        /// The setter acts only on a change and raises the event before storing the new value, so
        /// listeners that read gameHasStartedGB during Raise still see the old value.
        /// </summary>
        public bool gameHasStarted
        {
            get { return gameHasStartedGB.value; }
            set
            {
                if (value != gameHasStartedGB.value)
                {
                    gameHasStartedEvent.Raise(value);
                    gameHasStartedGB.value = value;
                }

            }
        }

        public virtual void _DOUIBonusLevelAnim(bool _showBonusBandeau)
        {
            DOShowUIBonusBandeauEvent.Raise(_showBonusBandeau);
        }

        /// <summary>
        /// A null argument keeps the current global.
        /// </summary>
        public void SetGameHasStartedGB(GlobalBool gb)
        {
            if (gb != null)
            {
                this.gameHasStartedGB = gb;
            }
        }

        [SerializeField] public MenuManagerSettings menuManagerSettings;

        [SerializeField] public IColorManager colorManager;

        [SerializeField] internal AAGameEvent soUpdateEvent;
        [SerializeField] internal AAGameEvent soFixedUpdateEvent;
        [SerializeField] internal AAGameEvent onGameManagerStarted;
        [SerializeField] internal AAGameEvent onMainSceneWillBeReload;
        [SerializeField] internal AAGameEventBool gameHasStartedEvent;
        [SerializeField] internal AAGameEventIntBoolInt levelCompletedEvent;
        [SerializeField] internal AAGameEventString gameOverWhyEvent;

        [SerializeField] internal AAGameEvent incrementProgression;
        [SerializeField] internal AAGameEventFloat incrementProgressionFloat;
        [SerializeField] internal AAGameEventBool incrementProgressionBool;

        [SerializeField] internal AAGameEventFloat forceProgression;
        [SerializeField] internal AAGameEventInt forceProgressionInt;

        [SerializeField] internal AAGameEventFloat decrementProgression;
        [SerializeField] internal AAGameEventInt decrementProgressionInt;

        [SerializeField] internal AAGameEventIntInt initMenuManager;
        [SerializeField] internal AAGameEvent addFeverAmount;

        [SerializeField] internal AAGameEventInt addPoint;
        [SerializeField] internal AAGameEvent onFeverDone;

        /// <summary>
        /// On success, bonus levels leave the lose counter unchanged.
        /// </summary>
        [SerializeField] internal bool isBonusLevel;

        [SerializeField] internal bool isFirstLevel;

        public int currentLevel;



        /// <summary>
        /// True while the continue popup is open; it blocks a second game over and pauses the
        /// update events.
        /// </summary>
        protected bool showingPopupContinue;


        #endregion;

        public GameObject[] toDisableAtStart;
        internal Coroutine coroutineStartButton;

        private protected AsyncOperation _async;

        /// <summary>
        /// Writing gameHasStartedGB directly first makes the property assignment below a no-op, so
        /// no gameHasStarted event is raised during awake. It always returns true.
        /// </summary>
        public bool DOAwake()
        {
            _gameManagerEventHandler.DOAwake(this);
            Time.timeScale = 1;
            DOTween.timeScale = 1f;
            gameHasStartedGB.value = false;


            // Local copy of the saved level; OnSuccess and SkipLevel write the incremented value
            // back to _currentLevel.
            currentLevel = _currentLevel.currentLevel;
            gameHasStarted = false;
            foreach (var v in toDisableAtStart)
            {
                if (v != null)
                    v.SetActive(false);
            }
            return true;
        }

        public virtual void Start()
        {
            Time.timeScale = 1;
            DOTween.timeScale = 1f;
            // Without SDK initialisation the manager jumps to the first scene and skips the rest
            // of Start.
            if (!AASauce.isInit)
            {
                AASceneManager.LoadFirstScene();
                return;
            }

            // Counts Start calls on the global, and the cross promo appears from the third call on
            // (values 1 and 2 skip it).
            LEVEL_PLAYED_SINCE_WAKE_UP.value++;
            if (LEVEL_PLAYED_SINCE_WAKE_UP.value > 2)
            {
                AASauce.ShowCrossPromo();
            }



            if (GameAnalytics._hasInitializeBeenCalled)
                AASauce.OnGameStarted(currentLevel);
            else
            {
                // If GameAnalytics has not been initialised yet, the start report is sent once
                // after 3 s of unscaled time.
                DOVirtual.DelayedCall(3f, () =>
                {
                    AASauce.OnGameStarted(currentLevel);

                }).
                SetUpdate(true);

            }


            FadeManager.instance.DOFadeOut(null);
            SetColors();

            // Level 1 and below show the button at once; later levels go through the waiting
            // coroutine.
            if (currentLevel <= 1)
            {
                buttonStartGO.value.SetActive(true);
            }
            else
            {
                coroutineStartButton = StartCoroutine(waitForButtonStart());
            }
        }
        /// <summary>
        /// Stops the wait, clears its handle and shows the button immediately.
        /// </summary>
        public void ForceShowButtonStart()
        {
            if (coroutineStartButton != null)
            {
                StopCoroutine(coroutineStartButton);
                coroutineStartButton = null;
            }
            if (buttonStartGO && buttonStartGO.value)
                buttonStartGO.value.SetActive(true);
        }

        /// <summary>
        /// Hides the button while an upgrade plays; the handle is not cleared, so
        /// AnimUpgradeCompleted's null check still passes and can restart the wait.
        /// </summary>
        public void OnUpgradeCompetenceLevel(string s)
        {

            if (coroutineStartButton != null)
            {
                if (buttonStartGO && buttonStartGO.value)
                    buttonStartGO.value.SetActive(false);
                StopCoroutine(coroutineStartButton);
            }
        }
        /// <summary>
        /// Does nothing unless a wait coroutine was started; otherwise it shows the button and
        /// restarts the wait with its timer at zero.
        /// </summary>
        public void AnimUpgradeCompleted()
        {
            if (coroutineStartButton != null)
            {
                if (buttonStartGO && buttonStartGO.value)
                    buttonStartGO.value.SetActive(true);
                StopCoroutine(coroutineStartButton);
                coroutineStartButton = StartCoroutine(waitForButtonStart());
            }

        }
        public virtual void GameManagerStarted()
        {
            // The menu shows the level played, after each reload as at boot.
            initMenuManager.Raise(currentLevel, 0);
            onGameManagerStarted.Raise();
        }

        /// <summary>
        /// At level 3 and above the hand tutorial flag is cleared and the button is forced active
        /// every 22 frames until the game starts. At level 2 it waits 3.55 s of unscaled time. If
        /// the tutorial is showing, the button appears at once and the flag is cleared after the
        /// wait; otherwise the button is forced active every frame after the wait. Either path ends
        /// once gameHasStarted turns true.
        /// </summary>
        IEnumerator waitForButtonStart()
        {
            float _wait = 0;
            float totalWait = 3.55f;
            if (ABTestHandler.instance.BETTER_ONBOARDING)
                totalWait = 3.55f;
            if (currentLevel <= 1)
            {
                totalWait = 0.1f;

                if (ABTestHandler.instance.BETTER_ONBOARDING)
                    totalWait = 0.1f;
            }
            else if (currentLevel >= 3)
            {
                isShowingHandUpgradeTuto.value = false;
                while (!gameHasStarted)
                {
                    buttonStartGO.value.SetActive(true);
                    yield return null;
                    yield return null;
                    yield return null;
                    yield return null;
                    yield return null;
                    yield return null;
                    yield return null;
                    yield return null;
                    yield return null;
                    yield return null;
                    yield return null;
                    yield return null;
                    yield return null;
                    yield return null;
                    yield return null;
                    yield return null;
                    yield return null;
                    yield return null;
                    yield return null;
                    yield return null;
                    yield return null;
                    yield return null;
                }
            }
            else if (isShowingHandUpgradeTuto.value)
            {
                if (totalWait < 1f)
                    totalWait++;
                if (buttonStartGO && buttonStartGO.value)
                    buttonStartGO.value.SetActive(true);
            }

            while (!gameHasStarted)
            {
                while (_wait < totalWait)
                {
                    // Unscaled time keeps the countdown running when timeScale is 0.
                    _wait += Time.unscaledDeltaTime;
                    yield return null;

                    if (gameHasStarted)
                        break;
                }
                if (!gameHasStarted)
                {
                    // Ends the wait if the button global or its object is gone.
                    if (!buttonStartGO || !buttonStartGO.value)
                        yield break;
                    if (isShowingHandUpgradeTuto.value)
                    {
                        if (totalWait < 1f)
                            totalWait++;
                        isShowingHandUpgradeTuto.value = false;
                    }
                    else
                    {
                        while (!gameHasStarted)
                        {
                            buttonStartGO.value.SetActive(true);
                            yield return null;
                        }
                    }
                }
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                if (gameHasStarted)
                    yield break;
            }
        }

        public virtual void OnClickedButtonStart()
        {
            ONStart();
        }

        [ContextMenu("ForceShowCrossPromo")]
        void ForceShowCrossPromo()
        {
            if (Application.isPlaying)
                AASauce.ShowCrossPromo();
        }

        [ContextMenu("ForceHideCrossPromo")]
        void ForceHideCrossPromo()
        {
            if (Application.isPlaying)
                AASauce.HideCrossPromo();

        }

        [ContextMenu("DO ONStart")]
        public virtual void ONStart()
        {
            // Repeated clicks do nothing; the first sets the started flag, which raises its event,
            // and hides the cross promo.
            if (gameHasStarted)
                return;
            gameHasStarted = true;
            AASauce.HideCrossPromo();
        }

        public virtual void SetColors()
        {
            colorManager.SetColors(currentLevel);
        }

        public virtual void IncrementProgression() { incrementProgression.Raise(); }
        /// <summary>
        /// C# overload rules resolve a bare IncrementProgression() call to the parameterless
        /// version, so this one runs only when a bool is passed.
        /// </summary>
        public virtual void IncrementProgression(bool isPerfect = false) { incrementProgressionBool.Raise(isPerfect); }

        public virtual void IncrementProgression(float pourcentToAdd) { incrementProgressionFloat.Raise(pourcentToAdd); }

        public virtual void ForceProgression(float currentProgression) { forceProgression.Raise(currentProgression); }

        public virtual void ForceProgression(int currentProgressionInt) { forceProgressionInt.Raise(currentProgressionInt); }

        public virtual void DecrementProgression(float amount) { decrementProgression.Raise(amount); }

        public virtual void DecrementProgression(int amount) { decrementProgressionInt.Raise(amount); }

        public virtual void AddFeverAmount()
        {
            addFeverAmount.Raise();
        }

        public virtual void AddPoint(int point)
        {
            addPoint.Raise(point);
        }

        public virtual void OnFeverDone()
        {
            onFeverDone.Raise();
        }

        [ContextMenu("DO ON SUCCESS")]
        void ForceGameSuccess()
        {
            if (Application.isPlaying)
            {
                // Forces the started flag so OnSuccess passes its guard when triggered from the
                // context menu.
                gameHasStarted = true;
                OnSuccess();
            }
        }
        /// <summary>
        /// GameEndedLogic runs first, starting the scene load and clearing the started flag. The
        /// event reports the level before the increment. Example: finishing level 4 raises (4,
        /// true, score), then stores 5 in _currentLevel.
        /// </summary>
        public virtual void OnSuccess()
        {
            if (gameHasStarted)
            {
                GameEndedLogic();
                HapticHelper.Success();
                progression.value = 1;
                levelCompletedEvent.Raise(currentLevel, true, score.value);
                if (!isBonusLevel)
                    countTotalLoseCurrentLevel.value--;
                currentLevel++;
               
                    _currentLevel.currentLevel = currentLevel;
            }
        }

        [ContextMenu("DO ON GAME OVER")]
        void ForceGameOver()
        {
            if (Application.isPlaying)
            {
                gameHasStarted = true;
                OnGameOver();
            }
        }
        /// <summary>
        /// Ignored when the game has not started or the popup is already open. Each accepted call
        /// adds one to the lose counter, flashes the screen and opens the popup with the callback
        /// below.
        /// </summary>
        public virtual void OnGameOver(string reasonOfGameOver = null)
        {
            if (gameHasStarted)
            {
                if (showingPopupContinue)
                    return;

                countTotalLoseCurrentLevel.value++;

                gameOverWhyEvent.Raise(reasonOfGameOver);
                FadeManager.instance.DOFlash();
                AASauce.ShowPopupContinue(OnGameOver_PopupContinueCallback);
                showingPopupContinue = true;
            }
        }

        public virtual void OnGameOver_PopupContinueCallback(bool success)
        {
            if (success)
                OnGameOver_PopupContinue_SUCCESS_Callback();
            else
                OnGameOver_PopupContinue_FAIL_Callback();
        }
        public virtual void OnGameOver_PopupContinue_SUCCESS_Callback()
        {
            // The player continues the same level, and the popup is closed.
            showingPopupContinue = false;
            gameHasStarted = true;
        }

        /// <summary>
        /// showingPopupContinue is left true here, so later OnGameOver calls on this instance
        /// return early. currentLevel is not incremented, so the level that loads is the same one.
        /// </summary>
        public virtual void OnGameOver_PopupContinue_FAIL_Callback()
        {
            gameHasStarted = false;


            GameEndedLogic();
            HapticHelper.Failure();
            levelCompletedEvent.Raise(currentLevel, false, score.value);


        }

        /// <summary>
        /// With the world map on, the next scene is loaded; otherwise the current scene is
        /// reloaded. Activation stays off so the load finishes in the background until
        /// FadeInGameEndCallBack allows it.
        /// </summary>
        public virtual void GameEndedLogic()
        {
            if (useWorldMap.value)
            {
                _async = AASceneManager.LoadNextScene();
            }
            else
            {
                _async = AASceneManager.ReLoadScene();
            }

            Application.backgroundLoadingPriority = ThreadPriority.Low;
            _async.allowSceneActivation = false;
            gameHasStarted = false;
            IMenuManager.AnimOutTextComboCount(0.1f, 0f);

        }

        public virtual void ReloadLevel()
        {
            // Fades the screen in, then continues in FadeInGameEndCallBack.
            FadeManager.instance.DOFadeIn(FadeInGameEndCallBack);
        }


        /// <summary>
        /// Shows an interstitial, raises the reload event and saves PlayerPrefs. One frame later
        /// (1/60 s unscaled) it stops physics simulation and coroutines and releases the held
        /// scene. If no load was started, as after SkipLevel, it starts one here.
        /// </summary>
        public virtual void FadeInGameEndCallBack()
        {
            AASauce.ShowInterstitial(MyInterstitialCallback);



            onMainSceneWillBeReload.Raise();

            PlayerPrefs.Save();
            DOVirtual.DelayedCall(1f / 60f, () =>
            {
                Physics.autoSimulation = false;
                print("IGameManager FadeInGameEndCallBack DelayedCall callback");

                StopAllCoroutines();
                if (_async != null)
                    _async.allowSceneActivation = true;
                else
                {
                    if (useWorldMap.value)
                    {
                        _async = AASceneManager.LoadNextScene();
                    }
                    else
                    {
                        _async = AASceneManager.ReLoadScene();
                    }
                }
            }).
            SetUpdate(true);
        }

        public virtual void OnUiProgessionCompletedEventCallback()
        {
            OnSuccess();
        }
        /// <summary>
        /// Puts both time scales back to 1 after the interstitial.
        /// </summary>
        public virtual void MyInterstitialCallback()
        {
            Time.timeScale = 1;
            DOTween.timeScale = 1;
        }

        public virtual void OnFeverTriggered()
        {

        }

        /// <summary>
        /// Uses the parameter, not the property; the per-frame event is raised only while started
        /// and with no popup open.
        /// </summary>
        public virtual void ONUpdate(bool gameHasStarted)
        {
            if (gameHasStarted)
            {
                if (!this.showingPopupContinue)
                {
                    soUpdateEvent.Raise();

                }
            }


        }
        public virtual void ONFixedUpdate(bool gameHasStarted)
        {
            if (gameHasStarted)
            {
                if (!this.showingPopupContinue)
                {
                    soFixedUpdateEvent.Raise();

                }
            }

        }


        /// <summary>
        /// Also stops waitForButtonStart if it is still running.
        /// </summary>
        void OnDisable()
        {
            StopAllCoroutines();
        }

        void OnDestroy()
        {

        }

        public virtual void OnApplicationQuit()
        {

        }

        /// <summary>
        /// Stores the next level and reloads. GameEndedLogic is not called, so
        /// FadeInGameEndCallBack starts the scene load itself unless a load was already started
        /// earlier.
        /// </summary>
        public virtual void SkipLevel()
        {
            currentLevel++;
            
                _currentLevel.currentLevel = currentLevel;
            ReloadLevel();
        }
    }
}
