/*
 * Shared base for end-of-level panels. OnLevelCompleted routes to the OnSuccess or OnGameOver
 * override, Start and Setup hide the container and next-level button in play mode, and DoAnimPanel
 * shows the panel with a pop-in scale and opposing slides. Awake, OnSuccess and OnGameOver are
 * empty hooks for subclasses to fill.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sirenix.OdinInspector;
using TalroDor.Internal.Settings.UI;

namespace TalroDor.Internal.UI
{
    public class UIPanelLevelEndInterface : UIPanelInterface
    {
        public UIButtonNextLevel buttonNextLevel;
        public UIBandeauSuccessGameOver uiBandeau;

        public GameObject panelParent;
        
        public virtual void Awake()
        {
            
        }
        
        public virtual void Start()
        {
            if (Application.isPlaying)
            {
                container.Hide();
            }
        }

        public virtual void Setup()
        {
            if (Application.isPlaying)
            {
                if (buttonNextLevel != null)
                {
                    buttonNextLevel.Hide();
                }
        
                container.Hide();
            }
        }
        
        /// <summary>
        /// Only success picks the branch; level and score are not used here.
        /// </summary>
        public void OnLevelCompleted(int level, bool success, int score)
        {
            if (success)
            {
                OnSuccess();
            }
            else
            {
                OnGameOver();
            }
        }
        
        public virtual void OnSuccess()
        {

        }
        
        public virtual void OnGameOver()
        {

        }
        
        public virtual void DoAnimPanel()
        {
            container.Show();
            
            // Only the x scale is read; the parent pops from zero to a uniform scale of that value
            // over 1 s, and OnComplete sets it exactly.
            float scale = panelParent.transform.localScale.x;
            
            panelParent.transform.localScale = Vector3.zero;
		
            panelParent.transform.DOScale(scale, 1).SetEase(Ease.OutElastic).OnComplete(()=>
            {
                panelParent.transform.localScale = scale * Vector3.one;
            });

            
            Vector3 textPosition = uiBandeau.text.transform.localPosition;
            // The text starts 2000 units left and the reflections 2000 right. Each moves back by
            // the same relative amount after a 0.15 s delay, so both end at their saved positions,
            // which OnComplete sets again.
            uiBandeau.text.transform.localPosition += -2000 * Vector3.right;
            uiBandeau.text.transform.DOLocalMoveX(2000, 1)
                .SetRelative()
                .SetEase(Ease.OutBack).SetDelay(0.15f)
                .OnComplete(() => { uiBandeau.text.transform.localPosition = textPosition; });

           
            Vector3 reflectionsPosition = uiBandeau.reflectImagesParent.transform.localPosition;
            uiBandeau.reflectImagesParent.transform.localPosition += 2000 * Vector3.right;
            uiBandeau.reflectImagesParent.transform.DOLocalMoveX(-2000, 1)
                .SetRelative()
                .SetEase(Ease.OutBack).SetDelay(0.15f)
                .OnComplete(() => { uiBandeau.reflectImagesParent.transform.localPosition = reflectionsPosition; });
            

            // The next-level button is shown as the animation starts, not when it ends.
            if (buttonNextLevel != null)
            {
                buttonNextLevel.Show();
            }
        }
    }
}
