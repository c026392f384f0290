using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TalraTia.Tech.Buttons;
using TalraTia.Tech.Items;
using TalraTia.Tool.CalroRexHelper;

namespace TalraTia.Tech.RVModules
{
    /// <summary>
    /// A reward screen shown by RVWrapper: a play picks rewards among the picker's candidates and
    /// grants their pack; a rewarded video, asked for by the button hub's "ButtonRV" group, gives
    /// more. Its opening, closing, rewards and videos are reported to the meta analytics.
    /// </summary>
    public abstract class RVModule : AnalyticsMonoBehaviour, IMetaScopeAnalytics, IMetaCollectorAnalytics, IMetaRVAnalytics
    {
        private const string RVButtonState = "ButtonRV";

        [SerializeField] protected RewardPicker rewardPicker;
        [SerializeField] protected ButtonHub buttonHub;
        [SerializeField] protected float onHideDelay = 0.5f;
        [SerializeField] protected int rewardMultiplier = 3;
        [SerializeField] private RewardedVideoType rvType;

        protected ItemManager itemManager;
        protected List<int> rewardsId = new List<int>();
        protected Pack pack;
        protected List<PackContent> receivedContents;

        private RVModuleState state;
        private bool isVisible;

        public event Action<RVModuleState> OnStateChanged;
        public event Action OnRewardCollected;

        public event MetaViewShowEvent showStateChanged;
        public event PackEvent packCollected;
        public event ItemCollectEvent itemCollected;
        public event RVEvent onRVCompleted;

        /// <summary>
        /// Setting a different state tells the listeners.
        /// </summary>
        public RVModuleState State
        {
            get { return state; }
            protected set
            {
                if (state == value)
                    return;

                state = value;
                OnStateChanged?.Invoke(state);
            }
        }

        public RewardPicker RewardPicker
        {
            get { return rewardPicker; }
        }

        /// <summary>
        /// The pack ids of the last play.
        /// </summary>
        public List<int> PickedRewards
        {
            get { return rewardsId; }
        }

        /// <summary>
        /// The name RVWrapper shows the module by: its class name, as "ChestRoom".
        /// </summary>
        public string ModuleName
        {
            get { return GetType().Name; }
        }

        public bool VisibilityState
        {
            get { return isVisible; }
        }

        public string OpeningSource { get; set; }

        public RewardedVideoType RVType
        {
            get { return rvType; }
            set { rvType = value; }
        }

        protected virtual void Start()
        {
            itemManager = SingletonMB<ItemManager>.Instance;
        }

        /// <summary>
        /// Subclasses release here what they bound in Start.
        /// </summary>
        public virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Turns the module on, with no button shown, in the Idle state.
        /// </summary>
        public virtual void OnShow()
        {
            gameObject.SetActive(true);
            isVisible = true;
            buttonHub.Hide();
            State = RVModuleState.Idle;
            showStateChanged?.Invoke(this);
        }

        /// <summary>
        /// Reports the closing, then turns the module off.
        /// </summary>
        public virtual void OnHide()
        {
            buttonHub.Hide();
            isVisible = false;
            showStateChanged?.Invoke(this);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Picks one reward, any candidate, and starts playing.
        /// </summary>
        public virtual void Play()
        {
            rewardsId = Pick(1, false);
            State = RVModuleState.Playing;
        }

        /// <summary>
        /// Ends the play: the reward is granted and the module hides after onHideDelay.
        /// </summary>
        public virtual void Complete()
        {
            State = RVModuleState.Complete;
            CollectReward();
            StartCoroutine(HideWithDelay(onHideDelay));
        }

        /// <summary>
        /// The pack ids of _count picked candidates. With _unique, candidates already picked since
        /// the last ResetPickedCandidates are skipped.
        /// </summary>
        protected List<int> Pick(int _count, bool _unique)
        {
            return rewardPicker.Pick(_count, _unique).ConvertAll(x => x.id);
        }

        /// <summary>
        /// The reward is the pack of the first picked id and its contents; both are null when
        /// nothing was picked or the pack is unknown.
        /// </summary>
        protected void DefineReward()
        {
            pack = rewardsId.Count > 0 ? itemManager.GetPack(rewardsId[0]) : null;
            receivedContents = pack != null ? pack.contents : null;
        }

        /// <summary>
        /// Grants each item of the reward, _multiplier times its amount, then raises
        /// OnRewardCollected. The state is left as it is; with no reward nothing happens.
        /// </summary>
        protected void CollectReward(int _multiplier = 1)
        {
            DefineReward();
            if (pack == null)
                return;

            foreach (PackContent content in receivedContents)
            {
                Item item = itemManager.GetItem(content.id);
                if (item == null)
                    continue;

                int amount = content.amount * _multiplier;
                item.Collect(amount);
                itemCollected?.Invoke(item.id, pack.id, item.name, amount, ModuleName);
            }
            packCollected?.Invoke(pack.id, pack.name, ModuleName);

            OnRewardCollected?.Invoke();
        }

        protected void DisplayRVButton()
        {
            buttonHub.Show(RVButtonState);
        }

        protected IEnumerator HideWithDelay(float _delay)
        {
            yield return new WaitForSeconds(_delay);
            OnHide();
        }

        /// <summary>
        /// The end of the rewarded video, as the "ButtonRV" button reports it (a ButtonRV shows the
        /// video through CyveBex): a watched video is reported and leads to OnRVCompleted,
        /// otherwise to OnRVFailed.
        /// </summary>
        public void OnRewardedVideoCompleted(bool _watched)
        {
            if (_watched)
            {
                onRVCompleted?.Invoke(this, true);
                OnRVCompleted();
            }
            else
            {
                OnRVFailed();
            }
        }

        protected abstract void OnRVCompleted();

        /// <summary>
        /// By default a video not watched changes nothing: the offer stays.
        /// </summary>
        protected virtual void OnRVFailed()
        {
        }
    }
}
