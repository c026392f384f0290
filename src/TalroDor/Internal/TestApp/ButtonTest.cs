/*
 * Provides the in-game controls for a test mode. A pulsing booster button shrinks away when
 * clicked and spawns a lasting effect on the player. A hidden tap counter reveals a test-app
 * button after more than ten taps in one uninterrupted session, and that button creates or
 * re-shows a test canvas loaded from Resources. CreativeTest adjusts background colours, the
 * drawing plane's scale and position, and the webcam snapshot size. CreativeTestCamera zooms the
 * camera parent and passes a shrinking factor back to CreativeTest, so the snapshot's final size
 * depends on both the snapshot slider and the zoom.
 */
using TalroDor.DrawClimber;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace TalroDor.Internal.TestApp
{
    public class BoosterButton : MonoBehaviour
    {
        public Canvas canvas;
        public RectTransform objectToHide;
        [HideInInspector] public bool hasStarted;
        /// <summary>
        /// Null until the first OnClick. It is spawned with an infinite lifetime, so it stays until
        /// HideFX despawns it.
        /// </summary>
        TimedFXPoolObject boosterAtStartFX;

        public void ShowButton()
        {
            hasStarted = false;
            objectToHide.gameObject.SetActive(true);
            // Resetting to one before restarting means the pulse always runs from 1 to 1.25.
            // DOKill drops any earlier looping tween so two tweens don't fight over the scale.
            objectToHide.localScale = Vector3.one;
            objectToHide.DOKill();
            // A loop count of -1 repeats forever. Yoyo makes the scale run 1 → 1.25 → 1, each leg
            // taking 0.25 s.
            objectToHide.DOScale(1.25f, 0.25f).SetEase(Ease.OutBounce).SetLoops(-1, LoopType.Yoyo);
        }

        public void OnClick(Player player)
        {
            hasStarted = true;
            objectToHide.DOKill();
            objectToHide.DOScale(0f, 0.25f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                objectToHide.DOKill();
                objectToHide.gameObject.SetActive(false);
            });
            
            // The player's own transform is used as both parent and spawn point, so the effect
            // follows the player.
            boosterAtStartFX = AAPoolManager.instance.SpawnBoostFX(player.transform, player.transform.position, Mathf.Infinity);
        }

        /// <summary>
        /// With fast, the button is hidden at once. Otherwise it shrinks over 0.25 s first. With
        /// desactivate, the whole canvas is destroyed as well, not just objectToHide.
        /// </summary>
        public void HideButton(bool fast = false, bool desactivate = true)
        {
            if (fast)
            {
                objectToHide.DOKill();
                objectToHide.gameObject.SetActive(false);
                if (desactivate)
                {
                    Deactivate();
                }
            }
            else
            {
                objectToHide.DOKill();
                objectToHide.DOScale(0f, 0.25f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    objectToHide.DOKill();
                    objectToHide.gameObject.SetActive(false);
                    // In the animated path the canvas is destroyed only after the shrink finishes.
                    // Killing the tween early therefore also cancels the destruction.
                    if (desactivate)
                    {
                        Deactivate();
                    }
                });
            }
        }

        public void HideFX()
        {
            if (boosterAtStartFX != null)
            {
                boosterAtStartFX.DespawnAll();
            }
        }

        public void Deactivate()
        {
            Destroy(canvas.gameObject);
        }

        void OnDestroy()
        {
            // Kills without completing, so a pending OnComplete callback never runs against a
            // destroyed object.
            objectToHide.DOKill();
        }

        void OnDisable()
        {
            objectToHide.DOKill();
        }
    }

    /// <summary>
    /// Counts clicks on the child Button. The count returns to zero on any scene load, unload or
    /// active-scene change, and when the component is disabled, the app is paused, or the app loses
    /// focus. The taps must therefore all happen within one uninterrupted stretch.
    /// </summary>
    public class ButtonEventHandler : MonoBehaviour
    {
        public CreativeTestCanvas canvasTestAppPrefab
        {
            get
            {
                return Resources.Load<CreativeTestCanvas>("Canvas Creative Test App");
            }
        }

        [SerializeField]
        ButtonTestAppUADalmevan buttonTestAppUADalmevan;

        int touchCount;

        void Awake()
        {
            GetComponentInChildren<Button>().onClick.AddListener(OnClicked);

            // SceneManager's events are static. Removing the handler before adding it stops this
            // instance from being registered twice.
            SceneManager.sceneLoaded -= SceneManagerOnsceneLoaded;
            SceneManager.sceneLoaded += SceneManagerOnsceneLoaded;

            SceneManager.sceneUnloaded -= SceneManagerOnsceneUnloaded;
            SceneManager.sceneUnloaded += SceneManagerOnsceneUnloaded;

            SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged;
            SceneManager.activeSceneChanged += SceneManagerOnactiveSceneChanged;
        }

        void OnEnable()
        {
        }

        void SceneManagerOnactiveSceneChanged(Scene arg0, Scene arg1)
        {
            ResetCounter();
        }

        void SceneManagerOnsceneUnloaded(Scene arg0)
        {
            ResetCounter();
        }

        void SceneManagerOnsceneLoaded(Scene arg0, LoadSceneMode arg1)
        {
            ResetCounter();
        }

        void OnDisable()
        {
            ResetCounter();
        }

        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                ResetCounter();
            }
        }

        void OnApplicationFocus(bool hasFocus)
        {
            // Losing focus becomes a pause and resets the count. Regaining focus passes false and
            // leaves the count alone.
            OnApplicationPause(!hasFocus);
        }

        void OnDestroy()
        {
            // The static events would otherwise keep calling a destroyed component.
            SceneManager.sceneLoaded -= SceneManagerOnsceneLoaded;
            SceneManager.sceneUnloaded -= SceneManagerOnsceneUnloaded;
            SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged;
        }

        void OnApplicationQuit()
        {
            SceneManager.sceneLoaded -= SceneManagerOnsceneLoaded;
            SceneManager.sceneUnloaded -= SceneManagerOnsceneUnloaded;
            SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged;
        }

        void ResetCounter()
        {
            touchCount = 0;
        }

        public void OnClicked()
        {
            touchCount++;
            // Taps 1–10 do nothing. The 11th tap and every tap after it re-activates the button
            // and saves the flag again.
            if (touchCount > 10)
            {
                buttonTestAppUADalmevan.gameObject.SetActive(true);
                PlayerPrefsX.SetBool("Canvas Creative Test App", true);
                PlayerPrefs.Save();
            }
        }
    }

    public class ButtonTestAppUADalmevan : MonoBehaviour
    {
        public CreativeTestCanvas canvasTestAppPrefab
        {
            get
            {
                return Resources.Load<CreativeTestCanvas>("Canvas Creative Test App");
            }
        }
        public void OnClickedButtonTestAppDalmevan()
        {
            ActivateTestAppObjects();
        }

        /// <summary>
        /// If no canvas exists yet, a new copy is instantiated from the Resources prefab and Show
        /// is not called on it. An existing canvas is simply shown again.
        /// </summary>
        public void ActivateTestAppObjects()
        {
            StopAllCoroutines();
            if (CreativeTestCanvas.Instance == null)
            {
                Instantiate(canvasTestAppPrefab);
                return;
            }
			CreativeTestCanvas.Instance.Show();
        }
    }

    public class CreativeTest : MonoBehaviour
    {
        Player player
        {
            get
            {
                return GameManager.instance.player;
            }
        }

        [SerializeField]
        CanvasBackground[] canvasBackground;
        public TalroDor.Internal.Spline.AALineDrawingExtrusion lindeDrawingExtrusion;
        public RectTransform playerTrackingPoint;
        public RectTransform playerWebCamSnapShot;
        public Camera cam;
        [SerializeField]
        OpenCVWebCam openCVWebCam;

        bool isInit;

        /// <summary>
        /// Captures the plane and snapshot baselines once. Most public methods call it first so
        /// they work even if they run before Start. HideFog, ChangeSnapShotScale and
        /// OnCameraScaleChange do not call it, and savedSnapShotScale stays Vector3.one until it
        /// runs.
        /// </summary>
        private void INIT()
        {
            if (!isInit)
            {
                isInit = true;
                // Copies the plane's authored scale so the Y axis keeps its scene value. Only X
                // and Z are later changed.
                lindeDrawingExtrusion.drawingPlaneScale = lindeDrawingExtrusion.drawingPlane.localScale;
                // The scale sliders multiply this fixed baseline, not the plane's scene scale.
                savedDrawingPlaneScale = new Vector3(0.6f, 1f, 0.35f);
                savedDrawingPlanePos = lindeDrawingExtrusion.drawingPlane.localPosition;
                newDrawingPlanePos = savedDrawingPlanePos;
                savedSnapShotScale = playerWebCamSnapShot.localScale;
            }
        }

        void Start()
        {
            INIT();
        }

        public Color GetTopGradientColor()
        {
            INIT();
            if (canvasBackground != null)
            {
                // Only the first background is read: colour index 0 for the top and index 1 for
                // the bottom.
                return canvasBackground[0].GetColor(0);
            }
            return Color.black;
        }

        public Color GetBottomGradientColor()
        {
            INIT();
            if (canvasBackground != null)
            {
                return canvasBackground[0].GetColor(1);
            }
            return Color.black;
        }

        public void ChangeBackGroundGradient(Color topColor, Color bottomColor)
        {
            INIT();
            if (canvasBackground != null)
            {
                for (int e = 0; e < canvasBackground.Length; e++)
                {
                    canvasBackground[e].SetColor(topColor, bottomColor);
                }
            }
        }

        public void ChangeBackGroundColor(Color color)
        {
            INIT();
            if (canvasBackground != null)
            {
                for (int e = 0; e < canvasBackground.Length; e++)
                {
                    // Using the same colour at both ends turns the gradient into a flat fill.
                    canvasBackground[e].SetColor(color, color);
                }
            }
        }

        public void HideFog(bool hide)
        {
            if (canvasBackground == null) return;
            for (int i = 0; i < canvasBackground.Length; i++)
            {
                // Unity's object-to-bool conversion skips entries that are unassigned or
                // destroyed.
                if (canvasBackground[i] == true)
                {
                    var cg = canvasBackground[i].gameObject.GetComponent<CanvasGroup>();
                    if (cg != null)
                    {
                        // Only backgrounds carrying a CanvasGroup are touched. The first
                        // GradientEffect below them, inactive ones included, is switched off to
                        // hide the fog.
                        cg.GetComponentInChildren<Gamestrap.GradientEffect>(true).gameObject.SetActive(!hide);
                    }
                }
            }
        }

        Vector3 newDrawingPlaneScale = Vector3.one;
        float snapshotScale = 1;
        Vector3 savedSnapShotScale = Vector3.one;
        float newSnapShotScale = 1;
        float cameraScale = 1;

        public void ChangePlaneScaleX(float scaleX = 0f)
        {
            INIT();
            // The input is doubled, so 0.5 keeps the baseline: 0.5 → 1 → x = 0.6. An input of 1
            // gives 1.2, and the default of 0 collapses the axis.
            newDrawingPlaneScale.x = scaleX * 2f;
            lindeDrawingExtrusion.drawingPlaneScale.x = savedDrawingPlaneScale.x * newDrawingPlaneScale.x;
            lindeDrawingExtrusion.drawingPlane.localScale = lindeDrawingExtrusion.drawingPlaneScale;
            lindeDrawingExtrusion.UpdateBounds();
        }

        public void ChangePlaneScaleZ(float scaleZ = 0f)
        {
            INIT();
            newDrawingPlaneScale.z = scaleZ * 2f;
            lindeDrawingExtrusion.drawingPlaneScale.z = savedDrawingPlaneScale.z * newDrawingPlaneScale.z;
            lindeDrawingExtrusion.drawingPlane.localScale = lindeDrawingExtrusion.drawingPlaneScale;
            lindeDrawingExtrusion.UpdateBounds();
        }

        Vector3 savedDrawingPlanePos;
        Vector3 savedDrawingPlaneScale;
        Vector3 newDrawingPlanePos;

        #region tuto UAV

        public void ChangePlanePosX(float posX = 0.5f)
        {
            INIT();
            // The input maps to an offset of ±10 units around the saved position: 0.5 → 0, 1 →
            // +10, 0 → −10. Y is read back from the plane so the Y slider's result survives, and Z
            // keeps its saved value.
            newDrawingPlanePos.x = (posX - .5f) * 20f;
            newDrawingPlanePos.x = savedDrawingPlanePos.x + newDrawingPlanePos.x;
            newDrawingPlanePos.y = lindeDrawingExtrusion.drawingPlane.localPosition.y;
            lindeDrawingExtrusion.drawingPlane.localPosition = newDrawingPlanePos;
            lindeDrawingExtrusion.UpdateBounds();
            UpdateTutoAnimationPosition();
    }
    public void ChangePlanePosY(float posY = 0.5f)
    {
        INIT();
        newDrawingPlanePos.y = (posY - .5f) * 20f;
        newDrawingPlanePos.y = savedDrawingPlanePos.y + newDrawingPlanePos.y;
        // This mirrors ChangePlanePosX, so moving one axis never undoes the other.
        newDrawingPlanePos.x = lindeDrawingExtrusion.drawingPlane.localPosition.x;
        lindeDrawingExtrusion.drawingPlane.localPosition = newDrawingPlanePos;
        lindeDrawingExtrusion.UpdateBounds();
        UpdateTutoAnimationPosition();
    }

        void UpdateTutoAnimationPosition()
        {
            INIT();
            // Any tutorial animation under the extrusion is snapped to the plane after each move
            // so it stays over the drawing area.
            var tuto = lindeDrawingExtrusion.gameObject.GetComponentInChildren<TutoAnimation>();
            if (tuto != null)
            {
                tuto.transform.position = lindeDrawingExtrusion.drawingPlane.transform.position;
            }
        }
        #endregion

        public void ShowThumbTracking(bool showThumb)
        {
            INIT();
            gameObject.SetActive(true);
            lindeDrawingExtrusion.ShowThumbTracking(showThumb);
        }

        public void ShowPlayerTracking(bool ShowPlayerTracking)
        {
            INIT();
        }

        bool updatePlayerTracking;
        public void LateUpdate()
        {
            // Converts the player's world position to screen pixels after movement for the frame.
            // It runs only while the flag is set and a player exists.
            if (updatePlayerTracking && player != null)
            {
                playerTrackingPoint.position = cam.WorldToScreenPoint(player.transform.position);
            }
        }

        public void ChangeSnapShotScale(float scale = 0.5f)
        {
            // Doubled so that 0.5 keeps the saved size. The result is then multiplied by the
            // current camera factor: with scale 0.5 and cameraScale 0.4, the snapshot is 0.4 ×
            // saved.
            snapshotScale = scale * 2;
            newSnapShotScale = scale;
            playerWebCamSnapShot.localScale = savedSnapShotScale * snapshotScale * cameraScale;
        }

        /// <summary>
        /// Called by CreativeTestCamera. It keeps the current snapshot factor and replaces only the
        /// camera factor.
        /// </summary>
        public void OnCameraScaleChange(float scale = 1f)
        {
            cameraScale = scale;
            playerWebCamSnapShot.localScale = savedSnapShotScale * snapshotScale * scale;
        }
    }

    /// <summary>
    /// Maps a zoom value to a squared multiplier on the main camera's parent and feeds the inverse
    /// factor to CreativeTest. The CreativeTest reference is looked up again on every call rather
    /// than cached.
    /// </summary>
    public class CreativeTestCamera : MonoBehaviour
    {
        public Slider cameraZoomSlider;

        CreativeTest creativeTest;

        Vector3 cameraZoomSaved = new Vector3(.3f, .3f, .3f);

        float cameraZoom = 0.5f;

        private void Awake()
        {
            initCamera = false;
            cameraZoomSaved = new Vector3(.3f, .3f, .3f);
        } 

        public void OnEnable()
        {
            CheckCreativeTest();
        }

        bool initCamera;
        public void Init()
        {
            CheckCreativeTest();
            ChangeCameraZoom(cameraZoom);
        }

        /// <summary>
        /// Unity also calls a method named Reset in the editor when the component is added or
        /// reset, so this runs there too.
        /// </summary>
        public void Reset()
        {
            CheckCreativeTest();
            cameraZoom = 0.5f;
            ChangeCameraZoom(cameraZoom);
        }

        void CheckCreativeTest()
        {
            creativeTest = FindObjectOfType<CreativeTest>();
        }

        /// <summary>
        /// The value is stored even when no CreativeTest or MainCameraParent exists. In that case
        /// nothing else changes until a later call.
        /// </summary>
        public void ChangeCameraZoom(float value)
        {
            CheckCreativeTest();
            cameraZoom = value;
            if (creativeTest != null)
            {
                var mainCameraParent = FindObjectOfType<MainCameraParent>();
                if (mainCameraParent)
                {
                    // The multiplier is (2·zoom)². Zoom 0.5 → 1 → scale 0.3, zoom 1 → 4 → 1.2, and
                    // zoom 0 collapses the parent to zero.
                    mainCameraParent.transform.localScale = cameraZoomSaved * (cameraZoom * 2) * (cameraZoom * 2);
                    var ct = FindObjectOfType<CreativeTest>();
                    if (ct)
                    {
                        // The factor is 2 / (1 + (2·zoom)²). Zoom 0.5 → 1, zoom 1 → 0.4 and zoom 0
                        // → 2, so the snapshot shrinks as the camera parent grows.
                        ct.OnCameraScaleChange(1f / (1 + (cameraZoom * 2) * (cameraZoom * 2)) * 2);
                    }
                }
            }
        }
    }
}
