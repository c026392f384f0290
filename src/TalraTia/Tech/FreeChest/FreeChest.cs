/*
 * Runs a free chest as a rewarded-video module. Play starts the opening animation, and its
 * completion callback collects the base reward. If that reward contains currency, the RV button is
 * offered. A finished video then collects again with the multiplier before the chest hides.
 */
namespace TalraTia.Tech.FreeChest
{
    using UnityEngine;
    using System.Collections;
    using TalraTia.Tech.Items;
    using TalraTia.Tech.RVModules;

    public class FreeChest : RVModule
    {
        [SerializeField]
        private Animator animator;

        [SerializeField]
        private ChestCallback animationCallback;

        protected override void Start()
        {
            this.animationCallback.completeCallback += this.Complete;
            base.Start();
        }

        public override void OnShow()
        {
            base.OnShow();
        }

        public override void Play()
        {
            base.Play();
            this.animator.SetTrigger("OpenIt");
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            this.animationCallback.completeCallback -= this.Complete;
        }

        public override void Complete()
        {
            OnRewardCollected += RewardCollected;
            CollectReward(1);
            // If collecting produced no contents, the handler is removed again rather than left
            // attached.
            if (this.receivedContents == null)
            {
                OnRewardCollected -= RewardCollected;
            }
        }

        protected override void OnRVCompleted()
        {
            OnRewardCollected += RewardCollected;
            CollectReward(rewardMultiplier);
            buttonHub.Hide();
        }

        protected override void OnRVFailed()
        {
            this.animator.SetTrigger("Delete");
        }

        private void RewardCollected()
        {
            // The handler removes itself first, so each subscription handles exactly one
            // collection.
            OnRewardCollected -= RewardCollected;
            bool _currencyExists = receivedContents.Exists(item => itemManager.GetItem(item.id) is Currency);
            // A second pass, after the multiplied video, finds State already Complete and hides. A
            // first pass with currency marks the module Complete and offers the video instead.
            if (this.State == RVModuleState.Complete || !_currencyExists)
            {
                StartCoroutine(HideWithDelay(0.5f));
            }
            else
            {
                this.State = RVModuleState.Complete;
                DisplayRVButton();
            }
        }

        public void TurnDownRV()
        {
            // Declining resets the state to Playing and plays the Delete trigger. It then waits
            // onHideDelay before starting a 1.5 second hide.
            this.State = RVModuleState.Playing;
            this.OnRVFailed();
            this.StartCoroutine(this.WaitAndHideChest());
        }

        private IEnumerator WaitAndHideChest()
        {
            yield return new WaitForSeconds(this.onHideDelay);
            StartCoroutine(HideWithDelay(1.5f));
        }
    }
}
