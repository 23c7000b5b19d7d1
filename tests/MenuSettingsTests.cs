/*
 * Drives the game's settings through a ContInput whose keyboard state, mouse state and flags the
 * tests set directly, then reads the results back from Global.dictSettings, the input's bound keys
 * and the Global fields that saving fills. xUnit builds a new instance for each test, so the field
 * initialisers capture the shared static state before the test runs, and Dispose writes it back
 * afterwards. Each test starts from NewInput, which rebuilds the default settings. The
 * Settings.xml tests run their save or load inside a throwaway working folder, so each write is
 * followed by a fresh Initialize and LoadSettings that must find the values again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ChesterClean.Tests
{
    /// <summary>
    /// Setting kinds, their menu entries, key binding and Settings.xml saving and loading. Input is
    /// fed through ContInput's own KeyState; UpdateDisable once clears the start-up "held" flags, so
    /// every press then counts as fresh. Named sounds the game has not loaded are skipped by
    /// SoundMan. The shared game state each test replaces is put back afterwards.
    /// </summary>
    public class MenuSettingsTests : IDisposable
    {
        /// <summary>
        /// The running test game; DisplayReturnAppliesTheResolution reads its graphics device to
        /// check the back buffer width.
        /// </summary>
        private Game1 game = TestGame.Game;
        /// <summary>
        /// Captured when the instance is built, before the test body runs, so Dispose restores
        /// whatever the game held before this test.
        /// </summary>
        private ContInput contInputGame = Game1.contInput;
        private Dictionary<int, Setting> dictSettingsGame = Global.dictSettings;
        private int iSwitchDelayGame = Global.iSwitchDelay;
        private bool bAutoWalljumpGame = Global.bAutoWalljump;
        private bool bSensitiveWalljumpGame = Global.bSensitiveWalljump;
        private bool bFullscreenGame = Global.bFullscreen, bStretchGame = Global.bStretch;
        private int iMusicVolumeGame = SoundMan.fMusicVolume, iSoundVolumeGame = SoundMan.fSoundVolume;
        private Game1.GameState stateGame = Game1.currentState;
        private string strActiveMenuGame = Game1.strActiveMenu;
        private Vector2 v2LevelOffsetGame = Global.levelOffset;

        /// <summary>
        /// Puts back every captured static and also resets state the tests change without
        /// capturing: menu selections, the alert counter and the slider's static repeat counter.
        /// </summary>
        public void Dispose()
        {
            Game1.contInput = contInputGame;
            Global.dictSettings = dictSettingsGame;
            Global.iSwitchDelay = iSwitchDelayGame;
            Global.bAutoWalljump = bAutoWalljumpGame;
            Global.bSensitiveWalljump = bSensitiveWalljumpGame;
            Global.bFullscreen = bFullscreenGame;
            Global.bStretch = bStretchGame;
            SoundMan.fMusicVolume = iMusicVolumeGame;
            SoundMan.fSoundVolume = iSoundVolumeGame;
            Game1.currentState = stateGame;
            Game1.strActiveMenu = strActiveMenuGame;
            Global.levelOffset = v2LevelOffsetGame;
            Game1.menus["Options"].Selection = Game1.menus["Display"].Selection = 0;
            // The Display menu's second entry is the fullscreen toggle. Its image row is set from
            // the restored flag, 8 when fullscreen and 9 otherwise, so the picture matches
            // Global.bFullscreen again after a test that toggled it.
            Game1.menus["Display"].Options[1].Image.CurrentRow = bFullscreenGame ? 8 : 9;
            Game1.iDrawAlertCounter = 0;
            // iSlideDelay is static, so a held-slider test would otherwise leave a partial count
            // for the next test.
            SettingSlider.iSlideDelay = 0;
        }

        /// <summary>
        /// Global.Initialize runs first so the settings are the defaults before anything reads
        /// them. The new input is installed as Game1.contInput, so code that reads the static sees
        /// the same object the test drives.
        /// </summary>
        private static ContInput NewInput()
        {
            Global.Initialize();
            ContInput contInput = new ContInput();
            contInput.UpdateDisable();
            Game1.contInput = contInput;
            return contInput;
        }

        /// <summary>
        /// Returns the setting's value boxed. Assert.Equal then compares with Equals, so the
        /// expected value must be of the same type: int, Keys, bool or KeyValuePair&lt;int,
        /// int&gt;.
        /// </summary>
        private static object Value(int iSettingId)
        {
            return Global.dictSettings[iSettingId].GetValue();
        }

        #region Setting kinds

        /// <summary>
        /// Setting 6 is bound to the button named "A". Set only stores the key; the button takes it
        /// when UpdateSetting is called.
        /// </summary>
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

        /// <summary>
        /// "None" is a storable value but leaves the button on its default key, D. An unknown key
        /// name throws from Set; ThrowsAny also accepts subclasses of ArgumentException.
        /// </summary>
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

        /// <summary>
        /// Keys.D is the A button's default key, so this state presses A. Toggling changes only the
        /// setting; Global.bAutoWalljump follows only once SaveSettings runs. A second Update with
        /// D still down flips the setting back to false.
        /// </summary>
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

        /// <summary>
        /// Setting 22 runs from 0 to 10 and wraps at both ends: 10 stepped right gives 0, and 0
        /// stepped left gives 10. SaveSettings then copies the value into Global.iSwitchDelay.
        /// </summary>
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

        /// <summary>
        /// DirDisable marks the direction as already held, so only the hold-repeat path can move
        /// the value. After 29 held frames the value is 6, and the 30th frame gives 7. Releasing
        /// sets iSlideDelay back to 0, so the second round needs the same number of frames and ends
        /// one step higher.
        /// </summary>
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

        /// <summary>
        /// Setting 3 holds a resolution pair. Its save string is the index of the list entry ("18"
        /// here) rather than the width and height, as LoadSettingsSetsEachNamedSetting also shows
        /// with "7" loading as 1280 x 720.
        /// </summary>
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

        /// <summary>
        /// The empty state releases A, so the next key counts as the new bind. W was setting 9's
        /// key, and taking it leaves setting 9 at "None". The 99 is a marker: it would be
        /// overwritten from setting 22 if the Return item saved.
        /// </summary>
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

        /// <summary>
        /// After Default, A reads X and setting 9 reads S, and no key bind setting is left at
        /// "None".
        /// </summary>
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

        /// <summary>
        /// Runs the action in a fresh folder whose Content/Settings.xml holds strXml (none if null),
        /// so the game's own Settings.xml is never touched.
        /// </summary>
        private static void InSettingsFolder(string strXml, Action action)
        {
            // The old directory is kept so the finally block can return to it.
            string strOldDir = Directory.GetCurrentDirectory();
            // The "N" format gives the GUID's 32 digits without dashes, so each call gets its own
            // folder name.
            string strDir = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(strDir, "Content"));
            // A null strXml leaves Content empty, so a save writes a new file and a load finds
            // none.
            if (strXml != null)
                File.WriteAllText(Path.Combine(strDir, "Content", "Settings.xml"), strXml);
            try
            {
                // The game's settings path is relative to this folder, which is what redirects
                // reads and writes away from the real Settings.xml.
                Directory.SetCurrentDirectory(strDir);
                action();
            }
            finally
            {
                // Runs even if the action throws: the working folder is restored and the temporary
                // folder is deleted with its contents.
                Directory.SetCurrentDirectory(strOldDir);
                Directory.Delete(strDir, true);
            }
        }

        private static void LoadSettingsFrom(string strXml)
        {
            InSettingsFolder(strXml, Global.LoadSettings);
        }

        /// <summary>
        /// Each &lt;k&gt; name maps to a setting id: VolMus to 4, Res to 3, A to 6 and Auto to 20.
        /// Setting 5 is absent from the file, so it keeps its Initialize default of 6.
        /// </summary>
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

        /// <summary>
        /// Global.Initialize resets every setting to its default inside the folder, so the later
        /// asserts pass only if LoadSettings read back what the Return item wrote.
        /// </summary>
        [Fact]
        public void OptionsReturnWritesEverySettingAndTheNextStartReadsThemBack()
        {
            ContInput contInput = NewInput();
            Global.dictSettings[4].Set(new StringBuilder("8"));
            Global.dictSettings[20].Set(new StringBuilder("True"));
            Global.dictSettings[22].Set(new StringBuilder("9"));
            Global.dictSettings[10].Set(new StringBuilder("P"));

            InSettingsFolder(null, () =>
            {
                new MenuItemSave(new StringBuilder("Return"), new StringBuilder(""), 1, false).Activate(contInput);
                Global.Initialize();
                Global.LoadSettings();
            });

            Assert.Equal(8, Value(4));
            Assert.True((bool)Value(20));
            Assert.Equal(9, Value(22));
            Assert.Equal(Keys.P, Value(10));
        }

        /// <summary>
        /// Choosing Display with A copies the current resolution, 1280 x 720, into
        /// MenuOld.iDrawResX and iDrawResY. Two Right frames step the resolution to 1280 x 960 and
        /// A on entry 1 turns fullscreen on. The Save update runs with D still held, which
        /// activates it. Key bind 6 keeping D shows the save kept the other settings.
        /// </summary>
        [Fact]
        public void PauseDisplayOpensOnTheResolutionAndItsSaveIsReadBack()
        {
            ContInput contInput = NewInput();
            Global.dictSettings[3].Set(new StringBuilder("7")); // 1280 x 720
            MenuOld menuOptions = Game1.menus["Options"], menuDisplay = Game1.menus["Display"];
            menuOptions.Selection = 2; // Display
            contInput.KeyState = new KeyboardState(Keys.D); // A
            menuOptions.Update(contInput);
            Assert.Equal(new int[] { 1280, 720 }, new int[] { MenuOld.iDrawResX, MenuOld.iDrawResY });

            contInput.KeyState = new KeyboardState(Keys.Right);
            menuDisplay.Update(contInput);
            menuDisplay.Update(contInput);
            menuDisplay.Selection = 1; // Fullscreen
            contInput.KeyState = new KeyboardState(Keys.D);
            menuDisplay.Update(contInput);
            menuDisplay.Selection = 2; // Save
            InSettingsFolder(null, () =>
            {
                menuDisplay.Update(contInput);
                Global.Initialize();
                Global.LoadSettings();
            });

            Assert.Equal(new KeyValuePair<int, int>(1280, 960), Value(3));
            Assert.True((bool)Value(0));
            Assert.Equal(Keys.D, Value(6));
        }

        /// <summary>
        /// The finally block puts the dictionary back and calls GraphicsMan.UpdateGraphics, so the
        /// back buffer size changed here does not carry into later tests.
        /// </summary>
        [Fact]
        public void DisplayReturnAppliesTheResolution()
        {
            ContInput contInput = NewInput();
            Global.dictSettings[3].Set(new StringBuilder("5")); // 1152 x 720

            try
            {
                InSettingsFolder(null, () =>
                    new MenuItemSave(new StringBuilder("Return"), new StringBuilder(""), 1, true).Activate(contInput));
                Assert.Equal(1152, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
            }
            finally
            {
                Global.dictSettings = dictSettingsGame;
                GraphicsMan.UpdateGraphics();
            }
        }

        /// <summary>
        /// Item 4 is Options. The left button pressed on it switches to MenuNew, and setting 20
        /// takes the pause menu's Global.bAutoWalljump value of true.
        /// </summary>
        [Fact]
        public void OpeningTheMapOptionsTakesThePauseMenusValues()
        {
            ContInput contInput = NewInput();
            Global.bAutoWalljump = true; // as the pause menu's Controls toggle leaves it

            contInput.MouseActive = true;
            contInput.MouseOnNumber = 4; // Options
            contInput.MsState = new MouseState(0, 0, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            contInput.UpdateClick();

            Assert.Equal(Game1.GameState.MenuNew, Game1.currentState);
            Assert.True((bool)Value(20));
        }

        #endregion
    }
}
