/*
 * Sound toggle button. It removes its GameObject in Awake when ABTestHandler's USE_SOUNDS is
 * false. Otherwise it shows imageYES while SoundManager.isActivate is on and imageNO while it is
 * off, and each click flips that flag.
 */
using System.Collections;
using System.Collections.Generic;
using TalroDor.DrawClimber;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TalroDor.Internal.Sound;

namespace TalroDor.Sounds
{
    public class ButtonFX : MonoBehaviour
    {
        public GameObject imageYES;
        public GameObject imageNO;

        private void Awake()
        {
            if (!ABTestHandler.instance.USE_SOUNDS)
                Destroy(gameObject);
        }

        private void OnDisable()
        {
            this.StopAllCoroutines();
        }

        /// <summary>
        /// Waits until SoundManager.instance exists, then one more frame, before reading the flag.
        /// If OnDisable stops this wait early, the icons are not set, because Unity does not run
        /// Start again on re-enable.
        /// </summary>
        IEnumerator Start()
        {
            while (SoundManager.instance == null)
                yield return null;

            yield return null;

            this.imageYES.SetActive(SoundManager.isActivate);
            this.imageNO.SetActive(!SoundManager.isActivate);
        }

        public void OnClicked()
        {
            SoundManager.isActivate = !SoundManager.isActivate;

            this.imageYES.SetActive(SoundManager.isActivate);
            this.imageNO.SetActive(!SoundManager.isActivate);
        }
    }
}
