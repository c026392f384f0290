/*
 * Base camera component with empty virtual hooks for game events, holding screen size globals for
 * subclasses. Only OnLevelCompleted has logic: it routes to OnSuccess or OnGameOver based on the
 * result flag.
 */
namespace TalroDor.Internal
{
    using EnhancedUI.EnhancedScroller;
    using UnityEngine;

    using Sirenix.OdinInspector;
    using Sirenix.Serialization;
    using UnityEngine.Events;

    public class IMainCameraParent : AAMonoBehaviour
    {

        public Camera mainCamera;
        [SerializeField]
        private protected GlobalFloat screenWidth;
        [SerializeField]
        private protected GlobalFloat screenHeight;
        [SerializeField]
        private protected GlobalFloat screenRatioWidthHeight;
        [SerializeField]
        private protected GlobalFloat screenRatioHeightWidth;

        public virtual void OnGameManagerStarted()
        {

        }
        public virtual void OnGameHasStarted(bool isStarted)
        {

        }

        public virtual void OnFeverStart()
        {

        }

        public virtual void OnFeverEnd()
        {

        }

        /// <summary>
        /// Takes the same int, bool, int arguments that IGameManager passes to levelCompletedEvent;
        /// level and score are not used here.
        /// </summary>
        public virtual void OnLevelCompleted(int level, bool isSucces, int score)
        {
            if (isSucces)
            {
                OnSuccess();
            }
            else
            {
                OnGameOver();
            }
        }

        public virtual void OnGameOver() { }
        public virtual void OnSuccess() { }
        public virtual void OnClickedStartButton()
        {

        }
        public virtual void OnClickedNextButton()
        {
        }
    }
}
