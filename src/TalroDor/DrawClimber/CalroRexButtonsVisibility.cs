/*
 * Controls which lobby buttons (shop, free chest, WOF, quests, level selector) and the YSZCPanel
 * are shown, based on the current level and A/B test flags. Awake subscribes a first scene-change
 * handler that hides every button while the level is 1 or lower. Once a change happens at a higher
 * level, that handler swaps itself for a second scene-change handler and a sceneLoaded handler,
 * both of which run OnGameManagerStarted. OnGameStarted(true) hides everything again when play
 * begins, and OnDestroy removes all three subscriptions.
 */
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using UnityEngine;
using UnityEngine.SceneManagement;
using TalraTia.Tool.Shop;

namespace TalroDor.DrawClimber
{
    public class CalroRexButtonsVisibility : MonoBehaviour
    {
        #region Serialized

        [SerializeField] private CurrentLevel _currentLevel;

        [SerializeField] private ShopButton _shopButton;
        public GameObject YSZCPanel;
        [SerializeField] private FreeChestButton _freeChestButton;
        [SerializeField] private ButtonWOF _buttonWOF;
        [SerializeField] private QuestsButton _questsButton;
        [SerializeField] private LevelSelectorButton _levelSelectorButton;

        #endregion Serialized

        #region Unity Cycle
        
        private void Awake()
        {
            // Runs the level check on every active-scene change until the level is above 1.
            SceneManager.activeSceneChanged += SceneManagerOnactiveSceneChanged;
            _shopButton.DOEnableCanvas();
            _questsButton.DOEnableCanvas();
            _levelSelectorButton.DOEnableCanvas();
        }
        
        private void OnDestroy()
        {
            // Removing a handler that was never added leaves a C# event unchanged, so all three
            // can be removed whatever stage was reached.
            SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged;
            SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged2;
            SceneManager.sceneLoaded -= SceneManagerOnsceneLoaded;
        }
        
        #endregion
        
        #region Private

        private void SceneManagerOnactiveSceneChanged(Scene arg0, Scene arg1)
        {
            if (_shopButton)
            {
                _shopButton.DOEnableCanvas();
            }
            if (_questsButton)
            {
                _questsButton.DOEnableCanvas();
            }
            if (_levelSelectorButton)
            {
                _levelSelectorButton.DOEnableCanvas();
            }
            // At level 1 or below every button is hidden and this handler stays subscribed, so the
            // check repeats on the next scene change.
            if (_currentLevel.currentLevel <= 1)
            {
                if (_shopButton)
                {
                    _shopButton.HideButton();
                }

                if (_freeChestButton)
                {
                    _freeChestButton.HideButton();
                }

                if (_buttonWOF)
                {
                    _buttonWOF.HideButton();
                }
                
                if (_questsButton)
                {
                    _questsButton.HideButton();
                }
                if (_levelSelectorButton)
                {
                    _levelSelectorButton.HideButton();
                }
            }
            else
            {
                // Unsubscribing this handler means the switch happens only once. Removing the
                // second handler before adding it keeps it from being subscribed twice. It is also
                // called directly, so the buttons update for this change without waiting for the
                // next event.
                SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged;
                SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged2;
                SceneManagerOnactiveSceneChanged2(arg0, arg1);
                SceneManager.activeSceneChanged += SceneManagerOnactiveSceneChanged2;
                SceneManager.sceneLoaded += SceneManagerOnsceneLoaded;

                gameObject.SetActive(true);
            }
        }

        private void SceneManagerOnsceneLoaded(Scene arg0, LoadSceneMode arg1)
        {
            OnGameManagerStarted();
        }

        private void SceneManagerOnactiveSceneChanged2(Scene arg0, Scene arg1)
        {
            OnGameManagerStarted();
        }

        /// <summary>
        /// Each button is tested with Unity's object check, so unassigned or destroyed buttons are
        /// skipped. The shop needs a level above 1; free chest and WOF also need testingMeta;
        /// quests also need QUESTS; the level selector needs UI_LEVEL_MANAGER and level 5 or
        /// higher. At level 3 with all flags on, the first four show and the level selector is
        /// hidden.
        /// </summary>
        public void OnGameManagerStarted()
        {
            gameObject.SetActive(true);
            YSZCPanel.SetActive(true);

            if (_shopButton)
            {
                if (_currentLevel.currentLevel > 1)
                {
                    _shopButton.ShowButton();
                }
                else
                {
                    _shopButton.HideButton();
                }
            }

            if (_freeChestButton)
            {
                if (ABTestHandler.instance.testingMeta && _currentLevel.currentLevel > 1)
                {
                    _freeChestButton.ShowButton();
                }
                else
                {
                    _freeChestButton.HideButton();
                }
            }

            if (_buttonWOF)
            {
                if (ABTestHandler.instance.testingMeta && _currentLevel.currentLevel > 1)
                {
                    _buttonWOF.ShowButton();
                }
                else
                {
                    _buttonWOF.HideButton();
                }
            }
            
            if (_questsButton)
            {
                if (ABTestHandler.instance.QUESTS && _currentLevel.currentLevel > 1)
                {
                    _questsButton.ShowButton();
                }
                else
                {
                    _questsButton.HideButton();
                }
            }
            if (_levelSelectorButton)
            {
                if (ABTestHandler.instance.UI_LEVEL_MANAGER && _currentLevel.currentLevel >= 5)
                {
                    _levelSelectorButton.ShowButton();
                }
                else
                {
                    _levelSelectorButton.HideButton();
                }
            }
            // After showing or hiding, the shop and quests canvases are enabled again; the level
            // selector's canvas is not touched here.
            gameObject.SetActive(true);
            if (_shopButton)
                _shopButton.DOEnableCanvas();
            if (_questsButton)
                _questsButton.DOEnableCanvas();
        }
        
        /// <summary>
        /// Only true has an effect: the panel and all five buttons are hidden. False leaves them as
        /// they are.
        /// </summary>
        public void OnGameStarted(bool isStarted)
        {
            if (isStarted)
            {
                YSZCPanel.SetActive(false);
                if (_shopButton)
                {
                    _shopButton.HideButton();
                }

                if (_freeChestButton)
                {
                    _freeChestButton.HideButton();
                }

                if (_buttonWOF)
                {
                    _buttonWOF.HideButton();
                }
                
                if (_questsButton)
                {
                    _questsButton.HideButton();
                }
                if (_levelSelectorButton)
                {
                    _levelSelectorButton.HideButton();
                }
            }
        }

        #endregion Private
    }
}
