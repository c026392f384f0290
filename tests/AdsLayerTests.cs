/*
 * Tests the advertising, purchase, analytics, remote config and exit layers by building only the
 * objects each one reads, then driving them through EngineLoop. Assets come from Asset, private
 * serialized fields are filled by Set, and static singletons are reset by SetStatic. Each fact
 * resets that static state itself, because static fields persist between tests in one process.
 * Results are read back from CyveBex.PurchaseRequests, Tracker.Instance.Events, the UI components'
 * own state and EngineLoop.quitRequested.
 */
using System.Collections.Generic;
using System.Globalization;
using CyveBexSdk.Internal;
using CyveBexSdk.Internal.CalroRex.Analytics;
using CyveBexSdk.Internal.CalroRex.RemoteConfig;
using Obdatec;
using TalraTia.Tech.Items;
using TalraTia.Tool.CalroRexHelper;
using TalraTia.Tool.Shop;
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class AdsLayerTests : EngineTest
    {
        [Fact]
        public void ANoAdsPurchaseLeavesThePlayerUnpaidAndTheAdsOn()
        {
            var settings = Asset<DalmevanSettings>("DalmevanSettings");
            settings.NoAdsBundleId = "no_ads";
            EngineLoop.AddResource("DalmevanSettings", settings);
            var isPremium = Asset<GlobalBool>("isPremium");
            var purchased = Asset<AAGameEventBool>("noAdsPurchasedCallBackSuccess");
            var go = new GameObject("NoAdsManager");
            // The object stays inactive while its references are filled, so that the manager's
            // wake-up on activation already sees every field set below.
            go.SetActive(false);
            var manager = go.AddComponent<NoAdsManager>();
            Set(manager, "isPremium", isPremium);
            Set(manager, "noAdsIsInit", Asset<GlobalBool>("noAdsIsInit"));
            Set(manager, "noAdsPurchasedCallBackSuccess", purchased);
            Set(manager, "noAdsIsInitEventBool", Asset<AAGameEventBool>("noAdsIsInitEventBool"));
            go.SetActive(true);
            EngineLoop.Step();

            // A no-ads click, a restore click and a completed purchase whose id "coins_pack"
            // differs from NoAdsBundleId: the asserts show that only the two requests are recorded
            // and that none of the three makes the player premium or turns the interstitials off.
            manager.OnClickedNoAdsButton();
            manager.OnClickedRestoreButton();
            manager.OnPurchaseComplete("coins_pack");
            // Half a second of frames gives any deferred callback time to arrive before the
            // checks.
            EngineLoop.Run(0.5f);
            Assert.Equal(new[] { "no_ads", "restore" }, CyveBex.PurchaseRequests);
            Assert.False(isPremium.value);
            Assert.False(CyveBex.IsPremium());
            Assert.True(CyveBex.IsInterstitialAvailable());
        }

        /// <summary>The shop's video button for a skin: the Android video, then the SDK's, then the skin.</summary>
        (RVOnlyButton button, Skin skin) SkinButton()
        {
            var settings = Asset<TalraTia.Tool.CalroRexHelper.CalroRexSettingsData>("CalroRexSettings");
            EngineLoop.AddResource("CalroRexSettings", settings);
            var skin = Asset<Skin>("Red");
            skin.id = 10;
            EngineLoop.AddResource("Data/Red", skin);
            var go = new GameObject("RV Skin");
            go.SetActive(false);
            var button = go.AddComponent<RVOnlyButton>();
            // The picker Button and the Text sit on the button's own object, so the test reads its
            // interactable state and countdown text straight from them.
            button.buttonPicker = go.AddComponent<Button>();
            button.PiFuDaojiShiOrFree = go.AddComponent<Text>();
            go.SetActive(true);
            EngineLoop.Step();
            return (button, skin);
        }

        [Fact]
        public void ARewardedVideoThroughTheAndroidBridgeAndTheSdkPaysOnlyWhenWatched()
        {
            var (button, skin) = SkinButton();
            // The two refusals stop at different stages: first the Android video is not watched,
            // then the Android video is watched but the SDK's is not.
            AdManagerAndriod.SetVideoWatchedForTests(false);
            button.ShowRewardedVideo();
            EngineLoop.Run(0.2f);
            CyveBex.SetRewardedVideoWatchedForTests(false);
            AdManagerAndriod.SetVideoWatchedForTests(true);
            button.ShowRewardedVideo();
            EngineLoop.Run(0.2f);
            // Neither refusal paid, nor started the skin's cooldown: the button still offers it free.
            Assert.False(skin.IsCollected);
            Assert.Equal("免费", button.PiFuDaojiShiOrFree.text);

            // Only with both videos watched is the skin collected and worn, the countdown text
            // showing 1:59 and the picker made non-interactable.
            CyveBex.SetRewardedVideoWatchedForTests(true);
            button.ShowRewardedVideo();
            EngineLoop.Run(0.2f);
            Assert.True(skin.IsCollected && skin.IsUsed);
            Assert.Equal("1:59", button.PiFuDaojiShiOrFree.text);
            Assert.False(button.buttonPicker.interactable);
        }

        [Fact]
        public void AMetaEventIsDroppedBeforeTheAnalyticsManagerIsInitialisedAndTrackedAfter()
        {
            // Both fields are reset so that Instance builds a new, uninitialised manager whatever
            // an earlier test left behind.
            SetStatic(typeof(AnalyticsManager), "_isInitialized", false);
            SetStatic(typeof(AnalyticsManager), "_instance", null);
            var data = new Dictionary<string, object> { ["module"] = "ChestRoom", ["count"] = "3", ["rv"] = true };
            AnalyticsManager.Instance.TrackEvent("meta_rvm_open", data, "meta");
            // Tracked before Init, the event is dropped rather than queued: the single event
            // asserted after Init comes from the second call, so the first is never replayed.
            Assert.Empty(Tracker.Instance.Events);

            AnalyticsManager.Instance.Init(new Config(), "player", 1, 2, 3, 4);
            AnalyticsManager.Instance.TrackEvent("meta_rvm_open", data, "meta");
            var e = Assert.Single(Tracker.Instance.Events);
            Assert.Equal("meta_rvm_open", e.Name);
            // The string "3" is written as the number 3 and the bool as true, with the keys in
            // insertion order.
            Assert.Equal("{\"module\":\"ChestRoom\",\"count\":3,\"rv\":true}", e.CustomDataJson);
            Assert.Equal(3, e.AbTestCohortId);
        }

        [Fact]
        public void ALongIdAndADecimalStringReachTheAnalyticsAsTheyAreOnAPhoneWithCommaDecimals()
        {
            SetStatic(typeof(AnalyticsManager), "_isInitialized", false);
            SetStatic(typeof(AnalyticsManager), "_instance", null);
            AnalyticsManager.Instance.Init(new Config(), "player", 1, 2, 3, 4);
            var culture = CultureInfo.CurrentCulture;
            // German formatting uses a comma as the decimal separator, so output that followed the
            // current culture would read 2,5; the finally restores the culture for the other tests
            // even if tracking throws.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var data = new Dictionary<string, object> { ["id"] = 123456789L, ["ratio"] = "2.5" };
                AnalyticsManager.Instance.TrackEvent("meta_rvm_open", data, "meta");
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // The long keeps all nine digits, and the string "2.5" arrives as the number 2.5 with
            // a point.
            Assert.Equal("{\"id\":123456789,\"ratio\":2.5}", Assert.Single(Tracker.Instance.Events).CustomDataJson);
        }

        [Fact]
        public void TheRemoteConfigCallsBackWithoutAnAdvertisingIdAndCachesNoBodyThatIsNotJson()
        {
            SetStatic(typeof(RemoteConfigManager), "_instance", null);
            // With no advertising id and an HTML page as the answer, both the id lookup and the
            // body's parsing fail.
            Application.SetAdvertisingIdUnsupportedForTests();
            UnityWebRequest.AnswerForTests("<html>Service Unavailable</html>");
            var errors = new List<string>();
            RemoteConfigManager.Instance.Subscribe(errors.Add);
            RemoteConfigManager.Instance.Init("4.2.0");
            EngineLoop.Run(0.2f);
            // The subscriber still gets exactly one non-null error, and the non-JSON body is not
            // kept as a cache.
            Assert.NotNull(Assert.Single(errors));
            Assert.False(RemoteConfigManager.Instance.HasCache);
        }

        [Fact]
        public void AMetaObjectEnabledDisabledAndEnabledAgainBeforeTheObserversAreFilledSendsItsEventOnce()
        {
            var settings = Asset<CalroRexSettingsData>("CalroRexSettings");
            settings.IsAnalyticsEnable = true;
            EngineLoop.AddResource("CalroRexSettings", settings);
            SetStatic(typeof(AnalyticsManager), "_isInitialized", false);
            SetStatic(typeof(AnalyticsManager), "_instance", null);
            AnalyticsManager.Instance.Init(new Config(), "player", 1, 2, 3, 4);

            var collector = new GameObject("Collector").AddComponent<Collector>();
            // Enabled, disabled and enabled again before FillObservers; the assert that exactly
            // one meta_pack_collected event is tracked shows that the repeated enable does not
            // register the collector twice.
            collector.gameObject.SetActive(false);
            collector.gameObject.SetActive(true);
            AnalyticsFacade.FillObservers(new List<AnalyticsObserver> { new MetaCollectAnalyticsObserver() });

            collector.Collect();
            Assert.Single(Tracker.Instance.Events, e => e.Name == "meta_pack_collected");
        }

        /// <summary>
        /// A minimal collector: Collect raises packCollected once with fixed arguments, and
        /// itemCollected is never raised.
        /// </summary>
        class Collector : AnalyticsMonoBehaviour, IMetaCollectorAnalytics
        {
            public event PackEvent packCollected;
            public event ItemCollectEvent itemCollected;

            public void Collect()
            {
                packCollected?.Invoke(1, "Pack1", "DailyReward");
            }
        }

        [Fact]
        public void AnAdOpenedThroughTheAdManagerReachesItsCallbackOnce()
        {
            var results = new List<bool>();
            ADManager.Instance.OpenAd("skin_mfzs", results.Add);
            // The callback string joins the ad's key and its result with '#'; a list holding
            // exactly one true shows the callback registered by OpenAd ran once.
            ADManager.Instance.VideoCallBack("skin_mfzs#true");
            Assert.Equal(new[] { true }, results);
        }

        [Fact]
        public void TheExitPanelsYesQuitsTheGame()
        {
            var panel = new GameObject("ExitPanel").AddComponent<ExitPanel>();
            panel.SureClick();
            Assert.True(EngineLoop.quitRequested);
        }

        /// <summary>
        /// The fixed configuration for every Init in this class; its empty EnabledEvents list still
        /// lets the meta events above be tracked.
        /// </summary>
        class Config : IConfig
        {
            public string[] EnabledEvents() { return new string[0]; }
            public int GetMaxNumberOfEventsPerFile() { return 50; }
            public int GetSenderWaitIntervalSeconds() { return 10; }
            public int SessionCount() { return 0; }
            public int SessionIdRenewalIntervalInSeconds() { return 300; }
        }
    }
}
