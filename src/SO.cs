 /*
  * Bootstraps the game before other scripts run. Awake initializes every loaded SOSSingletonBase
  * asset and copies the inspector-assigned references into the static SOSingleton<T>._instance
  * slots. It also turns off automatic physics, tunes DOTween logging for editor or player builds,
  * checks the localization language and sets the crash-report log buffer. The Start coroutine then
  * waits until ABTestHandler reports it is initialized, updates the A/B cohort and loads scene
  * index 1. In the editor only, it finally calls RemoteConfig.
  */
 using UnityEngine;
 using Sirenix.OdinInspector;
 using DG.Tweening;
 using UnityEngine.SceneManagement;
 using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;
using UnityEngine.CrashReportHandler;
using TalroDor.DrawClimber.Upgrade;
using TalroDor.Internal.UI;
using TalroDor.Internal.Localization;

/// <summary>
/// A negative order makes this Awake run before scripts left at the default order of 0, so the
/// singletons are filled before those scripts read them.
/// </summary>
[DefaultExecutionOrder (-10)]
public class SO : SerializedMonoBehaviour
{

    [SerializeField] private MenuManagerSettings _MenuManagerSettings;
    [SerializeField] private CurrentLevel _CurrentLevel;
    [SerializeField] private ArmUpgradePack _ArmUpgradePack;
    [SerializeField] private SplineSkinPack _SplineSkinPack;
    [SerializeField] private ItemsByLevlelsNumHelper _ItemsByLevlelsNumHelper;
    [SerializeField] private TalroDor.DrawClimber.LevelManager _LevelManager;
    [SerializeField] private LevelManagerInterface _LevelManagerInterface;
    [SerializeField] private IGlobalVariables globalVariables;
    [SerializeField] private AASauceSettings _AASauceSettings;
    [SerializeField] private TalroDor.DrawClimber.ColorManager _ColorManager;
    [SerializeField] private IColorManager _IColorManager;
    [SerializeField] private TalroDor.Internal.Settings.UI.FeverSettings _FeverSettings;
    [SerializeField] private TalroDor.Internal.ABTests.AAABTests _AAABTests;
    [SerializeField] private TalroDor.Internal.Settings.Editor.AnalyticsEventValidator _AnalyticsEventValidator;
    [SerializeField] private TalroDor.Internal.Settings.UI.RewardManagerSettings _RewardManagerSettings;
    [SerializeField] private TalroDor.Internal.Settings.UI.ButtonNextLevelSettings _ButtonNextLevelSettings;
    [SerializeField] private ButtonRvClaimSettings _ButtonRvClaimSettings;
    [SerializeField] private ButtonStartSettings _ButtonStartSettings;
    [SerializeField] private GridBonusSettings _GridBonusSettings;
    [SerializeField] private PanelGameOverSettings _PanelGameOverSettings;
    [SerializeField] private PanelSuccessSettings _PanelSuccessSettings;
    [SerializeField] private ProgressBarGridSettings _ProgressBarGridSetting;
    [SerializeField] private ProgressBarIconSettings _ProgressBarIconSettings;
    [SerializeField] private ProgressBarSettings _ProgressBarSettings;
    [SerializeField] private StarPanelSettings _StarPanelSettings;
    private bool isInit;

    /// <summary>
    /// The context menu entry lets the same initialization be triggered by hand from the inspector.
    /// </summary>
    [ContextMenu("INIT")]
    private void INIT() 
    {
        // FindObjectsOfTypeAll also returns loaded assets that are not placed in any scene, so
        // settings assets that are only referenced still get INIT called.
        foreach (SOSSingletonBase item in Resources.FindObjectsOfTypeAll<SOSSingletonBase>()) 
        {
            item.INIT();
        }
    }

