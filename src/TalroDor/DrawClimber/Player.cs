/*
 * A player-controlled climber that plays the upgrade particle effect matching an upgraded
 * competence's name and can swap its body for a webcam snapshot shown on a canvas. Awake hides the
 * speed effect, marks this body as the player and applies the arms strength skin through
 * base-class methods.
 */
using TalroDor.Internal.SOEvent;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.DrawClimber
{

    [RequireComponent(typeof(AAGameEventString))]
    public class Player : PlayerBase
    {
        [SerializeField] ParticleSystem particleSpeedUpgrade;
        [SerializeField] ParticleSystem particleOfflineEarningsUpgrade;
        [SerializeField] ParticleSystem particleArmsUpgrade;
        [SerializeField] GameObject particleInkUpgrade;

        [SerializeField] protected internal RectTransform canvasTransform;
        [SerializeField] protected internal RectTransform ImageToScale;
        [SerializeField] protected internal RawImage rawImage;

        bool showFace;

        public override void Awake()
        {
            base.Awake();

            particleSpeedUpgrade.gameObject.SetActive(false);
  
            SetIsPlayer(true);
            
            ChangeArmsStrengthSkin();
        }

        public void OnUpgradeCompetence(string _competenceName)
        {
            particleSpeedUpgrade.gameObject.SetActive(false);
            particleOfflineEarningsUpgrade.gameObject.SetActive(false);
            particleArmsUpgrade.gameObject.SetActive(false);
            particleInkUpgrade.SetActive(false);

            // Matching is by case-insensitive substring and the first hit wins, in the order
            // speed, arms or strength, offline, ink. So "OfflineSpeed" lights only the speed
            // effect, and a name that matches none leaves all four effects off.
            if (_competenceName.ToLower().Contains("speed"))
            {
                particleSpeedUpgrade.gameObject.SetActive(true);
                return;
            }

            if (_competenceName.ToLower().Contains("arms") || _competenceName.ToLower().Contains("strength"))
            {
                particleArmsUpgrade.gameObject.SetActive(true);
                // Arms upgrades also reapply the arms strength skin and force the arms to be
                // redrawn.
                ChangeArmsStrengthSkin();
                ForceDrawArmsForUPgradeArmsStrength();
                return;
            }

            if (_competenceName.ToLower().Contains("offline"))
            {
                particleOfflineEarningsUpgrade.gameObject.SetActive(true);
                return;
            }

            if (_competenceName.ToLower().Contains("ink"))
            {
                particleInkUpgrade.SetActive(true);
                return;
            }
        }

        public void ShowWebCamSnapShot(bool show, float scale, OpenCVWebCam openWebCam)
        {
            showFace = show;

            // The two states mirror each other: face mode shows the canvas and the empty collider
            // and hides the body, and the other mode does the reverse.
            if (showFace)
            {
                openWebCam.UpdateRawImage(rawImage);

                canvasTransform.gameObject.SetActive(true);
                // scale sizes the snapshot uniformly; a value of 2 doubles it on every axis.
                ImageToScale.localScale = Vector3.one * scale;

                playerBody.gameObject.SetActive(false);

                emptyCollider.gameObject.SetActive(true);
            }
            else
            {
                canvasTransform.gameObject.SetActive(false);

                playerBody.gameObject.SetActive(true);

                emptyCollider.gameObject.SetActive(false);

            }
        }

    }
}
