/*
 * Runs the rewarded-video modules in a built scene: the chest room with its keys, the free chest
 * with its multiplied second reward, and the wheel that spins onto a picked candidate. The
 * constructor registers the coin and nine packs as resources, clears the chest room's static
 * delegates and loads scene 1. That scene's builder wires RVWrapper to the three modules and keeps
 * the buttons the tests press. Clicks and Show calls go through InFrame so they run inside a
 * frame's Update, and OpenChest steps frames until a chest's reward lands. Every reward is read as
 * coins, pack N adding 10 × N.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TalraTia.Tech.Buttons;
using TalraTia.Tech.ChestRoom;
using TalraTia.Tech.FreeChest;
using TalraTia.Tech.Items;
using TalraTia.Tech.RVModules;
using TalraTia.Tech.WheelOfFortune;
using TalraTia.Tool.CalroRexHelper;
using TalroDor.Internal.SOEvent;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Host.Rewards;

namespace Game.Tests
{
    /// <summary>
    /// The reward modules in a scene as the game has them: RVWrapper with the chest room, the free
    /// chest and the wheel, their button hubs, and coin packs "Pack1".."Pack9" in the Resources
    /// folder "Data", pack N giving 10 × N coins.
    /// </summary>
    public class RewardModuleTests : EngineTest
    {
        /// <summary>
        /// Shared by the coin asset and every pack's content, so each pack pays into this coin.
        /// </summary>
        const int CoinId = 100;

        readonly Currency coin;
        /// <summary>
        /// Given to the chest room; the chest room test listens on it for the Continue.
        /// </summary>
        readonly AAGameEvent onClickedNextLevelButton = Asset<AAGameEvent>("onClickedNextLevelButton");

        /// <summary>
        /// Set by the builders while scene 1 loads, and read by the tests.
        /// </summary>
        ChestRoom room;
        ButtonRV roomRV;
        ButtonStandard roomContinue;
        FreeChest freeChest;
        ButtonStandard freeChestOpen;
        ButtonRV freeChestRV;
        ButtonStandard freeChestNoThanks;
        WheelOfFortune wheel;
        ButtonRV wheelRV;
        Transform wheelCursor;

        public RewardModuleTests()
        {
            EngineLoop.AddResource("CalroRexSettings", Asset<CalroRexSettingsData>("CalroRexSettings"));
            coin = Asset<Currency>("Coin");
            coin.id = CoinId;
            EngineLoop.AddResource("Data/Coin", coin);
            // Pack i has id i, red channel i/10 and one content of 10 × i coins: pack 5 pays 50
            // and pack 6 pays 60.
            for (int i = 1; i <= 9; i++)
            {
                var pack = Asset<Reward>("Pack" + i);
                pack.id = i;
                pack.color = new Color(i / 10f, 0f, 0f, 1f);
                pack.contents.Add(new PackContent { id = CoinId, amount = 10 * i });
                EngineLoop.AddResource("Data/Pack" + i, pack);
            }
            // The room's static delegates start empty, as on a new launch.
            SetStatic(typeof(ChestRoom), "OnUseKey", null);
            SetStatic(typeof(ChestRoom), "OnAskForReward", null);
            SetStatic(typeof(ChestRoom), "OnTriggerItemAnimator", null);

            // The builder runs when scene 1 loads; the one Step lets the load finish before a test
            // touches the fields.
            EngineLoop.AddScene(1, "Game", BuildScene);
            SceneManager.LoadScene(1);
            EngineLoop.Step();
        }

        // ---- the scene ----

        void BuildScene()
        {
            // All three modules are in the wrapper's list and are reached by Show with their
            // names. Only the wheel is in the in-game button list, so ShowFromIGButton(0) opens
            // the wheel.
            var wrapper = new GameObject("RVWrapper").AddComponent<RVWrapper>();
            room = BuildChestRoom(wrapper.transform);
            freeChest = BuildFreeChest(wrapper.transform);
            wheel = BuildWheel(wrapper.transform);
            Set(wrapper, "modules", new List<RVModule> { room, freeChest, wheel });
            Set(wrapper, "inGameButtonModules", new List<RVModule> { wheel });
        }

        ChestRoom BuildChestRoom(Transform parent)
        {
            // The room gets the nine pack ids. Its RV and continue buttons are found with inactive
            // children included, as either may be off at this point.
            var chestRoom = ChestRoom(parent, Picker(9, 1, 2, 3, 4, 5, 6, 7, 8, 9));
            roomRV = chestRoom.GetComponentInChildren<ButtonRV>(true);
            roomContinue = chestRoom.GetComponentInChildren<ButtonStandard>(true);
            Set(chestRoom, "onClickedNextLevelButton", onClickedNextLevelButton);
            return chestRoom;
        }

        FreeChest BuildFreeChest(Transform parent)
        {
            var go = Inactive("FreeChest", parent);
            var chest = go.AddComponent<FreeChest>();
            var visual = UI("Chest", go.transform);
            var animator = visual.AddComponent<Animator>();
            // The opening clip tells the ChestCallback beside the Animator when it ends.
            animator.AddClipEvent("OpenIt", 1f, "AnimationComplete");
            // The event at 1 s is why the free chest test finds no coins at 0.5 s and 50 by 1.1 s.
            Set(chest, "animator", animator);
            Set(chest, "animationCallback", visual.AddComponent<ChestCallback>());

            freeChestOpen = Button<ButtonStandard>("ButtonOpen");
            freeChestOpen.transform.SetParent(go.transform, false);
            freeChestOpen.gameObject.SetActive(true);
            // Clicks reach the chest through persistent UnityEvent listeners, like an onClick set
            // in the inspector; the RV and no-thanks buttons go to the hub's group named ButtonRV.
            UnityEventTools.AddPersistentListener(freeChestOpen.button.onClick, chest.Play);
            freeChestRV = RVButton("ButtonRV", chest);
            freeChestNoThanks = Button<ButtonStandard>("ButtonNoThanks");
            UnityEventTools.AddPersistentListener(freeChestNoThanks.button.onClick, chest.TurnDownRV);
            Set(chest, "buttonHub", Hub(go.transform, Group("ButtonRV", freeChestRV, freeChestNoThanks)));
            // One candidate, pack 5, so the free chest pays 50 coins.
            Set(chest, "rewardPicker", Picker(0, 5));
            return chest;
        }

        WheelOfFortune BuildWheel(Transform parent)
        {
            var go = Inactive("WheelOfFortune", parent);
            var module = go.AddComponent<WheelOfFortune>();
            wheelRV = RVButton("ButtonRV", module);
            Set(module, "buttonHub", Hub(go.transform, Group("ButtonRV", wheelRV)));
            // Four candidates, packs 2, 3, 4 and 6; the wheel test finds one slice for each, in
            // this order.
            Set(module, "rewardPicker", Picker(0, 2, 3, 4, 6));

            var visual = UI("Wheel", go.transform).AddComponent<WheelOfFortuneVisual>();
            Set(visual, "module", module);
            Set(visual, "prefab", SlicePrefab());
            var look = Asset<WheelOfFortuneVisualData>("WheelOfFortuneVisual");
            look.sizeInPixel = 800f;
            look.sliceOffset = 10f;
            look.sliceIconsOffset = 200f;
            look.sliceTextsOffset = 300f;
            look.sliceColor = new[] { Color.red, Color.yellow };
            Set(visual, "visual", look);
            var sequence = Asset<WheelOfFortuneSequenceData>("WheelOfFortuneSequence");
            // Three turns over 2 s on a linear curve, so the wheel test sees no coins at 1 s and
            // the reward by 2.1 s.
            sequence.rotation = 3;
            sequence.duration = 2f;
            sequence.curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            Set(visual, "sequence", sequence);
            var background = UI("Background", visual.transform);
            ((RectTransform)background.transform).sizeDelta = new Vector2(1000f, 1000f);
            Set(visual, "canvasGroupBackground", background.transform);
            Set(visual, "sliceRoot", UI("Slices", visual.transform).transform);
            // Kept in wheelCursor because the tests read its z angle to tell which slice the spin
            // stopped on.
            wheelCursor = UI("Cursor", visual.transform).transform;
            Set(visual, "cursorRoot", wheelCursor);
            Set(visual, "lampsAnimator", UI("Lamps", visual.transform).AddComponent<Animator>());
            Set(visual, "particlesReward", UI("Particles", visual.transform).AddComponent<ParticleSystem>());
            return module;
        }

        static GameObject SlicePrefab()
        {
            // Each slice has an image, an overlay, a reward icon and a label; the wheel tests find
            // one slice per candidate.
            return EngineLoop.Prefab(() =>
            {
                var go = UI("Slice", null);
                var slice = go.AddComponent<WheelOfFortuneSlice>();
                Set(slice, "image", go.AddComponent<Image>());
                Set(slice, "imageOverlay", UI("Overlay", go.transform).AddComponent<Image>());
                Set(slice, "rewardIcon", UI("Icon", go.transform).AddComponent<Image>());
                Set(slice, "label", UI("Label", go.transform).AddComponent<TextMeshProUGUI>());
                return go;
            });
        }

        static GameObject UI(string name, Transform parent)
        {
            var go = new GameObject(name, typeof(RectTransform));
            // SetParent with false keeps the local layout rather than the world position.
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        // ---- the player's input ----

        /// <summary>
        /// Runs the action in the next frame, as the engine delivers input: code it starts (the
        /// chests' async idle loops) then runs on the game loop, not on the test's own context.
        /// </summary>
        static void InFrame(Action action)
        {
            var input = new GameObject("Input");
            // The action runs in the FrameAction's Update during the one Step, and the object is
            // destroyed straight after.
            input.AddComponent<FrameAction>().action = action;
            EngineLoop.Step();
            UnityEngine.Object.Destroy(input);
        }

        class FrameAction : MonoBehaviour
        {
            public Action action;

            void Update()
            {
                // The action is cleared after the call, so it runs at most once even if the object
                // updates again before Unity carries out the Destroy at the end of a frame.
                action?.Invoke();
                action = null;
            }
        }

        static void Click(Component target)
        {
            // Down, up and click are sent in that order within one frame, as a real tap delivers
            // them.
            InFrame(() =>
            {
                var pointer = new PointerEventData(null);
                ExecuteEvents.Execute(target.gameObject, pointer, ExecuteEvents.pointerDownHandler);
                ExecuteEvents.Execute(target.gameObject, pointer, ExecuteEvents.pointerUpHandler);
                ExecuteEvents.Execute(target.gameObject, pointer, ExecuteEvents.pointerClickHandler);
            });
        }

        static void Show(string moduleName)
        {
            // Showing a module goes through InFrame too, so whatever it starts runs on the game
            // loop.
            InFrame(() => RVWrapper.Instance.Show(moduleName));
        }

        /// <summary>
        /// Clicks a chest and plays frames until its reward is in: the opening clip, the reveal clip,
        /// then ChestHidder's wait of 0.01 s of real time (Task.Delay). Returns the coins granted.
        /// </summary>
        int OpenChest(Chest chest)
        {
            int before = coin.currentAmount;
            Click(chest);
            // Each frame is followed by a 1 ms real sleep, because the last wait is real time
            // rather than frame time. The 5 s wall-clock limit ends the loop when nothing arrives,
            // and then 0 is returned.
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (coin.currentAmount == before && watch.Elapsed < TimeSpan.FromSeconds(5))
            {
                EngineLoop.Step();
                Thread.Sleep(1);
            }
            return coin.currentAmount - before;
        }

        int EnabledKeys()
        {
            // GetComponentsInChildren leaves out inactive objects, so only active keys with
            // isKeyEnable set are counted.
            return room.keyArea.GetComponentsInChildren<KeyVisual>().Count(x => x.isKeyEnable);
        }

        // ---- the chest room ----

        [Fact]
        public void EveryChestGivesADifferentPackAndContinueLeavesTheRoomForTheNextLevel()
        {
            int nextLevel = 0;
            var listener = new GameObject("Next level");
            // The listener object is activated only after its Event is set, so its enable-time
            // code already sees the event.
            listener.SetActive(false);
            var response = listener.AddComponent<AAGameEventListener>();
            response.Event = onClickedNextLevelButton;
            listener.SetActive(true);
            UnityEventTools.AddPersistentListener(response.Response, () => nextLevel++);

            Show("ChestRoom");
            var chests = room.chestArea.chestGrid.GetComponentsInChildren<Chest>();
            var granted = new List<int>();
            // Whenever no key is enabled, the RV button is clicked first; with three keys at the
            // start, two videos cover the other chests.
            foreach (var chest in chests)
            {
                if (EnabledKeys() == 0)
                    Click(roomRV);
                granted.Add(OpenChest(chest));
            }

            // Sorted, the grants run from 10 to 90 once each, so no pack was given twice in one
            // visit.
            Assert.Equal(new[] { 10, 20, 30, 40, 50, 60, 70, 80, 90 }, granted.OrderBy(x => x));
            Assert.Equal(2, CyveBex.RewardedVideosShown.Count);
            Assert.False(roomRV.gameObject.activeSelf);
            Assert.True(roomContinue.gameObject.activeSelf);

            // Continue raises the next-level event once, hides the room and removes every chest,
            // inactive ones included.
            Click(roomContinue);
            Assert.Equal(1, nextLevel);
            Assert.False(room.gameObject.activeSelf);
            Assert.Empty(room.chestArea.chestGrid.GetComponentsInChildren<Chest>(true));

            // A new visit starts with a full grid and all the packs to win again.
            Show("ChestRoom");
            Assert.Equal(9, room.chestArea.chestGrid.GetComponentsInChildren<Chest>().Length);
            Assert.Equal(3, EnabledKeys());
            Assert.InRange(OpenChest(room.chestArea.chestGrid.GetComponentsInChildren<Chest>()[0]), 10, 90);
        }

        [Fact]
        public void KeysAskedForBeyondTheSpentOnesAreAllEnabled()
        {
            Show("ChestRoom");
            // Three keys are spent, the number a new visit starts with.
            for (int i = 0; i < 3; i++)
                room.keyArea.UseAKey();

            // Three spent keys come back on, and two new ones join them.
            room.keyArea.SetKeys(5);
            Assert.Equal(5, EnabledKeys());
        }

        // ---- the free chest ----

        [Fact]
        public void TheFreeChestGrantsItsRewardOnceThenTheMultipliedRewardAfterAWatchedVideo()
        {
            Show("FreeChest");
            Click(freeChestOpen);
            EngineLoop.Run(0.5f);
            Assert.Equal(0, coin.currentAmount);
            EngineLoop.Run(0.6f);
            Assert.Equal(50, coin.currentAmount);
            // After the plain reward the module is Complete, with the RV button up and the chest
            // still shown.
            Assert.Equal(RVModuleState.Complete, freeChest.State);
            Assert.True(freeChestRV.gameObject.activeSelf);
            Assert.True(freeChest.gameObject.activeSelf);

            // A watched video pays three times the pack at once, 50 + 150 = 200. The RV button
            // then goes off, and the chest closes within 0.6 s without paying again.
            Click(freeChestRV);
            Assert.Equal(new[] { "FreeChest" }, CyveBex.RewardedVideosShown);
            Assert.Equal(50 + 3 * 50, coin.currentAmount);
            Assert.False(freeChestRV.gameObject.activeSelf);
            EngineLoop.Run(0.6f);
            Assert.False(freeChest.gameObject.activeSelf);
            Assert.Equal(200, coin.currentAmount);
        }

        [Fact]
        public void AFreeChestVideoNotWatchedGivesNothingMoreAndNoThanksClosesTheChest()
        {
            Show("FreeChest");
            Click(freeChestOpen);
            EngineLoop.Run(1.1f);
            Assert.Equal(50, coin.currentAmount);

            // With the video not watched, the click pays nothing and leaves the RV button up.
            CyveBex.SetRewardedVideoWatchedForTests(false);
            Click(freeChestRV);
            Assert.Equal(50, coin.currentAmount);
            Assert.True(freeChestRV.gameObject.activeSelf);

            Click(freeChestNoThanks);
            // No thanks closes the chest between 1.9 and 2.1 s later, still at 50 coins.
            EngineLoop.Run(1.9f);
            Assert.True(freeChest.gameObject.activeSelf);
            EngineLoop.Run(0.2f);
            Assert.False(freeChest.gameObject.activeSelf);
            Assert.Equal(50, coin.currentAmount);

            // Shown again, the chest gives again.
            Show("FreeChest");
            Click(freeChestOpen);
            EngineLoop.Run(1.1f);
            // The second opening adds another 50, 100 in all, and offers the video again.
            Assert.Equal(100, coin.currentAmount);
            Assert.True(freeChestRV.gameObject.activeSelf);
        }

        // ---- the wheel ----

        [Fact]
        public void TheWheelSpinsAfterAVideoOntoThePickedCandidateAndGrantsIt()
        {
            InFrame(() => RVWrapper.Instance.ShowFromIGButton(0));
            // One more Step runs before the slices are read; they hold the candidates 2, 3, 4 and
            // 6 in order, and the wheel waits Idle with its RV button up.
            EngineLoop.Step();
            var slices = wheel.GetComponentsInChildren<WheelOfFortuneSlice>();
            Assert.Equal(new[] { 2, 3, 4, 6 }, slices.Select(x => x.Candidate.id));
            Assert.True(wheelRV.gameObject.activeSelf);
            Assert.Equal(RVModuleState.Idle, wheel.State);

            // Clicking the RV button with the video watched starts the spin: the state is Playing,
            // one reward is picked and the button is gone.
            Click(wheelRV);
            Assert.Equal(RVModuleState.Playing, wheel.State);
            int picked = Assert.Single(wheel.PickedRewards);
            Assert.False(wheelRV.gameObject.activeSelf);
            // Coins come only when the spin ends: none at 1 s and 10 × picked by 2.1 s, with the
            // cursor's z angle inside the picked slice's range.
            EngineLoop.Run(1f);
            Assert.Equal(0, coin.currentAmount);

            EngineLoop.Run(1.1f);
            Assert.Equal(RVModuleState.Complete, wheel.State);
            Assert.Equal(10 * picked, coin.currentAmount);
            var slice = slices.Single(x => x.Candidate.id == picked);
            Assert.InRange(wheelCursor.eulerAngles.z, slice.MinAngle, slice.MaxAngle);

            // 0.6 s later the wheel is hidden and no further coins are paid.
            EngineLoop.Run(0.6f);
            Assert.False(wheel.gameObject.activeSelf);
            Assert.Equal(10 * picked, coin.currentAmount);
        }

        [Fact]
        public void AfterTheCandidatesShrinkTheWheelStopsOnAShownSliceOfThePickedReward()
        {
            // The first spin runs on eight candidates with repeats; 2.7 s covers the 2 s spin and
            // the hiding after it.
            Set(wheel.RewardPicker, "candidates", new[] { 6, 2, 1, 1, 6, 6, 6, 6 }.Select(x => new Candidate { id = x }).ToList());
            InFrame(() => RVWrapper.Instance.ShowFromIGButton(0));
            Click(wheelRV);
            EngineLoop.Run(2.7f);

            // Two slices now; the six others are kept hidden, four of them with the old 6. The draw
            // is fixed: it picks the 6.
            Set(wheel.RewardPicker, "candidates", new[] { 6, 2 }.Select(x => new Candidate { id = x }).ToList());
            UnityEngine.Random.InitState(1);
            InFrame(() => RVWrapper.Instance.ShowFromIGButton(0));
            EngineLoop.Step();
            Click(wheelRV);
            int picked = Assert.Single(wheel.PickedRewards);
            EngineLoop.Run(2.1f);
            var shown = wheel.GetComponentsInChildren<WheelOfFortuneSlice>();
            Assert.Equal(2, shown.Length);
            // The cursor's angle must fall strictly inside a shown slice, and that slice's
            // candidate must be the picked id, not one of the hidden leftovers.
            var slice = shown.Single(x => wheelCursor.eulerAngles.z > x.MinAngle && wheelCursor.eulerAngles.z < x.MaxAngle);
            Assert.Equal(picked, slice.Candidate.id);
        }
    }
}