    void Awake()
    {
        // With autoSimulation off, physics only steps when other code calls Physics.Simulate. With
        // autoSyncTransforms off, transform changes reach physics only on an explicit sync or a
        // simulation step.
        Physics.autoSimulation = false;
        Physics.autoSyncTransforms = false;
        // isInit is an instance field, so it only stops a repeat on this same object; a second SO
        // instance would run the whole block again.
        if (!isInit)
        {
            INIT();
            isInit = true;

            SOSingleton<MenuManagerSettings>._instance = _MenuManagerSettings;

            SOSingleton<ArmUpgradePack>._instance = _ArmUpgradePack;
            SOSingleton<SplineSkinPack>._instance = _SplineSkinPack;

            SOSingleton<ItemsByLevlelsNumHelper>._instance = _ItemsByLevlelsNumHelper;
            SOSingleton<CurrentLevel>._instance = _CurrentLevel;
            SOSingleton<IGlobalVariables>._instance = globalVariables;
            // A later line writes the same LevelManagerInterface slot with _LevelManagerInterface,
            // and only the last write is kept.
            SOSingleton<LevelManagerInterface>._instance = _LevelManager;
            SOSingleton<AASauceSettings>._instance = _AASauceSettings;
            SOSingleton<IColorManager>._instance = _ColorManager;
            SOSingleton<FeverSettings>._instance = _FeverSettings;
            SOSingleton<TalroDor.Internal.ABTests.AAABTests>._instance = _AAABTests;
            SOSingleton<LevelManagerInterface>._instance = _LevelManagerInterface;
            // This replaces the _ColorManager assignment above. The casts below need
            // _IColorManager to be an TalroDor.DrawClimber.ColorManager, or they throw
            // InvalidCastException.
            SOSingleton<IColorManager>._instance = _IColorManager;

            ((TalroDor.DrawClimber.ColorManager)_IColorManager).armUpgrades = _ArmUpgradePack;
            ((TalroDor.DrawClimber.ColorManager)_IColorManager).splineSkins = _SplineSkinPack;

            SOSingleton<TalroDor.Internal.Settings.Editor.AnalyticsEventValidator>._instance = _AnalyticsEventValidator;

            SOSingleton<RewardManagerSettings>._instance = _RewardManagerSettings;
            SOSingleton<ButtonNextLevelSettings>._instance = _ButtonNextLevelSettings;
            SOSingleton<ButtonRvClaimSettings>._instance = _ButtonRvClaimSettings;
            SOSingleton<ButtonStartSettings>._instance = _ButtonStartSettings;
            SOSingleton<GridBonusSettings>._instance = _GridBonusSettings;
            SOSingleton<PanelGameOverSettings>._instance = _PanelGameOverSettings;
            SOSingleton<PanelSuccessSettings>._instance = _PanelSuccessSettings;
            SOSingleton<ProgressBarIconSettings>._instance = _ProgressBarIconSettings;
            SOSingleton<ProgressBarSettings>._instance = _ProgressBarSettings;
            SOSingleton<StarPanelSettings>._instance = _StarPanelSettings;
            SOSingleton<ProgressBarGridSettings>._instance = _ProgressBarGridSetting;

            // These DOTween options are set before DOTween.Init below. The editor gets verbose
            // logging and target ids, while player builds log only errors.
            if (Application.isEditor)
            {
                DOTween.debugMode = true;
                DOTween.debugStoreTargetId = true;
                DOTween.showUnityEditorReport = true;
                DOTween.logBehaviour = LogBehaviour.Verbose;
            }
            else
            {
                DOTween.debugMode = false;
                DOTween.debugStoreTargetId = false;
                DOTween.showUnityEditorReport = false;
                DOTween.logBehaviour = LogBehaviour.ErrorsOnly;
            }
            DOTween.Init();

            AALocalizationManager.CheckIfEnglishOrChineseOrJapanese();
            // This caps how many recent log lines Unity keeps and attaches to a crash report.
            CrashReportHandler.logBufferSize = 25;
        }
    }

    /// <summary>
    /// Returning IEnumerator makes Unity run Start as a coroutine, so each yield pauses it for one
    /// frame.
    /// </summary>
    System.Collections.IEnumerator Start()
    {
        yield return null;
        // This is polled once per frame with no timeout. If isInit is never set, the scene load
        // below never happens.
        while (!TalroDor.DrawClimber.ABTestHandler.isInit)
        {
            yield return null;
        }
        // Two more frames pass after the handler reports it is ready, before the cohort is
        // updated.
        yield return null;
        yield return null;
        TalroDor.DrawClimber.ABTestHandler.instance.UpdateCohort();
        // This loads scene build index 1. LoadScene completes on the next frame, which the
        // following yield waits for.
        SceneManager.LoadScene(1);
        yield return null;

        if (Application.isEditor)
        {
            Debug.Log("REMOTE CONFIG - START");
            RemoteConfig();
        }

    }

    void RemoteConfig()
    {
    }
}
