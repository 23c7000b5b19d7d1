using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ChesterClean.Tests
{
    /// <summary>
    /// Setting kinds, their menu entries, key binding and Settings.xml loading. Input is fed
    /// through ContInput's own KeyState; UpdateDisable once clears the start-up "held" flags, so
    /// every press then counts as fresh. Named sounds the game has not loaded are skipped by
    /// SoundMan. The shared game state each test replaces is put back afterwards.
    /// </summary>
    public class MenuSettingsTests : IDisposable
    {
        private ContInput contInputGame = Game1.contInput;
        private Dictionary<int, Setting> dictSettingsGame = Global.dictSettings;
        private int iSwitchDelayGame = Global.iSwitchDelay;
        private bool bAutoWalljumpGame = Global.bAutoWalljump;

        public void Dispose()
        {
            Game1.contInput = contInputGame;
            Global.dictSettings = dictSettingsGame;
            Global.iSwitchDelay = iSwitchDelayGame;
            Global.bAutoWalljump = bAutoWalljumpGame;
            SettingSlider.iSlideDelay = 0;
        }

        private static ContInput NewInput()
        {
            Global.Initialize();
            ContInput contInput = new ContInput();
            contInput.UpdateDisable();
            Game1.contInput = contInput;
            return contInput;
        }

        private static object Value(int iSettingId)
        {
            return Global.dictSettings[iSettingId].GetValue();
        }

        #region Setting kinds

        [Fact]
        public void KeyBindAppliesItsKeyToTheButtonOfItsName()
        {
            ContInput contInput = NewInput();
            Setting setting = Global.dictSettings[6]; // "A"

            setting.Set(new StringBuilder("F"));
            setting.UpdateSetting(contInput);

            Assert.Equal(Keys.F, contInput.GetKey("A"));
            Assert.Equal("F", setting.SaveString());
            Assert.Equal("F", setting.GetValue().ToString());
        }

        [Fact]
        public void KeyBindSetToNoneIsNotAppliedAndBadNamesThrow()
        {
            ContInput contInput = NewInput();
            Setting setting = Global.dictSettings[6];

            setting.Set(new StringBuilder("None"));
            setting.UpdateSetting(contInput);

            Assert.Equal("None", setting.GetValue().ToString());
            Assert.Equal(Keys.D, contInput.GetKey("A"));
            Assert.ThrowsAny<ArgumentException>(() => setting.Set(new StringBuilder("NoSuchKey")));
        }

        [Fact]
        public void ToggleFlipsItsSettingAndSavingAppliesIt()
        {
            ContInput contInput = NewInput();
            MenuItemToggle item = new MenuItemToggle(new StringBuilder("Auto"), new StringBuilder(""), 20);

            contInput.KeyState = new KeyboardState(Keys.D); // A
            item.Update(contInput);
            Assert.True((bool)Value(20));

            Global.SaveSettings(contInput);
            Assert.True(Global.bAutoWalljump);

            item.Update(contInput);
            Assert.False((bool)Value(20));
        }

        [Fact]
        public void SliderStepsOncePerPressAndWrapsAtBothEnds()
        {
            ContInput contInput = NewInput();
            MenuItemSlider item = new MenuItemSlider(new StringBuilder("Delay"), new StringBuilder(""), 22);

            contInput.KeyState = new KeyboardState(Keys.Right);
            item.Update(contInput);
            Assert.Equal(1, Value(22));

            // A raises the value too, once: the item must not also activate the setting.
            contInput.KeyState = new KeyboardState(Keys.D);
            item.Update(contInput);
            Assert.Equal(2, Value(22));

            Global.dictSettings[22].Set(new StringBuilder("10"));
            contInput.KeyState = new KeyboardState(Keys.Right);
            item.Update(contInput);
            Assert.Equal(0, Value(22));

            contInput.KeyState = new KeyboardState(Keys.Left);
            item.Update(contInput);
            Assert.Equal(10, Value(22));

            Global.SaveSettings(contInput);
            Assert.Equal(10, Global.iSwitchDelay);
        }

        [Fact]
        public void HeldSliderRepeatsAfter25FramesAndReleaseRestartsTheWait()
        {
            ContInput contInput = NewInput();
            MenuItemSlider item = new MenuItemSlider(new StringBuilder("Music"), new StringBuilder(""), 4);
            SettingSlider.iSlideDelay = 0;
            // Direction flagged as held since the last frame, so no press counts as fresh.
            contInput.DirDisable = true;

            for (int iRound = 0; iRound < 2; iRound++)
            {
                contInput.KeyState = new KeyboardState(Keys.Right);
                for (int ii = 0; ii < 29; ii++)
                    item.Update(contInput);
                Assert.Equal(6 + iRound, Value(4));

                item.Update(contInput); // the 30th held frame repeats
                Assert.Equal(7 + iRound, Value(4));

                contInput.KeyState = new KeyboardState();
                item.Update(contInput);
                Assert.Equal(0, SettingSlider.iSlideDelay);
            }
        }

        [Fact]
        public void ListStepsOncePerPressAndWraps()
        {
            ContInput contInput = NewInput();
            MenuItemList item = new MenuItemList(new StringBuilder("Res"), new StringBuilder(""), 3);

            contInput.KeyState = new KeyboardState(Keys.Right);
            item.Update(contInput);
            Assert.Equal(new KeyValuePair<int, int>(1024, 600), Value(3));

            contInput.KeyState = new KeyboardState(Keys.D); // A
            item.Update(contInput);
            Assert.Equal(new KeyValuePair<int, int>(1024, 640), Value(3));

            contInput.KeyState = new KeyboardState(Keys.Left);
            for (int ii = 0; ii < 3; ii++)
                item.Update(contInput);
            Assert.Equal(new KeyValuePair<int, int>(1920, 1200), Value(3));
            Assert.Equal("18", Global.dictSettings[3].SaveString());
        }

        #endregion

        #region Key binding

        [Fact]
        public void BindingTakesANewKeyClearsItsDuplicateAndBlocksSaving()
        {
            ContInput contInput = NewInput();
            MenuItemKeybind item = new MenuItemKeybind(new StringBuilder("Accept"), new StringBuilder(""), 6, Keys.D);

            contInput.KeyState = new KeyboardState(Keys.D); // A opens edit mode
            item.Update(contInput);
            contInput.KeyState = new KeyboardState();
            item.Update(contInput);
            contInput.KeyState = new KeyboardState(Keys.W); // B's key
            item.Update(contInput);

            Assert.Equal(Keys.W, Value(6));
            Assert.Equal(Keys.W, contInput.GetKey("A"));
            Assert.Equal("None", Value(9).ToString());

            // A "None" bind keeps the keybind menu's Return from saving.
            Global.iSwitchDelay = 99;
            new MenuItemSave(new StringBuilder("Return"), new StringBuilder(""), 3, false).Activate(contInput);
            Assert.Equal(99, Global.iSwitchDelay);
        }

        [Fact]
        public void DefaultsRestoreEveryButtonAndItsSetting()
        {
            ContInput contInput = NewInput();
            GameStateMenu.Initialize();
            Global.dictSettings[9].Set(new StringBuilder("None"));
            contInput.SetKey("A", Keys.F);

            contInput.Default();

            Assert.Equal(Keys.X, contInput.GetKey("A"));
            Assert.Equal(Keys.X, Value(6));
            Assert.Equal(Keys.S, Value(9));
            foreach (KeyValuePair<int, Setting> pair in Global.dictSettings)
                if (pair.Value is SettingKeyBind)
                    Assert.NotEqual("None", pair.Value.GetValue().ToString());
        }

        #endregion

        #region Settings.xml

        private static void LoadSettingsFrom(string strXml)
        {
            string strOldDir = Directory.GetCurrentDirectory();
            string strDir = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(strDir, "Content"));
            File.WriteAllText(Path.Combine(strDir, "Content", "Settings.xml"), strXml);
            try
            {
                Directory.SetCurrentDirectory(strDir);
                Global.LoadSettings();
            }
            finally
            {
                Directory.SetCurrentDirectory(strOldDir);
                Directory.Delete(strDir, true);
            }
        }

        [Fact]
        public void LoadSettingsSetsEachNamedSetting()
        {
            NewInput();

            LoadSettingsFrom("<Settings><Set><k>VolMus</k><v>3</v></Set><Set><k>Res</k><v>7</v></Set>"
                + "<Set><k>A</k><v>F</v></Set><Set><k>Auto</k><v>True</v></Set></Settings>");

            Assert.Equal(3, Value(4));
            Assert.Equal(new KeyValuePair<int, int>(1280, 720), Value(3));
            Assert.Equal(Keys.F, Value(6));
            Assert.True((bool)Value(20));
            Assert.Equal(6, Value(5));
        }

        [Fact]
        public void LoadSettingsRejectsAnUnknownName()
        {
            NewInput();

            Assert.Throws<KeyNotFoundException>(() =>
                LoadSettingsFrom("<Settings><Set><k>Nope</k><v>1</v></Set></Settings>"));
        }

        #endregion
    }
}
