/*
 * Builds the boot, SDK and game scenes in code: each Build method creates root objects, adds the
 * game's components, fills their fields (private ones by name through Set) and hooks component
 * methods to shared events looked up by name. The components reach each other mostly through those
 * events, not direct references: the end panels' button raises onClickedNextLevelButton, and the
 * game scene's GameManagerEventHandler listens for it. Meta, Rewards, Upgrades and Services add
 * their own pieces into the scene being built, so each Build method calls them before FillScene.
 * FillScene is always the last step, so every root object created before it gets its asset
 * references.
 */
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Sound;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Spline;
using TalroDor.Internal.UI;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Game.Host.Editor;

namespace Game.Host
{
    /// <summary>
    /// The scenes in their build order: the boot (settings, A/B switches, the persistent services
    /// and the loading page), the SDK (AASauce and the persistent menu), and the game (a level).
    /// </summary>
    public static class Scenes
    {
        public static void BuildBoot()
        {
            // The boot's persistent helpers come first, each alone on its own root object.
            new GameObject("SO").AddComponent<SO>();
            new GameObject("ABTestHandler").AddComponent<ABTestHandler>();
            new GameObject("GlobalTaskQueue").AddComponent<GlobalTaskQueue>();
            // All of the music player's components are passed to the constructor, so they are
            // added together when the object is made.
            new GameObject("BGMAudio", typeof(AudioSource), typeof(BGMAudio), typeof(DontDestroyMeOnLoad));
            new GameObject("YuansRect").AddComponent<YuansRect>();

            // The sound dictionary is keyed by each effect's name, filled from the project's sound
            // list before anything can ask for a sound.
            var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
            sound.dicSound = new SoundFXDictionary();
            foreach (var fx in Assets.sounds) sound.dicSound.Add(fx.name, fx);
            // The listener sits on the manager's own object, and OnABTestInitialized runs each
            // time that shared event is raised.
            sound.gameObject.Listen(Shared<AAGameEvent>("OnABTestInitialized"), sound.OnABTestInitialized);

            // One Hidder child carries both the CanvasGroup and the Image, so the fade manager's
            // two fields point at the same on-screen cover.
            var fade = new GameObject("FadeManager", typeof(Canvas));
            var hidder = fade.UI("Hidder", typeof(CanvasGroup), typeof(Image));
            // Set returns the component, which lets the two private fields be filled in one chain.
            fade.AddComponent<FadeManager>()
                .Set("canvasHidder", hidder.GetComponent<CanvasGroup>())
                .Set("canvasImageHidder", hidder.GetComponent<Image>());

            // The loading page's canvas group, background, fill image and logo are all children of
            // one page object under its own canvas.
            var loading = new GameObject("LoadingCanvas", typeof(Canvas), typeof(DontDestroyMeOnLoad));
            var page = loading.UI("LoadingPage", typeof(CanvasGroup));
            var loadingPage = page.AddComponent<UILoadingPage>();
            loadingPage.CanvasGroup = page.GetComponent<CanvasGroup>();
            loadingPage.background = page.UI("Background", typeof(Image)).GetComponent<Image>();
            loadingPage.fillImage = page.UI("Fill", typeof(Image)).GetComponent<Image>();
            loadingPage.LOGO = page.UI("Logo");

            // The pool manager gets one prefab for each pooled kind, each built by
            // EngineLoop.Prefab from the lambda given.
            var pools = new GameObject("AAPoolManager").AddComponent<AAPoolManager>();
            // The score text prefab gets its asset references by its own FillAll call when built.
            pools.textScoreInGamePrefab = EngineLoop.Prefab(() => new GameObject("TextScoreInGame", typeof(Text), typeof(ITextScoreInGame)).FillAll()).GetComponent<ITextScoreInGame>();
            // The text field is filled after the prefab exists, pointing at the Text on the same
            // object.
            pools.textScoreInGamePrefab.text = pools.textScoreInGamePrefab.GetComponent<Text>();
            pools.deathFXPrefab = Effect("DeathFX");
            pools.boostFXPrefab = Effect("BoostFX");
            pools.CoinCollectedFXPrefab = Effect("CoinCollectedFX");
            pools.splinePrefab = Assets.splinePrefab;
            pools.meshBenderPrefab = EngineLoop.Prefab(() => new GameObject("MeshBender", typeof(MeshBender))).GetComponent<MeshBender>();
            pools.SplineMeshColliderContainer = EngineLoop.Prefab(() =>
            {
                var go = new GameObject("MeshCollider");
                go.AddComponent<SplineMeshColliderContainer>().meshCollider = go.AddComponent<MeshCollider>();
                return go;
            }).GetComponent<SplineMeshColliderContainer>();
            // The collectable key is a bare collider with its KeyCollectable script.
            pools.keyCollectablePrefab = EngineLoop.Prefab(() => new GameObject("Key", typeof(BoxCollider), typeof(KeyCollectable)).FillAll()).GetComponent<KeyCollectable>();
            // A trigger collider does not block bodies; it only reports contact, so whatever
            // touches the key passes through it.
            pools.keyCollectablePrefab.GetComponent<BoxCollider>().isTrigger = true;
            pools.DrawingBoardPrefab = EngineLoop.Prefab(() => new GameObject("DrawingBoard", typeof(DrawingBoard))).GetComponent<DrawingBoard>();
            // Quests and the boot services are added before FillScene, so their objects are filled
            // too.
            Meta.Quests();
            Services.Boot();

            FillScene();
        }

