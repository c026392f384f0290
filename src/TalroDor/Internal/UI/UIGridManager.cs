/*
 * Drives a segmented progress bar. Init shows the first `steps` pooled grid elements and copies
 * them into list, and every later call works on that list only. Increment, ForceProgression and
 * DecrementProgression share one loop. It activates elements below currentStep, resets the rest to
 * default, shifts canvas sorting orders and pops the newest element. When currentStep reaches
 * list.Count, SetCompleted blocks further increments and plays staggered pulses over the end
 * rounds and every element, and progressionCompletedEvent is raised. Colors are read from the
 * MenuManagerSettings singleton on every property access, and Init calls Setup, so each
 * re-initialisation reapplies them.
 */
using System.Collections.Generic;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.SOEvent;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.UI
{
    public class UIGridManager : UIProgression
    {
        /// <summary>
        /// With SetRelative this is added to the current scale, so a pulse from 1 goes to 1.25 and
        /// back; in the private DOScale helper it is an absolute size instead.
        /// </summary>
        private const float tweenScale = .25f;
        private const float tweenDuration = .12f;
        /// <summary>
        /// Stagger step: element i starts its pulse after tweenDelay * (i + 1), so the third
        /// element (i = 2) waits 0.18 s.
        /// </summary>
        private const float tweenDelay = .06f;

        /// <summary>
        /// Pool of every element placed in the scene; Init hides those at index steps and above.
        /// </summary>
        [SerializeField]private List<GridProgressionElement> gridProgressionElements;
        /// <summary>
        /// Active elements for the current level, rebuilt by Init; all progression indices refer to
        /// this list, not to the pool.
        /// </summary>
        [SerializeField]private List<GridProgressionElement> list;
        /// <summary>
        /// Raised with the perfect flag on each Increment that is not blocked by completion, before
        /// currentStep changes.
        /// </summary>
        public AAGameEventBool OnGridProgressionStepCompleted;
        
        public Image imageRoundLeft, imageRoundLeftBorder, imageRoundRight, imageRoundRightBorder, imageLineBackground;
        public TextMeshProUGUI textCurrentLevel, textNextLevel;
        public GridLayoutGroup gridLayoutGroup;
        
        private MenuManagerSettings settings => MenuManagerSettings.instance;
        private Color colorLineBackground => settings.progressBarGridSettings.colorLineBackground;
        private Color colorCircleStart => settings.progressBarGridSettings.colorCircleStart;
        private Color colorOutlineStart => settings.progressBarGridSettings.colorCircleOutlineStart;
        private Color colorCircle => settings.progressBarGridSettings.colorCircle;
        private Color colorOutline => settings.progressBarGridSettings.colorCircleOutline;

        /// <summary>
        /// Also paints the line of every pooled element, hidden ones included. The left round takes
        /// the start colors and the right round the plain ones until SetCompleted gives the right
        /// round the start colors too.
        /// </summary>
        public override void Setup()
        {
            base.Setup();
            imageLineBackground.color = colorLineBackground;
            foreach (var e in gridProgressionElements) e.imageLineBackground.color = colorLineBackground;

            imageRoundLeft.color = colorCircleStart;
            imageRoundLeftBorder.color = colorOutlineStart;
            imageRoundRight.color = colorCircle;
            imageRoundRightBorder.color = colorOutline;
        }

        public void SetColorRoundLeft(Color c)
        {
            imageRoundLeft.color = c;
        }
        public void SetColorRoundRight(Color c)
        {
            imageRoundRight.color = c;
        }

        public override void OnGameHasStarted(bool gameHasStarted)
        {
            base.OnGameHasStarted(gameHasStarted);
            // When the game starts, each active element's locked fill pulses once to 1.25 and
            // back, with the same stagger SetCompleted uses.
            if (gameHasStarted)
            {
                for (var i = 0; i < list.Count; i++)
                {
                    list[i].SetDefault();
                    // Killing running tweens and resetting the scale first keeps a repeated start
                    // from stacking relative scales.
                    list[i].imageFillLOCKED.transform.DOKill();
                    list[i].imageFillLOCKED.transform.localScale = Vector3.one;
                    list[i].imageFillLOCKED.transform.DOScale(tweenScale, tweenDuration)
                        .SetRelative().SetDelay(tweenDelay * (i + 1)).SetLoops(2, LoopType.Yoyo);
                }
            }
        }

        /// <summary>
        /// steps defaults to 0, which leaves list empty, so any later Increment reaches currentStep
        /// &gt;= 0 and completes at once. Example: with a pool of 5 and steps = 3, elements 0 to 2
        /// are shown and listed, while 3 and 4 are hidden.
        /// </summary>
        public override void Init(int currentLevel, int steps = 0)
        {
            base.Init(currentLevel, steps);
            Setup();
            textCurrentLevel.SetText(currentLevel.ToString());
            textNextLevel.SetText((currentLevel+1).ToString());
            list = new List<GridProgressionElement>();
            for (var i = 0; i < gridProgressionElements.Count; i++)
            {
                // Every pooled element is reset, so element state from a previous level does not
                // carry into the new list.
                gridProgressionElements[i].SetDefault();
                gridProgressionElements[i].gameObject.SetActive(i < steps);
                if (i < steps)
                {
                    list.Add(gridProgressionElements[i]);
                }
            }
        }

        /// <summary>
        /// Pop-in for a newly activated element: the scale jumps to zero, grows to 0.25, then
        /// settles at 1, taking 0.12 s per leg.
        /// </summary>
        private void DOScale(Transform t)
        {
            t.DOKill();
            t.localScale = Vector3.zero;
            t.DOScale(tweenScale, tweenDuration).OnComplete(() =>
            {
                t.DOScale(1f, tweenDuration);
            });
        }
        
        /// <summary>
        /// Jumps straight to a given step. Elements already in their target state are left alone,
        /// so only newly activated ones get the pop and the sorting changes. Ignored once
        /// completed.
        /// </summary>
        public override void ForceProgression(int currentProgressionInt)
        {
            if (completed)
            {
                return;
            }
            
            currentStep = currentProgressionInt;
            if (steps < 0)
            {
                currentStep = 0;
            }

            // Elements below currentStep are shown activated and the rest default; for currentStep
            // = 2 and four elements, 0 and 1 activate while 2 and 3 reset.
            for (var i = 0; i < list.Count; i++)
            {
                if (i < currentStep)
                {
                    if (list[i].state != GridProgressionElement.STATE.ACTIVATED)
                    {
                        list[i].SetActivated();
                        // Activating element i puts the next element at sorting order 0 and the
                        // one after it at 1. Both checks compare against Count - 1, so the last
                        // element is never re-sorted: with five elements and i = 2, element 3 gets
                        // 0 and element 4 is skipped.
                        if (i + 1 < list.Count - 1)
                        {
                            list[i + 1].myCanvas.sortingOrder = 0;
                        }

                        if (i + 2 < list.Count - 1)
                        {
                            list[i + 2].myCanvas.sortingOrder = 1;
                        }

                        // Only the element for the newest step pops, even when several activate in
                        // the same call.
                        if (i == currentStep - 1)
                        {
                            DOScale(list[i].imageFillUNLOCKED.transform);
                        }
                    }
                }
                else
                {
                    if (list[i].state != GridProgressionElement.STATE.DEFAULT)
                    {
                        list[i].SetDefault();
                    }
                }
            }

            // SetCompleted runs before the event is raised, so listeners already see completed as
            // true.
            if (currentStep >= list.Count)
            {
                SetCompleted();
                progressionCompletedEvent.Raise();
            }
        } 

        /// <summary>
        /// The cast truncates toward zero, so 1.9 removes one step.
        /// </summary>
        public override void DecrementProgression(float amount)
        {
            DecrementProgression((int) amount);
        }
        
        /// <summary>
        /// Lowers currentStep and reruns the same loop, so elements at or above the new step return
        /// to default.
        /// </summary>
        public override void DecrementProgression(int amount)
        {
            currentStep -= amount;
            for (var i = 0; i < list.Count; i++)
            {
                if (i < currentStep)
                {
                    if (list[i].state != GridProgressionElement.STATE.ACTIVATED)
                    {
                        list[i].SetActivated();
                        if (i + 1 < list.Count - 1)
                        {
                            list[i + 1].myCanvas.sortingOrder = 0;
                        }

                        if (i + 2 < list.Count - 1)
                        {
                            list[i + 2].myCanvas.sortingOrder = 1;
                        }

                        if (i == currentStep - 1)
                        {
                            DOScale(list[i].imageFillUNLOCKED.transform);
                        }
                    }
                }
                else
                {
                    if (list[i].state != GridProgressionElement.STATE.DEFAULT)
                    {
                        list[i].SetDefault();
                    }
                }
            }

            if (currentStep >= list.Count)
            {
                SetCompleted();
                progressionCompletedEvent.Raise();
            }
        } 

        public override void Increment()
        {
            Increment(false);
        }

        /// <summary>
        /// Returns without raising anything once completed.
        /// </summary>
        public override void Increment(bool isPerfect)
        {
            if (completed)
            {
                return;
            }
            
            OnGridProgressionStepCompleted.Raise(isPerfect);
            currentStep += 1;
            for (var i = 0; i < list.Count; i++)
            {
                if (i < currentStep)
                {
                    if (list[i].state != GridProgressionElement.STATE.ACTIVATED)
                    {
                        list[i].SetActivated();
                        if (i + 1 < list.Count - 1)
                        {
                            list[i + 1].myCanvas.sortingOrder = 0;
                        }

                        if (i + 2 < list.Count - 1)
                        {
                            list[i + 2].myCanvas.sortingOrder = 1;
                        }

                        if (i == currentStep - 1)
                        {
                            DOScale(list[i].imageFillUNLOCKED.transform);
                        }

                        // The star goes only on the element for the step just reached, and only
                        // for a perfect step.
                        if (isPerfect && i == currentStep - 1)
                        {
                            list[i].ActivateStar(isPerfect);
                        }
                    }
                }
                else
                {
                    if (list[i].state != GridProgressionElement.STATE.DEFAULT)
                    {
                        list[i].SetDefault();
                    }
                }
            }

            if (currentStep >= list.Count)
            {
                SetCompleted();
                progressionCompletedEvent.Raise();
            }
        } 
        
        private void DOListUpdateLogic()
        {
        }

        /// <summary>
        /// A successful level end marks the bar complete and plays the completion pulses, but does
        /// not raise progressionCompletedEvent.
        /// </summary>
        public override void OnLevelCompleted(int level, bool success, int score)
        {
            if (success)
            {
                SetCompleted();
            }
        }
        
        /// <summary>
        /// Setting completed makes Increment and ForceProgression return early. The left round
        /// pulses at once and element i's border after tweenDelay * (i + 1). The right round pulses
        /// after tweenDelay * list.Count, the same delay as the last element: with four elements
        /// both start at 0.24 s.
        /// </summary>
        public void SetCompleted()
        {
            completed = true;
            imageRoundLeft.transform.DOKill();
            imageRoundLeft.transform.localScale = Vector3.one;
            imageRoundLeft.transform.DOScale(tweenScale, tweenDuration).SetRelative().SetDelay(0f).SetLoops(2, LoopType.Yoyo);
            for (var i = 0; i < list.Count; i++)
            {
                list[i].SetActivated();
                list[i].imageBorderUNLOCKED.transform.DOKill();
                list[i].imageBorderUNLOCKED.transform.localScale = Vector3.one;
                list[i].imageBorderUNLOCKED.transform.DOScale(tweenScale, tweenDuration)
                    .SetRelative().SetDelay(tweenDelay * (i+1)).SetLoops(2, LoopType.Yoyo);
            }

            imageRoundRight.transform.DOKill();
            imageRoundRight.transform.localScale = Vector3.one;
            imageRoundRight.transform.DOScale(tweenScale, tweenDuration).SetRelative().SetDelay(tweenDelay * list.Count).SetLoops(2, LoopType.Yoyo);
            imageRoundRight.color = colorCircleStart;
            imageRoundRightBorder.color = colorOutlineStart;
        }
    }
}
