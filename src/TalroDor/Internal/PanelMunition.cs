/*
 * Shows the player's remaining munition as a row of pooled icons. Awake either removes the panel
 * when the settings disable it, or tops the pool up to poolCount and hides every icon. Init then
 * activates the first count icons, each DOUseOneMunition call hides the front one, and the empty
 * event fires when the last one is used. The canvas group stays transparent until OnGameStarted
 * fades it in, and OnLevelCompleted fades it out.
 */
using System;
using System.Collections.Generic;
using TalroDor.DrawClimber;
using TalroDor.Internal.SOEvent;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DOTween = DG.Tweening.DOTween;

namespace TalroDor.Internal
{
    public class PanelMunition : MonoBehaviour
    {
        public PanelMunitionSettings settings;
        [SerializeField] List<MunitionItem> listMunitionPooled;
        [SerializeField] List<MunitionItem> listMunitionCurrent;
        public AAGameEvent panelMunitionEmptyEvent;
        
        [SerializeField] CanvasGroup canvasGroup;

        private bool resetDone = false;
        
        public bool canUseMunition { get { return listMunitionCurrent.Count > 0; } }


        void Awake()
        {
            if (!settings.usePanelMunition)
            {
                Destroy(gameObject);
                return;
            }
            
            // Negative when the pool already holds more than poolCount, in which case the loop is
            // skipped. With 5 prefilled items and a poolCount of 20, 15 copies are added under
            // this RectTransform.
            int missingCount = settings.poolCount - listMunitionPooled.Count;
            for (int i = 0; i < missingCount; i++)
            {
                listMunitionPooled.Add(
                    Instantiate(settings.itemPrefab, GetComponent<RectTransform>(), false)
                );
            }

            foreach (var item in listMunitionPooled)
            {
                item.gameObject.SetActive(false);
            }
            
            canvasGroup.alpha = 0.0f;
        }
        
        public void Init(int count)
        {

            // Because resetDone is cleared after this Reset, the next Reset after any Init always
            // hides the icons again, while repeated Resets without an Init do nothing.
            Reset();
            
            resetDone = false;

            listMunitionCurrent = new List<MunitionItem>();

            listMunitionCurrent.Capacity = count;

            // count must not exceed the pool size, or listMunitionPooled[i] throws.
            for (int i = 0; i < count; i++)
            {
                listMunitionCurrent.Add(listMunitionPooled[i]);
                listMunitionPooled[i].gameObject.SetActive(true);
            }
            
            // Ordering by sibling index makes index 0 the first icon in the hierarchy, so munition
            // is used from that end.
            listMunitionCurrent.Sort((p, q) => p.transform.GetSiblingIndex().CompareTo(q.transform.GetSiblingIndex()));
        }

        public void Reset()
        {

            if (!resetDone)
            {
             
                resetDone = true;
                foreach (var item in listMunitionPooled)
                {
                    item.gameObject.SetActive(false);
                }
            
                listMunitionCurrent = new List<MunitionItem>();
            }
        }

        public void DOUseOneMunition()
        {

            if (canUseMunition)
            {
                
                listMunitionCurrent[0].gameObject.SetActive(false);
                listMunitionCurrent.RemoveAt(0);
                
                // Raised only on the use that empties the list; calls on an already empty list
                // change nothing.
                if (!canUseMunition)
                {
                    panelMunitionEmptyEvent.Raise();
                }

            }
            
        }


        public void OnLevelCompleted(int level, bool success, int score)
        {
            // Killing the running tweens stops a fade-in still in progress from fighting this
            // fade-out.
            canvasGroup.DOKill();
            canvasGroup.DOFade(0.0f, 0.5f);
        }

        public void OnGameStarted(bool isStarted)
        {
            
            if (isStarted)
            {
                canvasGroup.DOKill();
                canvasGroup.alpha = 0.0f;
                canvasGroup.DOFade(1.0f, 0.5f);

                for (int i = 0; i < listMunitionCurrent.Count; i++)
                {
                    listMunitionCurrent[i].transform.SetScale(0.0f);
                    // Staggers each icon's 0.25 s scale-up by 0.1 s: with five icons, the last one
                    // starts at 0.4 s and ends at 0.65 s.
                    listMunitionCurrent[i].transform.DOScale(1.0f, 0.25f).SetDelay(0.1f * i);
                }
            }
            
        }
        
        public void OnGameManagerStarted()
        {
            
        }

        public void OnGridStepCompleted(bool isPerfect)
        {
            print("TODO");
        }

        public void OnMainSceneWillBeReloaded()
        {
            Reset();
        }
    }
}
