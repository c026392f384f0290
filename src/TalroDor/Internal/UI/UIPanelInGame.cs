/*
 * Drives the in-game HUD: it picks one progression widget (bar, bar with icon, grids or none) from
 * MenuManagerSettings, forwards level and progress calls to it, and manages the logo, the start
 * tutorial and the bonus-level bandeau. Awake runs AwakeSetup, which activates the matching widget
 * and stores it in currentUiProgression, then FirstSetup, which destroys the unused widgets and
 * the logo when it is off. OnGameManagerStarted runs Setup and shows the container once, until a
 * scene load or unload clears alreadyShown. Each forwarding method tests the progression type
 * before using currentUiProgression, which stays null for NOTHING.
 */
using System.Collections;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;
using UnityEngine;
using UnityEngine.UI;
using TalroDor.Internal.SOEvent;
using TMPro;
using DG.Tweening;
using Sirenix.OdinInspector;

using UnityEngine.SceneManagement;
namespace TalroDor.Internal.UI
{
    public class UIPanelInGame : UIPanelInterface
    {
        /// <summary>
        /// Raised by WaitForTouch once the first press is detected, when no start button is used.
        /// </summary>
        [SerializeField] private AAGameEvent onClickedStartButton;

        [SerializeField] private TalroDor.Internal.Settings.CurrentLevel currentLevel;
        /// <summary>
        /// Set by AwakeSetup to the one live widget, or null for NOTHING; Setup, Init, Increment,
        /// ForceProgression and DecrementProgression dereference it after checking only the type.
        /// </summary>
        [SerializeField] private UIProgression currentUiProgression;

        private MenuManagerSettings settings => TalroDor.Internal.Settings
            .SOSingleton<TalroDor.Internal.Settings.UI.MenuManagerSettings>.instance;

        /// <summary>
        /// Re-read from MenuManagerSettings on every access; every branch in this class compares
        /// against it.
        /// </summary>
        [SerializeField] private PROGRESSION_BAR_TYPE PROGRESSION_BAR_TYPE => settings.PROGRESSION_BAR_TYPE;
        
        
        [SerializeField]private GlobalVector3 textScoreAnchoredPosition;
        [SerializeField]private GlobalVector3 textScorePosition;
        [SerializeField]private GlobalInt score;

        [SerializeField] private GlobalBool useLogo;
        [SerializeField] private GlobalBool displayTextLevel;
        [SerializeField] private GlobalBool displayTextScore;
        [SerializeField] private GlobalGameObject buttonStart;
        [SerializeField] private UITutoContainer tutoContainer;
        [SerializeField] private UILogo logo;
        [SerializeField] private UIGridManager uiGridManager;
        [SerializeField] private FillImage fillImage;
        [SerializeField] private FillImageWithIcon FillImageIcon;

        /// <summary>
        /// Read by FirstSetup and set true only by OnGameManagerStarted.
        /// </summary>
        private bool firstSetupDone = false;
        
        [SerializeField] private GlobalBool useButtonToStart;

        /// <summary>
        /// Backing field for alreadyShown; being public it is serialized and shown in the
        /// inspector.
        /// </summary>
        public bool _alreadyShown;
        [SerializeField] private GlobalBool showTutoInEditor;
        public UIBandeauSuccessGameOver uiBandeauStartBonusLevel;
        public StarsPanel starsPanel;

        private bool freshLaunch = true;

        public bool alreadyShown
        {
            get => _alreadyShown;
            set => _alreadyShown = value;
        }

        private void Awake()
        {
            // Setup and the scene hooks run only in play mode.
            if (Application.isPlaying)
            {
                AwakeSetup();
                FirstSetup();

                // Both a scene unload and a scene load reset alreadyShown, so the next
                // OnGameManagerStarted runs Setup and shows the container again.
                SceneManager.sceneUnloaded += scene =>
                {
                    alreadyShown = false;
                };
                SceneManager.sceneLoaded += (scene, loadSceneMode) =>
                {
                    alreadyShown = false;
                };
            }
        }
        private void Start()
        {
            // The panel starts hidden until OnGameManagerStarted or DOUIBonusLevelAnimATSTART
            // shows it.
            container.Hide();
        }

