/*
 * Shows the item-unlocked popup: a localized title, a fanfare, spinning radial images, a 3D
 * preview of the item placed under objectToShowParent, and a panel ad through YuansRect. On Start
 * it registers its container and itself with the PanelNewItemUnlockedControllerSO singleton, which
 * opens the container and hands over the preview. Close undoes this by destroying the preview,
 * closing the ad, hiding the container and raising the close event.
 */
using System.Collections.Generic;
using TalroDor.DrawClimber;
using TalroDor.Internal.Localization;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Sound;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CyveBexSdk.Internal.CrossPromo;
using Debug = System.Diagnostics.Debug;

namespace TalroDor.Internal
{
    public class PanelNewItemUnlocked : MonoBehaviour
    {

        [SerializeField] private Text text;
        [SerializeField] private GameObject container;
        [SerializeField] private PanelNewItemUnlockedControllerSO controller;
        [SerializeField] private GameObject containerGO;

        [SerializeField] List<Image> radialImages;
        [SerializeField] Transform objectToShowParent;
        [SerializeField] AAGameEvent OnCloseUnlockPopup;

        [SerializeField] private GameObject instantiateObjectToShow;

        void _Awake()
        {
            // Runs from Start, after the controller's Awake has set instance for objects loaded
            // together; without a controller, the lines below throw.
            controller = PanelNewItemUnlockedControllerSO.instance;
            containerGO.SetActive(false);
            controller.myGameObject = container;
            controller.panelNewItemUnlocked = this;
        }

        void Start()
        {
            _Awake();
            
            controller.myGameObject = container;
            controller.panelNewItemUnlocked = this;

        }

        // Call this method to show the panel with the attribut name of an item.
        public void Show(Transform objectToShow, ITEM_TYPE itemType)
        {
            // The item type's name, upper-cased, is the translation key. The result is upper-cased
            // again, and its underscores become spaces below.
            var itemTypeUnlockedResult =  AALocalizationManager.Translate(itemType.ToString().ToUpper()).ToUpper();
            var unlockedResult = AALocalizationManager.Translate("UNLOCKED!").ToUpper();
            
            text.text = $"{itemTypeUnlockedResult.Replace("_", " ")} {unlockedResult}";
            instantiateObjectToShow = objectToShow.gameObject;

            SoundManager.PlayFX("SOUND FANFARE");
            
            for (var i = 0; i < radialImages.Count; i++)
            {
                var image = radialImages[i];
                
                // Killing and resetting each image first keeps repeated Show calls from stacking
                // spins. Image i turns a full circle every 5 + 3i seconds (5, 8, 11 s), looping
                // forever at constant speed.
                image.transform.DOKill();
                image.transform.rotation = Quaternion.identity;
                
                image.transform.DORotate(360 * Vector3.forward, 5 + 3 * i, RotateMode.FastBeyond360)
                    .SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
            }
            
            
            if (objectToShow)
            {
                // Reparents without keeping the world position, then zeroes the local position and
                // rotation and multiplies the current local scale by 100.
                objectToShow.SetParent(objectToShowParent, false);
                
                objectToShow.localPosition = Vector3.zero;
                objectToShow.localEulerAngles = Vector3.zero;
                objectToShow.localScale *= 100.0f;
            }

            YuansRect.Instance.ShowYuans(PanelType.UnLockItemPanel);
        }

        public void Close()
        {
            if (instantiateObjectToShow)
            {
                Destroy(instantiateObjectToShow);
            }
            
            YuansRect.Instance.CloseYansAd();

            containerGO.SetActive(false);
            OnCloseUnlockPopup.Raise();
            
            // Passes true, whereas the controller's ActiveContainer passes false when the popup
            // opens.
            ResizeCrossPromo.PushItemEvent?.Invoke(true);
            
        }
    }
}