        /// <summary>
        /// The three effects share this shape: a named prefab holding only a TimedFXPoolObject.
        /// </summary>
        static TimedFXPoolObject Effect(string name)
        {
            return EngineLoop.Prefab(() => new GameObject(name, typeof(TimedFXPoolObject))).GetComponent<TimedFXPoolObject>();
        }

        /// <summary>
        /// The SDK scene: one AASauce object that carries the remote config, reachability check,
        /// ads, analytics and notifications, then the persistent menu.
        /// </summary>
        public static void BuildSdk()
        {
            // The analytics type is written with its full namespace.
            var sdk = new GameObject("AASauce", typeof(RemoteConfig), typeof(InternetReachabilityVerifier), typeof(AdsManager),
                typeof(TalroDor.Internal.Settings.AAAnalytics), typeof(NotificationHelper));
            var sauce = sdk.AddComponent<AASauce>();
            // AASauce answers both the loading page's end of fill and each level completion.
            sdk.Listen(Shared<AAGameEvent>("onLoadingPageFillAmountImageDone"), sauce.LoadingPageFillAmountImageDone);
            sdk.Listen(Shared<AAGameEventIntBoolInt>("levelCompletedEvent"), sauce.OnLevelCompleted);
            // The menu, the daily reward popup and the SDK services are all built before
            // FillScene.
            Menu();
            Meta.DailyRewardPopup();
            Services.Sdk();
            FillScene();
        }

