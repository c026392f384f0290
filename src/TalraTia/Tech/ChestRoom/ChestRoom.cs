/*
 * An RV module for a key-and-chest minigame. OnShow lays out the keys and chests, shows the best
 * reward and hooks the static delegates. A chest that spends a key through OnUseKey gets one
 * picked reward and opens. Complete, reached through OnAskForReward, resolves the pack and shows
 * it, and the reward is collected once ChestHidder raises OnTriggerItemAnimator. After the last
 * key, the RV button offers more keys, or the continue button appears if no chests remain.
 */
using TalraTia.Tech.Items;
using TalraTia.Tech.RVModules;
using UnityEngine;
using System.Linq;
using EasyMobile;
using TalroDor.Internal.SOEvent;
using TalroDor.DrawClimber;

namespace TalraTia.Tech.ChestRoom
{
    public class ChestRoom : RVModule
    {
        [Space]
        public ChestArea chestArea;
        public KeyArea keyArea;
        public BestRewardArea bestRewardArea;

        [Space]
        public int keysNumber = 3;
        public int chestsNumber = 9;

        private Chest currentChest;

        /// <summary>
        /// False from the time a key is spent until RewardCollected, so taps on other chests are
        /// ignored while a chest is being revealed.
        /// </summary>
        private bool canUse = false;
        public delegate void UseKey(Chest _chest);
        /// <summary>
        /// These static delegates let any chest reach the room without a reference. They are
        /// attached in OnShow and detached in OnHide, so a second OnShow without an OnHide in
        /// between would attach the handlers twice.
        /// </summary>
        public static UseKey OnUseKey;
        public delegate void AskForReward();
        public static AskForReward OnAskForReward;

        public delegate void TriggerItemAnimator();
        public static TriggerItemAnimator OnTriggerItemAnimator;


        [SerializeField] AAGameEvent onClickedNextLevelButton;

        public override void OnShow()
        {
            base.OnShow();

            keyArea.SetKeys(keysNumber);
            chestArea.FillGrid(chestsNumber);
            ItemManager itemManager = SingletonMB<ItemManager>.Instance;
            Pack bestPack = itemManager.GetPack(rewardPicker.BestReward.id);
            bestRewardArea.SetUp(bestPack.image, bestPack.color);

            rewardPicker.ResetPickedCandidates();

            OnUseKey += UseAKey;
            OnAskForReward += Complete;

            canUse = true;
        }

        public void UseAKey(Chest _chest)
        {
            if (canUse && keyArea.UseAKey())
            {
                canUse = false;

                currentChest = _chest;
                Play();
            }
        }

        public override void Play()
        {
            int maxSkinsCount;
            int unlockedSkinCount = SingletonMB<TalraTia.Tool.Shop.Shop>.Instance.ChestRoomSkinsUnlocked(out maxSkinsCount);

            // The best prize is forbidden while the player is one skin short of the maximum and
            // fewer than 6 candidates have been picked, or while at least one skin is unlocked and
            // fewer than 3 have been picked. Example: with 10 skins, 9 unlocked and 4 picked, it
            // is forbidden; with 2 unlocked and 4 picked, it is allowed.
            rewardPicker.ForbidBestPrice =
                ((unlockedSkinCount == (maxSkinsCount - 1) && rewardPicker.AlreadyPickedCandidates.Count < 6) ||
                (unlockedSkinCount > 0 && rewardPicker.AlreadyPickedCandidates.Count < 3));

            rewardsId = Pick(1, true);
            State = RVModuleState.Playing;
            currentChest.OpenChest();
        }

        public override void Complete()
        {
            DefineReward();

            // With no pack, the spent key still counts, and the flow goes straight to
            // RewardCollected without showing any content.
            if (pack == null)
            {
                Debug.LogError("You didn't put enough items in your config. Please put at least " + chestsNumber + " items in it.");
                RewardCollected();
                return;
            }

            // Attached here and detached in UseItemAnimator, so each Complete leads to exactly one
            // collection when the delegate is raised.
            OnTriggerItemAnimator += UseItemAnimator;

            // A pack with several contents shows -1 as its amount; a single-content pack shows the
            // amount of its one received content.
            if (pack.contents.Count > 1)
                currentChest.ShowContent(pack.image, pack.color, -1);
            else
                currentChest.ShowContent(pack.image, pack.color, receivedContents[0].amount);
        }

        public void UseItemAnimator()
        {
            OnTriggerItemAnimator -= UseItemAnimator;
            CollectReward();
            RewardCollected();
        }

        private void RewardCollected()
        {
            canUse = true;

            // Nothing changes while keys remain. Once they are used up, remaining chests bring up
            // the RV button for more keys, and an empty grid brings up the continue button.
            if (!keyArea.IsAKeyAvailable())
            {
                if (chestArea.IsChestAvailable())
                {
                    DisplayRVButton();
                }
                else
                {
                    Debug.Log("No more chests");
                    buttonHub.Show("ButtonContinue");
                }
            }
        }

        protected override void OnRVCompleted()
        {
            // A completed rewarded video restores the full key count and hides the buttons; canUse
            // is already true by this point.
            keyArea.SetKeys(keysNumber);

            buttonHub.Hide();
        }

        public override void OnHide()
        {
            base.OnHide();

            chestArea.Clean();
            OnUseKey -= UseAKey;
            OnAskForReward -= Complete;

            // Each time the room hides, it raises the next-level button event.
            onClickedNextLevelButton.Raise();
        }
    }
}
