/*
 * Draws a row of step icons counting levels toward a bonus, using the current level modulo
 * totalSteps. Each entry in list is one step: earlier steps get a validated icon, and the current
 * step gets a marker and a larger scale. The last entry always carries the bonus colour and icon.
 * Awake destroys the object if the grid bonus setting is off; otherwise it caches the list length
 * and draws once. OnGameManagerStarted shows the bar and redraws it, and OnGameHasStarted hides it
 * when play begins.
 */
using DG.Tweening;
using TalroDor;
using TalroDor.Internal.Settings;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.UI
{
    public class UiGridStepToBonus : AAMonoBehaviour
    {
        [SerializeField]
        private Transform containerBar;
        public GlobalInt totalSteps;
        public GlobalInt currentStep;
        public Text textCurrentLevel1;
    

        public List<UIGridStepToBonusElement> list;

        int count;

        GridBonusSettings settings=> GridBonusSettings.instance;

        void Awake()
        {
            if (!settings.showGridBonus)
            {
                Destroy(gameObject);
                return;
            }

            // count is cached once in play mode, so later list changes are not drawn; outside play
            // mode Setup recounts.
            this.count = this.list.Count;
            // The level argument is not used: Init only calls Setup, which reads CurrentLevel
            // itself.
            Init(CurrentLevel.instance.currentLevel-1);


        }

        public void OnGameManagerStarted()
        {
            containerBar.gameObject.SetActive(true);
            containerBar.localScale = Vector3.one;
            Setup();
        }



        public void Setup()
        {
            var currentLevel = CurrentLevel.instance.currentLevel;

            textCurrentLevel1.text = "关卡 " + currentLevel;

            // With totalSteps 5, level 7 gives step 2 and level 10 gives step 0. A totalSteps of 0
            // makes the modulo throw DivideByZeroException.
            currentStep.value = currentLevel % totalSteps.value;

            var stepsLeft = currentStep.value;

            // Step 0, reached on every multiple of totalSteps, hides the level label.
            if (stepsLeft == 0)
            {
                textCurrentLevel1.gameObject.SetActive(false);
            }
            else
            {
                textCurrentLevel1.gameObject.SetActive(true);
            }

            if (!Application.isPlaying)
                count = list.Count;

            for (int i = 0; i < count; i++)
            {
                var element = list.Get(i);
                element.iconCurrentPosition.gameObject.SetActive(false);
                element.iconValidatedLevel.gameObject.SetActive(false);

                if (element.textBonus)
                {
                    element.textBonus.gameObject.SetActive(false);
                }

                element.imageIconBonus.gameObject.SetActive(false);

                // Only the final element gets colorLastIcon and the bonus icon and text; all
                // others use colorInner.
                if (i < count - 1)
                {
                    element.outline.color = settings.colorOutlines;
                    element.inner.color = settings.colorInner;
                    element.outline.color = settings.colorOutlines;
                    element.imageIconBonus.gameObject.SetActive(false);
                    if (element.textBonus)
                    {
                        element.textBonus.gameObject.SetActive(false);
                    }
                }
                else
                {
                    element.outline.color = settings.colorOutlines;
                    element.inner.color = settings.colorLastIcon;
                    element.outline.color = settings.colorOutlines;
                    element.imageIconBonus.gameObject.SetActive(true);
                    if (element.textBonus)
                    {
                        element.textBonus.gameObject.SetActive(true);
                    }
                    
                }

                // Every element is first reset to scale 0.9 with its icons off, so a redraw clears
                // the previous marks. With step 3, elements 0 and 1 then get the validated icon,
                // element 2 becomes current at 1.3, and later ones stay plain. Step 0 marks none.
                element.transform.localScale = 0.9f * Vector3.one;

                // stepsLeft counts down by one per element. Elements before the current step show as
                // validated, the element at index step-1 is marked current and enlarged, and the
                // rest stay plain.
                if (stepsLeft - 1 > 0)
                {
                    element.iconValidatedLevel.gameObject.SetActive(true);
                }
                else if (stepsLeft - 1 == 0)
                {
                    element.iconCurrentPosition.gameObject.SetActive(true);
                    element.transform.localScale = 1.3f * Vector3.one;
                }

                stepsLeft--;
            }
        }

        public void OnGameHasStarted(bool gameHasStarted)
        {
            if (gameHasStarted)
            {
                // This only hides the bar; it is shown again in OnGameManagerStarted.
                containerBar.gameObject.SetActive(false);
            }
        }

        #region Interface
        public void Init(int currentLevel, int steps = 0)
        {
            Setup();
        }

        public void OnLevelCompleted(int level, bool success, int score)
        {
        }
        #endregion
    }
}
