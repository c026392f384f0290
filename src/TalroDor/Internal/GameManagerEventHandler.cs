/*
 * Bridges scene-assigned assets and UI buttons to an IGameManager. DOAwake stores the manager and
 * copies every serialized event and setting reference into it, so the manager uses whatever was
 * wired in this component's inspector. The public button and fever methods then forward straight
 * to the matching manager calls. iGM is only set by DOAwake, so DOAwake must run before any
 * forwarding method or the DO IT menu entry.
 */
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;
using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// ExecuteInEditMode makes Unity run this component's callbacks while the scene is open in the
    /// editor as well as in play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class GameManagerEventHandler : MonoBehaviour
    {
        [SerializeField] private bool HideProperties = true;
        
        private IGameManager iGM;

        [SerializeField] MenuManagerSettings menuManagerSettings = null;
        [SerializeField] IColorManager colorManager = null;

        [SerializeField] private protected CurrentLevel _currentLevel = null;
        [SerializeField] private protected AAGameEvent soUpdateEvent = null;
        [SerializeField] private protected AAGameEvent soFixedUpdateEvent = null;
        [SerializeField] private protected AAGameEvent onGameManagerStarted = null;
        [SerializeField] private protected AAGameEvent onMainSceneWillBeReload = null;
        [SerializeField] private protected AAGameEventBool gameHasStartedEvent = null;
        
        [SerializeField] private protected AAGameEventIntBoolInt levelCompletedEvent = null;
        [SerializeField] private protected AAGameEventString gameOverWhyEvent = null;
        
        [SerializeField] private protected AAGameEvent incrementProgression = null;
        [SerializeField] private protected AAGameEventFloat incrementProgressionFloat = null;
        [SerializeField] private protected AAGameEventBool incrementProgressionBool = null;
        [SerializeField] private protected AAGameEventFloat forceProgression = null;
        [SerializeField] private protected AAGameEventInt forceProgressionInt = null;
        [SerializeField] private protected AAGameEventFloat decrementProgression = null;
        [SerializeField] private protected AAGameEventInt decrementProgressionInt = null;

        [SerializeField] private protected AAGameEventIntInt initMenuManager = null;

        [SerializeField] private protected AAGameEvent addFeverAmount = null;
        [SerializeField] private protected AAGameEventInt addPoint = null;
        [SerializeField] private protected AAGameEvent onFeverDone = null;
        

        [SerializeField] private protected GlobalBool gameHasStarted = null;
        
        
        /// <summary>
        /// Entry point for the game manager: it hands itself in and then receives all references at
        /// once.
        /// </summary>
        public void DOAwake(IGameManager _iGameManager)
        {
            iGM = _iGameManager;
            DOiT();
        }
       
        /// <summary>
        /// ContextMenu exposes this copy as "DO IT" in the inspector, which lets the references be
        /// pushed again after editing; iGM must already hold a manager from DOAwake.
        /// </summary>
        [ContextMenu("DO IT")]
        void DOiT()
        {
            // Every assignment overwrites the manager's field, including with null when the slot
            // here is left empty.
            iGM.menuManagerSettings = this.menuManagerSettings;
            iGM.colorManager = this.colorManager;
            iGM._currentLevel = this._currentLevel;
            iGM.soUpdateEvent = this.soUpdateEvent;
            iGM.soFixedUpdateEvent = this.soFixedUpdateEvent;
            iGM.onGameManagerStarted = this.onGameManagerStarted;
            iGM.onMainSceneWillBeReload = this.onMainSceneWillBeReload;
            iGM.gameHasStartedEvent = this.gameHasStartedEvent;
            iGM.levelCompletedEvent = this.levelCompletedEvent;
            iGM.gameOverWhyEvent = this.gameOverWhyEvent;
            iGM.incrementProgression = this.incrementProgression;
            iGM.incrementProgressionFloat = this.incrementProgressionFloat;
            iGM.incrementProgressionBool = this.incrementProgressionBool;
            iGM.forceProgression = this.forceProgression;
            iGM.forceProgressionInt = this.forceProgressionInt;
            iGM.decrementProgression = this.decrementProgression;
            iGM.decrementProgressionInt = this.decrementProgressionInt;
            iGM.initMenuManager = this.initMenuManager;
            iGM.addFeverAmount = this.addFeverAmount;
            iGM.addPoint = this.addPoint;
            iGM.onFeverDone = this.onFeverDone;
            // The started flag goes through a setter method rather than a field assignment, unlike
            // every reference above.
            iGM.SetGameHasStartedGB(this.gameHasStarted);
        }


        /// <summary>
        /// Forwards the UI progression-completed notification to the manager's callback.
        /// </summary>
        public void ProgressionCompleted()
        {
            iGM.OnUiProgessionCompletedEventCallback();
        }
        /// <summary>
        /// appel la fonction onClikStart du GM. (Premiere action de la scene)
        /// </summary>
        public void OnClickedStartButton()
        {
            iGM.OnClickedButtonStart();
        }
        /// <summary>
        /// appel la fonction ReloadLevel du GM. (Reload la scene precedente enregistré)
        /// </summary>
        public void OnClickedNextLevelButton()
        {
            iGM.ReloadLevel();
        }
        /// <summary>
        /// Appel la fonction OnFeverTriggered du GM pour lancer le fever
        /// </summary>
        public void OnFeverStart()
        {
            iGM.OnFeverTriggered();
        }

        /// <summary>
        /// Takes the started state as a bool but has no body, so calls to it have no effect.
        /// </summary>
        public void GameHasStarted(bool b)
        {

        }
    }
}