        private void AwakeSetup()
        {
            uiBandeauStartBonusLevel.imagePanel.color = settings.bonusLevelBandeauColor;
            
            // At most one of the three widgets stays active; for example, GRIDS leaves only
            // uiGridManager on, and NOTHING turns all three off.
            fillImage.gameObject.SetActive(PROGRESSION_BAR_TYPE == TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.BAR);
            FillImageIcon.gameObject.SetActive(PROGRESSION_BAR_TYPE == TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.BAR_ICON);
            uiGridManager.gameObject.SetActive(PROGRESSION_BAR_TYPE == TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.GRIDS);

            // The same choice is stored, so later calls forward to the live widget without
            // checking which one it is.
            if (PROGRESSION_BAR_TYPE == TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.NOTHING)
            {
                currentUiProgression = null;
            }
            else if (PROGRESSION_BAR_TYPE == TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.BAR)
            {
                currentUiProgression = fillImage;
            }
            else if (PROGRESSION_BAR_TYPE == TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.BAR_ICON)
            {
                currentUiProgression = FillImageIcon;
            }
            else if (PROGRESSION_BAR_TYPE == TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.GRIDS)
            {
                currentUiProgression = uiGridManager;
            }
        }

        public void OnScoreUpdated()
        {
            if (PROGRESSION_BAR_TYPE != TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.NOTHING)
            {
                // The null check is an extra guard on top of the type test.
                if (currentUiProgression)
                {
                    currentUiProgression.OnScoreUpdated();
                }
            }
        }

        
        public void DOOnStart()
        {
            // Both the widget start and ShowTuto run only when a progression type is set, so with
            // NOTHING this method does nothing.
            if (PROGRESSION_BAR_TYPE != TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.NOTHING)
            {
                if (currentUiProgression)
                {
                    currentUiProgression.DOOnStart();
                }
                ShowTuto();
            }
        }
        
        private void FirstSetup()
        { 
            if (!firstSetupDone)
            {
                // Destroys the widgets that AwakeSetup left inactive, keeping only the one in
                // currentUiProgression; with NOTHING all three go.
                if (PROGRESSION_BAR_TYPE == TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.NOTHING)
                {
                    SUtil.DestroyIfInPlayMode(fillImage.gameObject);
                    SUtil.DestroyIfInPlayMode(FillImageIcon.gameObject);
                    SUtil.DestroyIfInPlayMode(uiGridManager.gameObject);
                }
                else if (PROGRESSION_BAR_TYPE == TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.BAR)
                {
                    SUtil.DestroyIfInPlayMode(FillImageIcon.gameObject);
                    SUtil.DestroyIfInPlayMode(uiGridManager.gameObject);
                }
                else if (PROGRESSION_BAR_TYPE == TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.BAR_ICON)
                {
                    SUtil.DestroyIfInPlayMode(fillImage.gameObject);
                    SUtil.DestroyIfInPlayMode(uiGridManager.gameObject);
                }
                else if (PROGRESSION_BAR_TYPE == TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.GRIDS)
                {
                    SUtil.DestroyIfInPlayMode(fillImage.gameObject);
                    SUtil.DestroyIfInPlayMode(FillImageIcon.gameObject);
                }

                // The logo is destroyed when it is off, which is why Setup and ShowTuto touch it
                // only when useLogo is true.
                if (!useLogo.Get())
                {
                    SUtil.DestroyIfInPlayMode(logo.gameObject);
                }
            }
        }


        public void Setup()
        {
            // Edit-mode calls return at once.
            if (!Application.isPlaying)
                return;
            
            if (useLogo.Get())
            {
                logo.gameObject.SetActive(true);
                logo.canvasGroup.alpha = 1f;
                // Running tweens on the logo transform are killed before the scale is reset to
                // 0.65, so an earlier hide animation cannot overwrite the reset.
                DOTween.Kill(logo.transform);
                logo.transform.localScale = 0.65f*Vector3.one;
            }

            // With a start button the tutorial stays hidden. Without one, the tutorial is shown
            // and WaitForTouch polls for the first press.
            if (useButtonToStart.Get())
            {
                if (tutoContainer)
                {
                    tutoContainer.gameObject.SetActive(false);
                }
            }
            else
            {
                if (tutoContainer)
                {
                    tutoContainer.gameObject.SetActive(true);
                }
                
                ShowTuto();
                StartCoroutine(WaitForTouch());
            }

            // The level label follows displayTextLevel whenever a widget is in use.
            if (PROGRESSION_BAR_TYPE != TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.NOTHING)
            {
                currentUiProgression.textLevel1.gameObject.SetActive(displayTextLevel.Get());
            }
        }