        /// <summary>
        /// The persistent menu with the screens the run passes through: the in-game panel, the end
        /// panels (closed) and the continue popup.
        /// </summary>
        static void Menu()
        {
            // The root's CanvasGroup becomes menuManagerCanvasGroup, so the whole menu fades as
            // one.
            var root = new GameObject("MenuManager", typeof(Canvas), typeof(CanvasScaler), typeof(CanvasGroup));
            var menu = root.AddComponent<IMenuManager>();
            // UI_CAM must be set before the confettis read it below.
            menu.UI_CAM = root.Child("UI Camera", typeof(Camera)).GetComponent<Camera>();
            menu.Set("canvas", root.GetComponent<Canvas>());
            menu.Set("menuManagerCanvasGroup", root.GetComponent<CanvasGroup>());
            menu.Set("gameModeSelectionCanvasGroup", root.UI("GameModeSelection", typeof(CanvasGroup)).GetComponent<CanvasGroup>());
            menu.Set("textComboCount", root.UI("TextComboCount", typeof(Text)).GetComponent<Text>());
            menu.Set("textDiamond", root.UI("TextDiamond", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
            var confettis = root.Child("Confettis").AddComponent<UIConfettis>();
            // Each of the four sides is a child with a ParticleSystem, stored in the confettis'
            // field of the same name.
            foreach (var side in new[] { "leftParticleParent", "rightParticleParent", "bottomLeftParticleParent", "bottomRightParticleParent" })
                confettis.Set(side, root.Child(side, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
            confettis.Set("uiCam", menu.UI_CAM);
            menu.Set("uiConfettis", confettis);
            menu.textNewBestScore = root.UI("TextNewBestScore", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            // The rank view's canvas group is handed to it as its parent group.
            var rank = root.UI("Progression", typeof(CanvasGroup));
            var progression = rank.AddComponent<Progression>();
            progression.Set("canvasGroupParent", rank.GetComponent<CanvasGroup>());
            menu.Set("progression", progression);

            var inGame = root.UI("UIPanelInGame");
            var panel = inGame.AddComponent<UIPanelInGame>();
            // The in-game panel's container is a child named InGame, with its own canvas and
            // canvas group.
            panel.container = Container(inGame, "InGame");
            panel.uiBandeauStartBonusLevel = inGame.UI("BonusBanner").AddComponent<UIBandeauSuccessGameOver>();
            panel.uiBandeauStartBonusLevel.imagePanel = panel.uiBandeauStartBonusLevel.gameObject.AddComponent<Image>();
            // All three progress views start switched off; only the panel turns one on.
            panel.Set("fillImage", Progression<FillImage>(inGame, "FillImage"));
            panel.Set("FillImageIcon", Progression<FillImageWithIcon>(inGame, "FillImageIcon"));
            panel.Set("uiGridManager", Progression<UIGridManager>(inGame, "Grid"));
            panel.Set("logo", inGame.UI("Logo").AddComponent<UILogo>());
            menu.Set("uiPanelInGame", inGame);
            // The upgrades HUD is added only after the in-game panel's fields are set, since it
            // receives that panel.
            Upgrades.Hud(menu, panel);

            var success = root.UI("UIPanelSuccess");
            var successPanel = success.AddComponent<UIPanelSuccess>();
            successPanel.container = Container(success, "Success");
            // EndPanel must run before CollectReward, which places its content under the
            // panelParent EndPanel sets.
            EndPanel(successPanel, "COMPLETED!", "NextLevelButton");
            successPanel.uiCollectRewardContainer = CollectReward(successPanel.panelParent);
            menu.Set("uiPanelSuccess", successPanel);

            var gameOver = root.UI("UIPanelGameOver");
            var gameOverPanel = gameOver.AddComponent<UIPanelGameOver>();
            gameOverPanel.container = Container(gameOver, "GameOver");
            EndPanel(gameOverPanel, "FAILED!", "RetryButton");
            // The continue screen is its own object under the menu root, with the container on
            // that object itself (self is true), and it is also handed to the menu below.
            var continueScreen = gameOverPanel.continueScreen = Container<ContinueScreen>(root.UI("ContinueScreen"), "ContinueScreen", true);
            // Its two buttons call the screen's continue and no-thanks handlers directly.
            continueScreen.gameObject.Button("ContinueButton", continueScreen.OnClickedContinue);
            continueScreen.gameObject.Button("NoContinueButton", continueScreen.OnClickedNoThanks);
            // The reason of the game over, in the tutorial box of the panel.
            var tuto = gameOverPanel.tutoGameOver = gameOverPanel.panelParent.UI("TutoGameOver").AddComponent<UITutoContainer>();
            // The canvas group read here is the one the container has on the same object.
            tuto.Set("canvasGroup", tuto.GetComponent<CanvasGroup>());
            tuto.Set("text", tuto.gameObject.UI("Reason", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
            tuto.imageBack = tuto.gameObject.UI("Back", typeof(Image)).GetComponent<Image>();
            // The game over panel gets its reason text from gameOverWhyEvent.
            root.Listen(Shared<AAGameEventString>("gameOverWhyEvent"), gameOverPanel.GameOverWhy);
            // Both end panels listen to the same level completion and manager start events as the
            // menu itself.
            foreach (var endPanel in new UIPanelLevelEndInterface[] { successPanel, gameOverPanel })
            {
                root.Listen(Shared<AAGameEventIntBoolInt>("levelCompletedEvent"), endPanel.OnLevelCompleted);
                root.Listen(Shared<AAGameEvent>("onGameManagerStarted"), endPanel.Setup);
            }
            menu.Set("uiPanelGameOver", gameOverPanel);
            menu.Set("_continueScreen", gameOverPanel.continueScreen);

            // The shop lives on a child of the menu root.
            Rewards.Shop(root);
            // Init is run each time initMenuManager is raised, with its two int values.
            root.Listen(Shared<AAGameEventIntInt>("initMenuManager"), menu.Init);
            root.Listen(Shared<AAGameEvent>("onGameManagerStarted"), menu.OnGameManagerStarted);
            root.Listen(Shared<AAGameEventIntBoolInt>("levelCompletedEvent"), menu.OnLevelCompleted);
            root.Listen(Shared<AAGameEventBool>("gameHasStartedEvent"), menu.OnGameStarted);
            Upgrades.OfflineEarnings(root);
            Services.Menu(root);
        }

        /// <summary>
        /// An end panel's content under its container: the panel that pops in, its banner and its
        /// button to the next level (or the same one again), which raises onClickedNextLevelButton.
        /// </summary>
        static void EndPanel(UIPanelLevelEndInterface panel, string title, string buttonName)
        {
            // panelParent is set here, and the claims and the game over's tutorial box are later
            // placed under it.
            panel.panelParent = panel.container.gameObject.UI("Panel");
            var bandeau = panel.uiBandeau = panel.panelParent.UI("Bandeau").AddComponent<UIBandeauSuccessGameOver>();
            bandeau.imagePanel = bandeau.gameObject.AddComponent<Image>();
            bandeau.imagePanelBorder = bandeau.gameObject.UI("Border", typeof(Image)).GetComponent<Image>();
            bandeau.text = bandeau.gameObject.UI("Title", typeof(Text)).GetComponent<Text>();
            bandeau.text.text = title;
            bandeau.reflectImagesParent = bandeau.gameObject.UI("Reflects").GetComponent<RectTransform>();
            // The button only raises the shared event, so this menu, built in the SDK scene, needs
            // no reference to the game scene's handler, which listens for it.
            var button = panel.panelParent.UI("Buttons").Button(buttonName, Shared<AAGameEvent>("onClickedNextLevelButton").Raise);
            panel.buttonNextLevel = button.AddComponent<UIButtonNextLevel>();
        }

        /// <summary>
        /// The success panel's coin count and claims (x1, x5 by video, no thanks), hidden until the
        /// panel shows it.
        /// </summary>
        static UICollectRewardContainer CollectReward(GameObject parent)
        {
            var go = parent.UI("CollectReward");
            // The container goes on the CollectReward object itself (self is true), not on a new
            // child.
            var collect = Container<UICollectRewardContainer>(go, "CollectReward", true);
            collect.rewardIcon = go.UI("RewardIcon", typeof(Image)).GetComponent<Image>();
            collect.imageRadialRayon = go.UI("Rays", typeof(Image)).GetComponent<Image>();
            collect.textCountCoins = go.UI("CoinCount", typeof(Text)).GetComponent<Text>();
            collect.targetUICoin = go.UI("CoinTarget").GetComponent<RectTransform>();
            // Plain claim and x5 claim both become UIButtonClaim buttons, each with its own canvas
            // group.
            collect.claimBtn = Claim(go, "ClaimButton", collect.OnClickedClaim);
            collect.claimRvBtn = Claim(go, "ClaimX5Button", collect.OnClickedClaimX5);
            // The no-thanks button keeps only a CanvasGroup, with no UIButtonClaim.
            collect.noThanksBtn = go.Button("NoThanksButton", collect.OnClickedNoThanks).AddComponent<CanvasGroup>();
            // Switched off only after all fields are wired, so the panel decides when it appears.
            go.SetActive(false);
            return collect;
        }

        /// <summary>A claim button of a reward panel, shown, hidden and disabled through its canvas group.</summary>
        public static UIButtonClaim Claim(GameObject parent, string name, UnityAction call)
        {
            // The canvas group is added to the button's own object, so hiding or disabling it acts
            // on that button alone.
            var claim = parent.Button(name, call).AddComponent<UIButtonClaim>();
            claim.canvasGroup = claim.gameObject.AddComponent<CanvasGroup>();
            return claim;
        }

        /// <summary>A screen's container: its canvas, its canvas group, and the object the container shows.</summary>
        static T Container<T>(GameObject on, string name, bool self = false) where T : UIPanelContainer
        {
            // With self true the name is ignored and the container goes on the given object;
            // otherwise a child with that name is made, as InGame is for UIPanelInGame.
            var go = self ? on : on.UI(name);
            var container = go.AddComponent<T>();
            container.Set("canvas", go.AddComponent<Canvas>());
            container.Set("canvasGroup", go.AddComponent<CanvasGroup>());
            // The container's gameObject field names the object it shows and hides, here the same
            // object it sits on.
            container.Set("gameObject", go);
            return container;
        }

        /// <summary>
        /// Shorthand for the plain container, always on a new child.
        /// </summary>
        static UIPanelContainer Container(GameObject on, string name) { return Container<UIPanelContainer>(on, name); }

        /// <summary>A progress view, switched off; the in-game panel switches on the one the settings keep.</summary>
        static T Progression<T>(GameObject on, string name) where T : UIProgression
        {
            var go = on.UI(name);
            // The view is switched off before its component is added, so in Unity its Awake waits
            // until the object is first switched on.
            go.SetActive(false);
            var view = go.AddComponent<T>();
            view.Set("containerBar", go.GetComponent<RectTransform>());
            view.Set("canvasGroup", go.AddComponent<CanvasGroup>());
            return view;
        }

        /// <summary>
        /// The game scene: update managers, camera rig with its drawing plane, line drawing, the
        /// game manager, and the level canvas with its buttons and rewards.
        /// </summary>
        public static void BuildGame()
        {
            var managers = new GameObject("Managers");
            managers.AddComponent<UpdateManager>();
            managers.AddComponent<FixedUpdateManager>();

            var rig = new GameObject("CameraRig", typeof(SmoothTransform));
            // The rig stands 1.25 up and 15 back from the origin, looking along +z.
            rig.transform.position = new Vector3(0f, 1.25f, -15f);
            var camera = rig.Child("Main Camera", typeof(Camera), typeof(SmoothLookAt));
            camera.tag = "MainCamera";

            // The drawing plane moves with the camera rig, in front of the camera.
            var plane = rig.Child("DrawingPlane", typeof(MeshFilter), typeof(MeshRenderer));
            plane.layer = LayerMask.NameToLayer("DrawingPlane");
            // The plane sits 5 units ahead of the rig, so it stays at that distance as the rig
            // moves.
            plane.transform.localPosition = new Vector3(0f, 0f, 5f);
            plane.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
            var planeCollider = plane.AddComponent<BoxCollider>();
            // After the -90° turn about X the thin 0.1 axis points along z, so the box spans 4 × 4
            // in world x and y, facing the camera.
            planeCollider.size = new Vector3(4f, 0.1f, 4f);
            var planeAnimations = plane.AddComponent<DrawingPlaneAnimationsHandler>();
            // The plane's material is made in code from the Standard shader and named for the
            // plane.
            planeAnimations.PlaneMat = new Material(Shader.Find("Standard")) { name = "DrawingPlane" };
            plane.Listen(Shared<AAGameEventSplineBool>("onPlayerSplineReady"), planeAnimations.OnDrawingDone);

            var drawingRig = new GameObject("LineDrawing");
            var spline = drawingRig.Child("Spline", typeof(MeshAlongSplineV2), typeof(SplineSmoother));
            var drawing = drawingRig.AddComponent<AALineDrawingExtrusion>();
            drawing.camera = camera.GetComponent<Camera>();
            drawing.spline = spline.GetComponent<Spline>();
            drawing.meshAlongSpline = spline.GetComponent<MeshAlongSplineV2>();
            // The mesh along the spline is given the same spline the drawing writes to.
            drawing.meshAlongSpline.Set("spline", drawing.spline);
            drawing.splinePrefab = Assets.splinePrefab;
            drawing.lineRenderer = drawingRig.Child("Line", typeof(LineRenderer)).GetComponent<LineRenderer>();
            drawing.drawingPlane = plane.transform;
            drawing.planeCollider = planeCollider;
            drawing.duplicateSpline = true;
            // The drawing reacts to level completion on its own, besides the drawing manager's
            // StopDrawing.
            drawingRig.Listen(Shared<AAGameEventIntBoolInt>("levelCompletedEvent"), drawing.OnLevelCompleted);

            var drawingManager = new GameObject("DrawingManager").AddComponent<DrawingManager>();
            drawingManager.lineDrawingExtrusion = drawing;
            drawingManager.tutoAnimationPrefab = Assets.tutoHand;
            var events = drawingManager.gameObject;
            // The drawing manager follows the input events, starts drawing when the game starts
            // and stops when a level is completed.
            events.Listen(Shared<AAGameEvent>("startDrawingEvent"), drawingManager.OnStartDrawing);
            events.Listen(Shared<AAGameEvent>("stopDrawingEvent"), drawingManager.OnStopDrawing);
            events.Listen(Shared<AAGameEvent>("drawingEvent"), drawingManager.OnDrawing);
            events.Listen(Shared<AAGameEventBool>("gameHasStartedEvent"), drawingManager.StartDrawing);
            events.Listen(Shared<AAGameEventIntBoolInt>("levelCompletedEvent"), drawingManager.StopDrawing);

            var game = new GameObject("GameManager");
            // The event handler and the manager share one object, and the manager gets the handler
            // by its private field.
            var handler = game.AddComponent<GameManagerEventHandler>();
            var manager = game.AddComponent<GameManager>();
            manager.Set("_gameManagerEventHandler", handler);
            manager.Set("playerPrefab", Assets.playerPrefab);
            manager.Set("opponentPrefab", Assets.opponentPrefab);
            // Each level is built under a fresh empty Level root.
            manager.Set("levelParent", new GameObject("Level").transform);
            manager.drawingManager = drawingManager;
            manager.smoothLookAt = camera.GetComponent<SmoothLookAt>();
            manager.cameraSmoothTransform = rig.GetComponent<SmoothTransform>();
            // The manager's per-frame work comes from the shared update events, not from Update on
            // its own object.
            game.Listen(Shared<UpdateBoolEvent>("OnUpdate"), manager.ONUpdate);
            game.Listen(Shared<FixedUpdateBoolEvent>("OnFixedUpdate"), manager.ONFixedUpdate);
            // Start and next-level clicks reach the handler only through shared events, the latter
            // raised by the menu's end panels.
            game.Listen(Shared<AAGameEvent>("onClickedStartButton"), handler.OnClickedStartButton);
            game.Listen(Shared<AAGameEvent>("onClickedNextLevelButton"), handler.OnClickedNextLevelButton);
            game.Listen(Shared<AAGameEventString>("onUpgradeCompetence"), manager.OnUpgradeCompetenceLevel);
            game.Listen(Shared<AAGameEvent>("onWinAnimationDone"), handler.ProgressionCompleted);

            var canvas = new GameObject("Canvas", typeof(Canvas), typeof(CanvasScaler));
            var start = canvas.UI("UIButtonStart");
            var startPanel = start.AddComponent<UIButtonStart>();
            startPanel.container = start.UI("StartButton", typeof(Image), typeof(Button));
            // The start button's click is saved as a persistent listener, as if wired in the
            // Inspector.
            UnityEventTools.AddPersistentListener(startPanel.container.GetComponent<Button>().onClick, startPanel.OnClicked);
            // The start panel follows the game start and the manager start through shared events.
            start.Listen(Shared<AAGameEventBool>("gameHasStartedEvent"), startPanel.OnGameHasStarted);
            start.Listen(Shared<AAGameEvent>("onGameManagerStarted"), startPanel.OnGameManagerStarted);

            // Shown only under its A/B switch, with a video ready.
            var skip = canvas.UI("SkipLevel", typeof(CanvasGroup)).AddComponent<SkipLevelRVButton>();
            skip.canvasGroup = skip.GetComponent<CanvasGroup>();
            skip.gameObject.Button("SkipLevelButton", skip.DoSkip);

            // The reward manager gets the world and UI coin prefabs and reacts to each collected
            // coin.
            var rewards = canvas.UI("RewardManager").AddComponent<RewardManager>();
            rewards.Set("coinPrefab", Assets.coinPrefab);
            rewards.Set("uiCoinPrefab", Assets.uiCoinPrefab);
            rewards.gameObject.Listen(Shared<AAGameEvent>("onCollectCoin"), rewards.OnCollectCoin);
            // Quests, chest room, shop, upgrades and services all add to this canvas before the
            // scene is filled.
            Meta.QuestsMenu(canvas);
            Rewards.ChestRoom(canvas);
            Rewards.ShopMenu(canvas);
            // Upgrades receive the camera object, the manager and the start panel they work with.
            Upgrades.Build(canvas, camera, manager, startPanel);
            Services.Game(canvas);

            // Filled last, so the objects added by the helpers above are included.
            FillScene();
        }

        /// <summary>Every object of the scene being built gets the project's asset references.</summary>
        static void FillScene()
        {
            // Only the root objects of the active scene are visited; each gets one FillAll call.
            foreach (var go in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
                go.FillAll();
        }
    }
}
