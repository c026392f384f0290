/*
 * Checks the meta-game foundations without a scene: the currency save across a launch, the daily
 * reward formula, a looping Timer, skin collecting with the shop's free skin, and BinaryPrefs
 * persistence. Data registers an Item asset with the given id under the Resources path "Data/".
 * EngineLoop.Reset acts as a new launch, after which only saved values remain.
 */
using TalraTia.Tech;
using TalraTia.Tech.Items;
using TalraTia.Tech.Times;
using TalraTia.Tool.DailyReward;
using TalraTia.Tool.Shop;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MetaFoundationTests : EngineTest
    {
        /// <summary>The shop's data as the start registers it in the Resources folder "Data".</summary>
        static T Data<T>(string name, int id) where T : Item
        {
            // Registering again after a reset with the same name and id is how the currency test
            // gets its saved amount back.
            var item = Asset<T>(name);
            item.id = id;
            EngineLoop.AddResource("Data/" + name, item);
            return item;
        }

        [Fact]
        public void ACurrencyChangeIsSavedAndSurvivesANewLaunch()
        {
            var coin = Data<Currency>("Coin", 1);
            coin.Collect(50);
            // Collect(50) on the coin and Remove(20) on the main currency leave 30 on the coin, so
            // the one registered currency is the main one.
            CurrencyManager.Instance.MainCurrency.Remove(20);
            Assert.Equal(30, coin.currentAmount);

            EngineLoop.Reset();
            // After the reset the coin is registered again, and the main currency reads the 30
            // saved before.
            Data<Currency>("Coin", 1);
            Assert.Equal(30, CurrencyManager.Instance.MainCurrency.currentAmount);
        }

        [Fact]
        public void TheRewardFormulasStartAgainEachCycleAndGiveTheBaseOnDayOne()
        {
            // Base 10 for 7 days: 70 on day 7, 10 again on day 8.
            Assert.Equal(70, RewardAlgorithm.BasicCalcul(10, 7, 7));
            Assert.Equal(10, RewardAlgorithm.BasicCalcul(10, 7, 8));
            // With no cycle, day 1 gives the base and each later day one increase more.
            Assert.Equal(10, RewardAlgorithm.BasicCalcul(10, 5, 0, 1));
            Assert.Equal(20, RewardAlgorithm.BasicCalcul(10, 5, 0, 3));
        }

        [Fact]
        public void ATimerFiresLoopedOncePerPeriodAndStoppedAtItsEnd()
        {
            // A 0.5 s period and a count of 3: Looped fires at 0.5, 1.0 and 1.5 s, and Stopped
            // fires with the third loop. The 0.45 s and 0.55 s checks sit on each side of the
            // first period, and the last extra second adds nothing.
            var timer = new Timer(0.5f, 3, 0f, true);
            int looped = 0, stopped = 0;
            timer.Looped += _ => looped++;
            timer.Stopped += _ => stopped++;
            timer.Start();

            EngineLoop.Run(0.45f);
            Assert.Equal(0, looped);
            EngineLoop.Run(0.1f);
            Assert.Equal(1, looped);
            EngineLoop.Run(0.5f);
            Assert.Equal((2, 0), (looped, stopped));
            EngineLoop.Run(0.5f);
            Assert.Equal((3, 1), (looped, stopped));
            EngineLoop.Run(1f);
            Assert.Equal((3, 1), (looped, stopped));
        }

        [Fact]
        public void CollectingASkinMarksItCollectedAndSelectingItRaisesOnSkinSelected()
        {
            var red = Data<Skin>("Red", 10);
            var blue = Data<Skin>("Blue", 11);
            Skin selected = null;
            SkinManager.Instance.OnSkinSelected += skin => selected = skin;

            red.Collect(1);
            red.IsUsed = true;
            Assert.True(red.IsCollected);
            Assert.Same(red, selected);

            // The rewarded-video skin button: the shop grants the skin still to win and puts it on.
            Assert.Same(blue, Shop.Instance.FreeSkin);
            // RequestPurchase grants blue, the one skin not yet collected, and putting it on
            // unsets red; with no skin left to win, FreeSkin becomes null.
            Shop.Instance.RequestPurchase();
            Assert.True(blue.IsCollected && blue.IsUsed);
            Assert.False(red.IsUsed);
            Assert.Same(blue, selected);
            Assert.Null(Shop.Instance.FreeSkin);
        }

        [Fact]
        public void BinaryPrefsValuesSurviveForceSaveAndAReload()
        {
            BinaryPrefs.SetInt("CycleData_CurrentLoginDay", 3);
            BinaryPrefs.SetString("DalmevanQuestSave", "{\"GlobalQuestProgress\":2}");
            BinaryPrefs.ForceSave();
            // This value is set after ForceSave and never saved, so it is gone after the reset.
            BinaryPrefs.SetInt("module_open_id", 7);

            EngineLoop.Reset();
            Assert.Equal(3, BinaryPrefs.GetInt("CycleData_CurrentLoginDay"));
            Assert.Equal("{\"GlobalQuestProgress\":2}", BinaryPrefs.GetString("DalmevanQuestSave", ""));
            Assert.False(BinaryPrefs.HasKey("module_open_id"));

            BinaryPrefs.DeleteKey("CycleData_CurrentLoginDay");
            // Quit keeps the deletion across the next reset, so quitting writes the prefs out.
            EngineLoop.Quit();
            EngineLoop.Reset();
            Assert.False(BinaryPrefs.HasKey("CycleData_CurrentLoginDay"));
        }
    }
}