        public void OnGameHasStarted(bool isStarted)
        {
            // A false argument does nothing.
            if (isStarted)
            {
                if (logo)
                {
                    logo.Hide();
                }

                if (currentUiProgression)
                {
                    currentUiProgression.textLevel1.gameObject.SetActive(false);
                }
                
                // Only when the bonus bandeau is up: its tweens are killed, then it fades out over
                // 0.48 s and shrinks vertically over 0.5 s, deactivating itself when the scale
                // tween completes.
                if (uiBandeauStartBonusLevel.gameObject.activeInHierarchy)
                {
                    var panelParent = uiBandeauStartBonusLevel.transform;
                    DOTween.Kill(panelParent.transform);
                    DOTween.Kill(uiBandeauStartBonusLevel.text);
                    uiBandeauStartBonusLevel.GetComponent<CanvasGroup>().DOFade(0, 0.48f).SetEase(Ease.OutBack);
                    panelParent.transform.DOScaleY(0, 0.5f).SetEase(Ease.OutBack)
                        .OnComplete(() => { uiBandeauStartBonusLevel.gameObject.SetActive(false); });
                    if (currentUiProgression)
                    {
                        currentUiProgression.DOSetupForBonusLevel();
                    }
                }

                // Marks the panel as shown, so a later OnGameManagerStarted in the same scene
                // skips Setup.
                alreadyShown = true;
                // With a start button, the widget is not told of the start here.
                if (!useButtonToStart.Get() && currentUiProgression)
                {
                    currentUiProgression.OnGameHasStarted(isStarted);   
                }
            }
        }


        public void OnGameManagerStarted()
        {
            // Runs once per scene, because alreadyShown stays true until a scene load or unload
            // resets it.
            if (!alreadyShown)
            {
                freshLaunch = false;
                
                // Setup runs before firstSetupDone is set, and Awake has already run FirstSetup by
                // then.
                Setup();
                firstSetupDone = true;
                alreadyShown = true;
                if (useButtonToStart.Get())
                {
                    container.Show();
                }
                else
                {
                    container.Show();
                }
            }
        }

        public void ShowTuto()
        {
            // Acts only while this object is inactive in the hierarchy. In the editor the tutorial
            // also needs showTutoInEditor; the logo hide does not.
            if (Application.isPlaying && !this.gameObject.activeInHierarchy)
            {
                if (!Application.isEditor || showTutoInEditor.Get())
                {
                    if (tutoContainer)
                    {
                        tutoContainer.Show();
                    }
                }

                if (useLogo.Get())
                {
                    logo.Hide();
                }
            }
        }
        
        private IEnumerator WaitForTouch()
        {
            // Checks once per frame until the left mouse button is held; if it is already held
            // when the coroutine starts, the loop ends on the first check in that same frame.
            while (!Input.GetMouseButton(0))
            {
                yield return null;
            }
            
            // The event is raised before the tutorial hides, so listeners run first.
            onClickedStartButton.Raise();

            if (tutoContainer)
            {
                tutoContainer.Hide();
            }
        }

        private void On_TouchStart()
        {
            if (displayTextLevel.Get())
            {
                currentUiProgression.textLevel.DOFade(0, 0.3f);
            }
        }
        
        /// <summary>
        /// The widget is reactivated before Init, and steps is passed on unchanged with a default
        /// of 0.
        /// </summary>
        public void Init(int currentLevel, int steps = 0)
        {
            if (PROGRESSION_BAR_TYPE != TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.NOTHING)
            {
                currentUiProgression.gameObject.SetActive(true);
                currentUiProgression.Init(currentLevel, steps);    
            }
        }

        /// <summary>
        /// A call with no arguments binds to this overload rather than the bool one, because C#
        /// prefers the candidate that needs no default arguments.
        /// </summary>
        public void Increment()
        {
            if (PROGRESSION_BAR_TYPE != TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.NOTHING)
            {
                currentUiProgression.Increment();
            }
        }

        /// <summary>
        /// Reached only with an explicit bool argument.
        /// </summary>
        public void Increment(bool isPerfect = false)
        {
            if (PROGRESSION_BAR_TYPE != TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.NOTHING)
            {
                currentUiProgression.Increment(isPerfect);
            }
        }
        
