/*
 * Checks the PlayerPrefs-backed saved values and the date helpers. A value reads its default until
 * written. A written value survives EngineLoop.Reset only after PlayerPrefs.Save. Dates are saved
 * and read under a default key or a named key.
 */
using System;
using System.Collections.Generic;
using TalroDor.Internal;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SavedValueTests : EngineTest
    {
        [Fact]
        public void PlayerPrefsValuesReadTheirDefaultUntilWrittenAndOutliveALaunch()
        {
            var level = Asset<GlobalPlayerPrefsInt>("currentLevel");
            // The default must be set before the first read for level to read 1; sound reads true
            // and owned reads empty without any default set here.
            level.SetDefaultValue(1);
            var sound = Asset<GlobalPlayerPrefsBool>("sound");
            var owned = Asset<GlobalPlayerPrefsListInt>("owned");
            Assert.Equal(1, level.value);
            Assert.True(sound.value);
            Assert.Empty(owned.Value);

            level.value = 7;
            sound.value = false;
            owned.Value = new List<int> { 3, 5 };
            Assert.Equal(7, level.value);
            // Without this Save the written values would be lost at the Reset below, as
            // AnUnsavedValueIsLostAtTheNextLaunch expects.
            PlayerPrefs.Save();

            // Assets fetched after the Reset must read back the saved 7, false and the list 3, 5.
            EngineLoop.Reset();
            var again = Asset<GlobalPlayerPrefsInt>("currentLevel");
            again.SetDefaultValue(1);
            Assert.Equal(7, again.value);
            Assert.False(Asset<GlobalPlayerPrefsBool>("sound").value);
            Assert.Equal(new[] { 3, 5 }, Asset<GlobalPlayerPrefsListInt>("owned").Value);
            // A key never written reads the int default, 0.
            Assert.Equal(0, Asset<GlobalPlayerPrefsInt>("bestScore").value);
        }

        [Fact]
        public void AnUnsavedValueIsLostAtTheNextLaunch()
        {
            Asset<GlobalPlayerPrefsInt>("currentLevel").value = 4;
            EngineLoop.Reset();
            // Nothing was saved before the Reset, so the 4 is gone and the key reads 0 again.
            Assert.Equal(0, Asset<GlobalPlayerPrefsInt>("currentLevel").value);
        }

        [Fact]
        public void TheSavedDateIsReadBackAndMissingOrBrokenGivesMinValue()
        {
            Assert.Equal(DateTime.MinValue, DateTimeExtension.GetSavedDate());
            DateTime.Now.SaveDate();
            // Checked within five seconds rather than exactly, because DateTime.Now moves on
            // between the save and the check.
            Assert.True((DateTime.Now - DateTimeExtension.GetSavedDate()).TotalSeconds < 5);
            // LAST_OPEN_TIME is the key the no-argument GetSavedDate reads, so an unparsable
            // string there must give MinValue rather than throw.
            PlayerPrefs.SetString("LAST_OPEN_TIME", "not a date");
            Assert.Equal(DateTime.MinValue, DateTimeExtension.GetSavedDate());
            // AddTimeSpan clamps at the TimeSpan bounds: one tick past MaxValue stays MaxValue,
            // and one tick below MinValue stays MinValue.
            Assert.Equal(TimeSpan.MaxValue, TimeSpan.MaxValue.AddTimeSpan(TimeSpan.FromTicks(1)));
            Assert.Equal(TimeSpan.MinValue, TimeSpan.MinValue.AddTimeSpan(TimeSpan.FromTicks(-1)));
        }

        [Fact]
        public void AGivenDateIsSavedUnderItsOwnKeyAndReadBackFromIt()
        {
            var date = new DateTime(2020, 5, 17, 8, 30, 0);
            date.SaveDate("FreeChest");
            Assert.Equal(date, DateTimeExtension.GetSavedDate("FreeChest"));
            // Saving under a named key leaves the default key unwritten, so it still reads
            // MinValue.
            Assert.Equal(DateTime.MinValue, DateTimeExtension.GetSavedDate());
        }
    }
}
