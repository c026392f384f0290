/*
 * Animates a rank display. DOFill tweens the score from SUtil's previous cumulated score to the
 * current one over two seconds. On every tween step it works out the rank and the progress within
 * it, then updates the label, the fill image and the progress text. When the tween completes, it
 * stores the final rank in SUtil and runs the callback. OnClickedStart fades the panel out and
 * then deactivates it.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal {
    public class Progression : MonoBehaviour {
        public CanvasGroup canvasGroupParent;

        public TextMeshProUGUI textRanking;

        public TextMeshProUGUI textRankingProgression;

        public Image fillImage;

        public bool IsEnabled {
            get => canvasGroupParent.gameObject.activeInHierarchy;
            set => canvasGroupParent.gameObject.SetActive (value);
        }

        public int target = 1000;

        public int targetProgression = 200;

        public int cumulatedScore;

        public int rank;

        public float rest;

        public float nextRank;

        public List<float> targets;

        /// <summary>
        /// Points needed to clear rank r on its own: 0 for r of zero or less, else target plus
        /// targetProgression for each rank above 1, so with 1000 and 200, ranks 1, 2 and 3 need
        /// 1000, 1200 and 1400.
        /// </summary>
        private int GetRealTargetForRanking (int r) {
            if (r <= 0) return 0;
            return target + (r - 1) * targetProgression;
        }

        [ContextMenu ("DOFILL")]
        public void DOFill (UnityEngine.Events.UnityAction callback) {
            cumulatedScore = 0;
            rank = 0;
            rest = 0;
            nextRank = 0f;
            targets = new List<float> ();

            var currentRanking = SUtil.currentRanking;

            DOVirtual
                .Float (SUtil.cumulatedScore_previous, SUtil.cumulatedScore, 2f, (float cumulatedScore) => {
                    var i = 1;
                    rest = cumulatedScore;

                    // Subtracts each cleared rank's requirement in turn; with the defaults and a
                    // score of 2500, rest goes 2500, 1500, then 300, which is under 1400, so rank
                    // is 3 and the text shows 300 / 1400.
                    while (true) {
                        targets.Add (GetRealTargetForRanking (i));
                        rest -= GetRealTargetForRanking (i - 1);
                        if (rest >= GetRealTargetForRanking (i)) {
                            i++;
                        } else {
                            rank = i;
                            break;
                        }
                    }

                    textRanking.SetText ("Rank " + rank);

                    // Pulses the label only when the rank changes mid-tween; the local copy stops
                    // later steps at the same rank from retriggering the pulse.
                    if (currentRanking != rank) {
                        textRanking.transform.DOKill ();
                        textRanking.transform.localScale = Vector3.one;
                        textRanking.transform
                            .DOScale (1.2f, 0.1f)
                            .SetLoops (2, LoopType.Yoyo);
                        currentRanking = rank;
                    }

                    nextRank = GetRealTargetForRanking (rank);

                    var fillAmount = rest / nextRank;

                    fillImage.fillAmount = fillAmount;
                    textRankingProgression.SetText (((int) rest).ToString () + " / " + nextRank);
                }).SetEase (Ease.InOutQuad)
                .OnComplete (() => {
                    SUtil.currentRanking = rank;
                    callback.Invoke ();
                });
        }

        public void OnClickedStart () {
            canvasGroupParent.DOFade (0, 1f).OnComplete (() => {
                gameObject.SetActive (false);
            });
        }
    }

}