        public void Increment(float pourcentToAdd)
        {
            if (PROGRESSION_BAR_TYPE != TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.NOTHING)
            {
                currentUiProgression.Increment(pourcentToAdd);
            }
        }

        /// <summary>
        /// The float overload is forwarded only for the BAR type; the int overload below for any
        /// type but NOTHING.
        /// </summary>
        public void ForceProgression(float currentProgression)
        {
            if (PROGRESSION_BAR_TYPE == TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.BAR)
            {
                currentUiProgression.ForceProgression(currentProgression);
            }
        }
        
        public void ForceProgression(int currentProgression)
        {
            if (PROGRESSION_BAR_TYPE != TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.NOTHING)
            {
                currentUiProgression.ForceProgression(currentProgression);
            }
        }

        public void DecrementProgression(int amount)
        {
            if (PROGRESSION_BAR_TYPE != TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.NOTHING)
            {
                currentUiProgression.DecrementProgression(amount);
            }
        }
        
        public void DecrementProgression(float amount)
        {
            if (PROGRESSION_BAR_TYPE != TalroDor.Internal.Settings.UI.PROGRESSION_BAR_TYPE.NOTHING)
            {
                currentUiProgression.DecrementProgression(amount);
            }
        }

        /// <summary>
        /// With false, the bandeau is only deactivated and the rest of the panel is left as it is.
        /// </summary>
        public void DOUIBonusLevelAnimATSTART(bool _showBonusBandeau)
        {
            if (!_showBonusBandeau)
            {
                uiBandeauStartBonusLevel.gameObject.SetActive(false);
                return;
            }


            // Hides the stars, switches the widget to its bonus-level layout and shows the
            // container before the bandeau animates in.
            if (starsPanel)
            {
                starsPanel.Hide();    
            }

            if (currentUiProgression)
            {
                currentUiProgression.DOSetupForBonusLevel();
            }
            uiBandeauStartBonusLevel.gameObject.SetActive(true);
            // Restores full opacity, which OnGameHasStarted fades to 0 when it dismisses the
            // bandeau.
            uiBandeauStartBonusLevel.GetComponent<CanvasGroup>().alpha = 1;
            container.Show();
            
            Transform panelParent = uiBandeauStartBonusLevel.transform;

            // Only the x scale is read, so a non-uniform scale ends up uniform; for example, (1.2,
            // 0.9, 1) pops from zero to (1.2, 1.2, 1.2) over 1 s with an elastic ease.
            float scale = panelParent.transform.localScale.x;

            panelParent.transform.localScale = Vector3.zero;

            panelParent.transform.DOScale(scale, 1).SetEase(Ease.OutElastic)
                .OnComplete(() => { panelParent.transform.localScale = scale * Vector3.one; });


            panelParent.gameObject.SetActive(true);
            Vector3 textPosition = uiBandeauStartBonusLevel.text.transform.localPosition;
            // The text starts 2000 units left and moves +2000 relative after a 0.15 s delay,
            // ending where it started; OnComplete then sets the saved position exactly. For
            // example, x = 50 starts at -1950 and ends at 50.
            uiBandeauStartBonusLevel.text.transform.localPosition += -2000 * Vector3.right;
            uiBandeauStartBonusLevel.text.transform.DOLocalMoveX(2000, 1)
                .SetRelative()
                .SetEase(Ease.OutBack).SetDelay(0.15f)
                .OnComplete(() => { uiBandeauStartBonusLevel.text.transform.localPosition = textPosition; });

           
            Vector3 reflectionsPosition = uiBandeauStartBonusLevel.reflectImagesParent.transform.localPosition;
            // The reflections mirror the text: they start 2000 units right and slide back left
            // over the same timing.
            uiBandeauStartBonusLevel.reflectImagesParent.transform.localPosition += 2000 * Vector3.right;
            uiBandeauStartBonusLevel.reflectImagesParent.transform.DOLocalMoveX(-2000, 1)
                .SetRelative()
                .SetEase(Ease.OutBack).SetDelay(0.15f)
                .OnComplete(() => { uiBandeauStartBonusLevel.reflectImagesParent.transform.localPosition = reflectionsPosition; });
        }
    }
}
