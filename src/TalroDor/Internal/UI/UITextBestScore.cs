/*
 * Shows the best score next to a crown. The group starts transparent with both parts off, and is
 * revealed on game-manager start only when a best score above zero exists. At level end the shown
 * value becomes the larger of the stored best and that level's score. When displayTextScore is
 * off, Awake destroys the whole object, so the later methods never run on it.
 */
using DG.Tweening;
using TalroDor.Internal.Settings.UI;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace TalroDor.Internal.UI
{
    public class UITextBestScore : MonoBehaviour
    {
        [SerializeField]
        private GlobalInt bestScore;

        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private TextMeshProUGUI textBestScore;
        [SerializeField] private Image imageCrown;

        [SerializeField] private GlobalBool displayTextScore;
        MenuManagerSettings settings => MenuManagerSettings.instance;

        public void Awake()
        {
            if (!displayTextScore.Get())
            {
                transform.DOKill();
                Destroy(gameObject);
                return;
            }

            canvasGroup.blocksRaycasts = false;
            canvasGroup.interactable = false;
            canvasGroup.alpha = 0f;
            textBestScore.gameObject.SetActive(false);
            imageCrown.gameObject.SetActive(false);
        }

        private void Start()
        {
            OnGameManagerStarted();
        }

        public void OnGameManagerStarted()
        {
            // A stored best of 0 or less hides the text and crown.
            if(bestScore.Get() > 0)
            {
                canvasGroup.alpha = 1f;
                textBestScore.gameObject.SetActive(true);
                imageCrown.gameObject.SetActive(true);
                textBestScore.SetText(bestScore.Get().ToString());
            }else
            {
                canvasGroup.alpha = 0f;
                textBestScore.gameObject.SetActive(false);
                imageCrown.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// On success the group turns transparent, but the text still updates. With a stored best
        /// of 120, a score of 150 shows 150 and a score of 90 keeps 120. The stored best is not
        /// written here.
        /// </summary>
        public void OnLevelCompleted(int level, bool isSuccess, int score)
        {
            if (isSuccess)
            {
                canvasGroup.alpha = 0f;
            }

            var bestScoreToShow = Math.Max(bestScore.Get(), score);

            textBestScore.SetText(bestScoreToShow.ToString());
        }

        public void OnGameStarted(bool isStarted)
        {
            print("best score on game started");
            if (isStarted)
            {
                transform.SetAndDoScaleX(1, 0, 0.3f);
            }
            else
            {
                transform.SetAndDoScaleX(0, 1, 0.5f, 1.2f);
            }
        }
    }
}
