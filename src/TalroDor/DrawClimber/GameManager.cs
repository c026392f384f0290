using DG.Tweening;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Spline;
using TalraTia.Tech.ChestRoom;
using TalraTia.Tech.Items;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// The level's game: it builds the level's track for the player and for the opponent, hands
    /// the drawing to the player and points the camera.
    /// </summary>
    public class GameManager : IGameManager
    {
        public static GameManager instance;

        [Header("RACERS")]
        public Player player;
        public PlayerBase opponent;
        [SerializeField] private Player playerPrefab;
        [SerializeField] private PlayerBase opponentPrefab;

        [Header("LEVEL")]
        [SerializeField] private string levelListName = "LEVEL_VARIATIONS";
        [SerializeField] private Transform levelParent;
        [SerializeField] private Vector3 opponentTrackOffset = new Vector3(0f, 0f, 10f);

        [Header("DRAWING")]
        public DrawingManager drawingManager;
        public AALineDrawingExtrusion lineDrawingExtrusion;

        [Header("CAMERA")]
        public SmoothLookAt smoothLookAt;
        public SmoothTransform cameraSmoothTransform;
        public bool canPlayFxPlayer = true;

        private Level playerLevel;

        private void Awake()
        {
            instance = this;
            DOAwake();
            BuildLevel();
        }

        /// <summary>
        /// The menus wait for onGameManagerStarted; it is not raised when Start sends the game back
        /// to the first scene.
        /// </summary>
        public override void Start()
        {
            base.Start();
            if (AASauce.isInit)
            {
                GameManagerStarted();
            }
        }

        /// <summary>
        /// Both tracks are built under the inactive parent, so the level's objects wake up with
        /// their racer already in place.
        /// </summary>
        private void BuildLevel()
        {
            LevelInterface levelPrefab = SOSingleton<LevelManagerInterface>.instance.GetLevel(currentLevel, levelListName);
            isBonusLevel = levelPrefab.isBonusLevel;

            levelParent.gameObject.SetActive(false);
            playerLevel = BuildTrack(levelPrefab, Vector3.zero, playerPrefab, out PlayerBase racer);
            player = (Player)racer;
            Level opponentLevel = BuildTrack(levelPrefab, opponentTrackOffset, opponentPrefab, out opponent);
            levelParent.gameObject.SetActive(true);

            // The racers read the drawing plane's size before Init hides the plane; the player
            // wears the skin in use.
            lineDrawingExtrusion = drawingManager.lineDrawingExtrusion;
            Skin worn = SkinManager.Instance.GetSkin(x => x.IsUsed);
            player.Init(playerLevel, drawingManager, worn != null ? worn.previewPrefab : null, worn != null ? worn.shoe : null);
            opponent.Init(opponentLevel, drawingManager);
            drawingManager.Init(player);

            cameraSmoothTransform.SetTarget(player.transform);
            smoothLookAt.target = player.transform;
        }

        /// <summary>
        /// A started run lays the chest-room key on the player's track when one is due.
        /// </summary>
        public override void ONStart()
        {
            bool wasStarted = gameHasStarted;
            base.ONStart();
            if (!wasStarted && playerLevel.keyPosition && ChestRoomKeysManager.Instance.ShouldSpawnKey(currentLevel))
            {
                AAPoolManager.instance.SpawnKeyCollectable(playerLevel.transform, playerLevel.keyPosition.position);
            }
        }

        /// <summary>
        /// The race goes on after the video: a player already over the line behind the opponent
        /// is put back at its last checkpoint, to cross it again and lose again.
        /// </summary>
        public override void OnGameOver_PopupContinue_SUCCESS_Callback()
        {
            base.OnGameOver_PopupContinue_SUCCESS_Callback();
            if (player.hasEnteredFinishingLine)
            {
                player.hasEnteredFinishingLine = false;
                player.RespawnPlayer();
            }
        }

        private Level BuildTrack(LevelInterface levelPrefab, Vector3 offset, PlayerBase racerPrefab, out PlayerBase racer)
        {
            Level level = (Level)Instantiate(levelPrefab, levelParent);
            level.transform.localPosition = offset;
            racer = Instantiate(racerPrefab, level.transform);
            // The racer wakes before its track's pieces, which read whether it is the player.
            racer.transform.SetAsFirstSibling();
            racer.transform.position = level.GetPositionAtStart();
            return level;
        }

        /// <summary>
        /// The camera turns to the target at speed and moves to position, in the world, over
        /// duration.
        /// </summary>
        public void ConfigureNewSmoothLookAt(Transform target, float speed, Vector3 position, float duration)
        {
            ConfigureLookAt(target, speed, Vector3.zero);
            smoothLookAt.transform.DOMove(position, duration);
        }

        /// <summary>
        /// As ConfigureNewSmoothLookAt, the camera moving in its rig and looking at the target's
        /// position plus pointAxis.
        /// </summary>
        public void ConfigureNewSmoothLookAtLocal(Transform target, float speed, Vector3 localPosition, float duration, Vector3 pointAxis)
        {
            ConfigureLookAt(target, speed, pointAxis);
            smoothLookAt.transform.DOLocalMove(localPosition, duration);
        }

        private void ConfigureLookAt(Transform target, float speed, Vector3 pointAxis)
        {
            smoothLookAt.target = target;
            smoothLookAt.speed = speed;
            smoothLookAt.pointAxis = pointAxis;
            smoothLookAt.transform.DOKill();
        }
    }
}
