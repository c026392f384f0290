/*
 * Toggles a top-left grid menu between open and closed. Start closes it at once by hiding every
 * active GridTopLeftElement child and collapsing the grid spacing. Each OnClicked call gathers the
 * active children again, tweens the vertical spacing toward openValue or closeValue, spins the
 * gear image one full turn, and fades the children in or out. isOpen records which state the last
 * click aimed for.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal
{
    public class GridTopLeftSetCanvasOrder : MonoBehaviour
    {
        public GridLayoutGroup grid;
        public bool isOpen = false;
        public Image imageEngrenage;

        /// <summary>
        /// This list is rebuilt on every call, so children turned on or off between clicks are
        /// picked up.
        /// </summary>
        List<GridTopLeftElement> activeElements; 
        
        /// <summary>
        /// The default open value of 8.54 spreads the items apart; the close value of -50.6 makes
        /// them overlap into a stack.
        /// </summary>
        public float openValue = 8.54f;
        public float closeValue = -50.6f;
        
        /// <summary>
        /// Holds the running spacing tween so that a new click can stop it first.
        /// </summary>
        Tweener floatTweener; 
        void Start()
        {
            ForceClose();
        }
        
        void ForceClose()
        {
            GridTopLeftElement[] toClose = GetComponentsInChildren<GridTopLeftElement>();

            activeElements = new List<GridTopLeftElement>();
            
            foreach (var item in toClose)
            {
                if (item.gameObject.activeInHierarchy)
                {
                    activeElements.Add(item);
                }
            }
            
            for (int i = 0; i < activeElements.Count; i++)
            {
                // Items without a CanvasGroup are skipped, so they stay visible.
                if (activeElements[i] != null && activeElements[i].canvasGroup != null)
                {
                    activeElements[i].canvasGroup.alpha = 0;
                    activeElements[i].canvasGroup.interactable = false;
                }
            }

            // Vector2.up times the value sets only the vertical spacing and resets the horizontal
            // spacing to 0.
            grid.spacing = Vector2.up * closeValue;
            isOpen = false;
        }
        
        public void OnClicked()
        {
            // Killing the earlier tween stops two tweens from writing the spacing at the same
            // time.
            if (floatTweener != null)
                floatTweener.Kill(); 
            
            GridTopLeftElement[] elements = GetComponentsInChildren<GridTopLeftElement>();

            activeElements = new List<GridTopLeftElement>();
            
            foreach (var item in elements)
            {
                if (item.gameObject.activeInHierarchy)
                {
                    activeElements.Add(item);
                }
            }

            if (isOpen)
            {
                // The tween starts from the current spacing, so a click during a tween turns back
                // from wherever the grid is; for example, it can run from -20 to -50.6 over 0.3 s.
                floatTweener = DOVirtual.Float(grid.spacing.y, closeValue, 0.3f, DOGridSpacing);
                imageEngrenage.DOKill();
                // LocalAxisAdd adds a full turn to the current angle, so the gear ends where it
                // started; closing spins it the opposite way to opening.
                imageEngrenage.rectTransform.DOLocalRotate(-Vector3.forward * 360, 0.3f, RotateMode.LocalAxisAdd);
                foreach (var item in activeElements)
                {
                    if (item != null && item.canvasGroup != null)
                    {
                        item.canvasGroup.DOKill();
                        item.canvasGroup.DOFade(0, 0.3f);
                        // Interactivity turns off at once, before the fade ends, so items that are
                        // still fading cannot be clicked.
                        item.canvasGroup.interactable = false;
                    }
                }
            }
            else
            {
                floatTweener = DOVirtual.Float(grid.spacing.y, openValue, 0.3f, DOGridSpacing);
                imageEngrenage.DOKill();
                imageEngrenage.rectTransform.DOLocalRotate(Vector3.forward * 360, 0.3f, RotateMode.LocalAxisAdd);
                foreach (var item in activeElements)
                {
                    if (item != null && item.canvasGroup != null)
                    {
                        item.canvasGroup.DOKill();
                        item.canvasGroup.DOFade(1, 0.3f);
                        // Interactivity turns on at once, so items can be clicked while they are
                        // still fading in.
                        item.canvasGroup.interactable = true;
                    }
                }
            }
            // The flag flips as soon as the click is handled, not when the tween ends.
            isOpen = !isOpen;
        }

        /// <summary>
        /// Tween callback; each frame's value becomes the vertical grid spacing.
        /// </summary>
        private void DOGridSpacing(float f)
        {
            grid.spacing = Vector2.up * f;
        }
    }
}
