/*
 * Drives one shared Game1 through UpdateFrame from xUnit tests and asserts on the screen it ends
 * on, the open pop-up, its click regions and the options file it saves. Each test feeds keys into
 * its own ContInput and raises clicks through that input's click path. Field initializers snapshot
 * the static game state before the constructor swaps in the test's input and a save device rooted
 * in a fresh temp folder. Dispose writes the snapshot back and deletes the folder. A helper such
 * as OnQuietMap or InPauseMenu sets the starting point before a test's key sequence counts entries
 * from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ChesterClean.Tests
{
    /// <summary>
    /// Game1's screens, pop-ups, menus and saved progress, driven through UpdateFrame. Keys are
    /// fed through a fresh ContInput's KeyState; nothing polls the devices, so every frame given a
    /// key sees a fresh press. Saves go to a folder of the test's own, and the shared state the tests
    /// change is put back afterwards.
    /// </summary>
    public class Game1Tests : IDisposable
    {
        /// <summary>
        /// Game1's static fields outlive this instance, so whatever a test changes on them stays
        /// unless Dispose puts it back.
        /// </summary>
        private Game1 game = TestGame.Game;
        private ContInput input = new ContInput();
        /// <summary>
        /// The same GameTime goes to every frame: 1 s total, 1/60 s elapsed, so each UpdateFrame is
        /// one fixed 60 fps step.
        /// </summary>
        private GameTime gameTime = new GameTime(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1 / 60.0));
        /// <summary>
        /// The "N" format gives the Guid's 32 hex digits without hyphens, so each test instance
        /// saves into a folder no other instance uses.
        /// </summary>
        private string strSaveRoot = Path.Combine(Path.GetTempPath(), "chester-game1-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Initializers run before the constructor body, so these hold the game's own input and
        /// save device, not the test's.
        /// </summary>
        private ContInput contInputGame = Game1.contInput;
        private IAsyncSaveDevice saveDeviceGame = Global.SaveDevice;
        /// <summary>
        /// Lists are copied because tests Add to or Remove from the live lists; Shop and Bestiary
        /// are kept by reference because tests replace those objects outright.
        /// </summary>
        private List<int> lstViewedComicsGame = new List<int>(Global.lstViewedComics);
        private List<int> lstFrostingGame = new List<int>(Global.lstFrosting);
        private List<int> lstUnlockedLevelsGame = new List<int>(Global.lstUnlockedLevels);
        private List<int> iActiveStylesGame = new List<int>(Global.iActiveStyles), iUnlockedStylesGame = new List<int>(Global.iUnlockedStyles);
        /// <summary>
        /// Slot 0 holds the character pages and slot 1 the enemy pages, the slot the save writes as
        /// bstEnemies.
        /// </summary>
        private List<int> lstBstCharactersGame = new List<int>(Game1.bst.getLstUnlocked()[0]), lstBstEnemiesGame = new List<int>(Game1.bst.getLstUnlocked()[1]);
        /// <summary>
        /// Cloned because SavedProgressComesBack writes into the live array through
        /// getLstSelected()[1].
        /// </summary>
        private int[] iMapSelectedGame = (int[])Game1.mapMain.getLstSelected().Clone();
        private bool bSpaceExplainedGame = Global.bSpaceExplained, bStylesExplainedGame = Global.bStylesExplained;
        private int iCashGame = Global.iCash;
        private Bestiary bstGame = Game1.bst;
        private Shop shopGame = Game1.shop;
        private int iDifficultyGame = Global.iDifficulty, iDisplayCreditsGame = Game1.iDisplayCredits;
        private bool bSoundTestGame = Global.bSoundTestUnlocked;
        private string strActiveMenuGame = Game1.strActiveMenu;
        /// <summary>
        /// Only each menu's selection index is kept, by menu name, so the pause-menu tests can
        /// reset every selection to 0 and have it put back.
        /// </summary>
        private Dictionary<string, int> iMenuSelectionsGame = Game1.menus.ToDictionary(menu => menu.Key, menu => menu.Value.Selection);

        public Game1Tests()
        {
            input.UpdateDisable();
            Game1.contInput = input;
            // The save file lands at strSaveRoot/containerName/fileName_options, the path
            // SaveExists and the file reads check.
            Global.SaveDevice = new SharedSaveDevice(strSaveRoot);
            // Regions left by an earlier frame would make the lstMouseClicks assertions pass or
            // fail for the wrong reason.
            Game1.lstMouseClicks.Clear();
        }

        public void Dispose()
        {
            Game1.contInput = contInputGame;
            Global.SaveDevice = saveDeviceGame;
            // Whatever screen a test ends on, the next test starts from the title.
            Game1.currentState = Game1.GameState.PressStart;
            Game1.strPopup = "";
            Game1.bLoading = Game1.bDrawTransition = Game1.bQuit = false;
            Game1.lstMouseClicks.Clear();
            // Bestiary is restored before its unlock lists below, so those lists go back into the
            // game's own Bestiary and not into one a test created.
            Game1.bst = bstGame;
            Game1.shop = shopGame;
            // The difficulty is reapplied only when it changed. Setting -1 first, as the
            // difficulty test also does before SetDifficulty, lets SetDifficulty set the saved
            // difficulty together with its modifiers.
            if (Global.iDifficulty != iDifficultyGame)
            {
                Global.iDifficulty = -1;
                Global.SetDifficulty(iDifficultyGame);
            }
            Game1.iDisplayCredits = iDisplayCreditsGame;
            Global.bSoundTestUnlocked = bSoundTestGame;
            Game1.strActiveMenu = strActiveMenuGame;
            // Only menus present at construction are visited; each gets its saved Selection back.
            foreach (KeyValuePair<string, int> kvSelection in iMenuSelectionsGame)
                Game1.menus[kvSelection.Key].Selection = kvSelection.Value;
            Global.lstViewedComics = lstViewedComicsGame;
            Global.lstFrosting = lstFrostingGame;
            Global.lstUnlockedLevels = lstUnlockedLevelsGame;
            Global.iActiveStyles = iActiveStylesGame;
            Global.iUnlockedStyles = iUnlockedStylesGame;
            // Written back into the array getLstUnlocked returns, so the Bestiary itself sees the
            // restored lists.
            Game1.bst.getLstUnlocked()[0] = lstBstCharactersGame;
            Game1.bst.getLstUnlocked()[1] = lstBstEnemiesGame;
            // setLstSelected restores every map's stored entry; SetSelection then moves the
            // current map's cursor to the entry stored at its MapNumber.
            Game1.mapMain.setLstSelected(iMapSelectedGame);
            Game1.mapMain.SetSelection(iMapSelectedGame[Game1.mapMain.MapNumber]);
            Global.bSpaceExplained = bSpaceExplainedGame;
            Global.bStylesExplained = bStylesExplainedGame;
            Global.iCash = iCashGame;
            // A test that never saves leaves no folder, so deletion is guarded.
            if (Directory.Exists(strSaveRoot))
                Directory.Delete(strSaveRoot, true);
        }

        private void Frame(params Keys[] keys)
        {
            // The key state is cleared after the frame, so a Frame() with no keys is an idle
            // frame, and any check made after this returns sees no key held.
            input.KeyState = new KeyboardState(keys);
            game.UpdateFrame(gameTime);
            input.KeyState = new KeyboardState();
        }

        /// <summary>
        /// The map as the player stands on it once the start-up notices are done.
        /// </summary>
        private void OnQuietMap()
        {
            // With the space explanation marked done and the selected item's comic marked viewed,
            // neither notice opens. Those are the same two idle frames after which
            // ANewComicIsOfferedOnceShownAndSaved finds its pop-up.
            Game1.currentState = Game1.GameState.Map;
            Global.bSpaceExplained = true;
            Global.lstViewedComics.Add(Game1.mapMain.Selection.Comic);
            Frame();
            Frame();
        }

        private bool SaveExists()
        {
            // Same container and file name the game's own save uses, under this test's root.
            return File.Exists(Path.Combine(strSaveRoot, Global.containerName, Global.fileName_options));
        }

        #region Screens

        [Fact]
        public void StartOnTheTitleFadesToTheMap()
        {
            // The first title frame registers the PressStart click region.
            Frame();
            Assert.Contains(Game1.lstMouseClicks, mc => mc.ClickAction == Game1.MouseClickAction.PressStart);

            // Enter starts the fade and drops the title's regions at once; the state changes only
            // when the fade ends.
            Frame(Keys.Enter);
            Assert.True(Game1.bDrawTransition);
            Assert.Empty(Game1.lstMouseClicks);

            // Twenty idle frames are enough for the fade to finish here.
            for (int i = 0; i < 20; i++)
                Frame();

            Assert.Equal(Game1.GameState.Map, Game1.currentState);
            Assert.False(Game1.bDrawTransition);
        }

        [Fact]
        public void QuitPromptOnTheTitleCancelsOrEndsTheGame()
        {
            // Back on the title opens the quit prompt; W cancels and D confirms.
            Frame(Keys.Back);
            Assert.Equal("quitGame", Game1.strPopup);

            // Cancel, by key and by its click id 19: the prompt's regions go with it.
            Frame(Keys.W);
            Assert.Equal("", Game1.strPopup);
            Assert.Empty(Game1.lstMouseClicks);
            // The cancel region is re-added by hand because cancelling by key removed every
            // region.
            Game1.strPopup = "quitGame";
            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(679, 260, 115, 25), 19, 0));
            Click(19);
            Assert.Equal("", Game1.strPopup);
            Assert.Empty(Game1.lstMouseClicks);
            Frame();
            Assert.Equal(Game1.GameState.PressStart, Game1.currentState);

            // Confirming sets bQuit, not a state change.
            Game1.strPopup = "quitGame";
            Frame(Keys.D);
            Assert.True(Game1.bQuit);
        }

        /// <summary>
        /// ContInput takes a click on the region the cursor was over last frame.
        /// </summary>
        private void Click(int iAction)
        {
            // UpdateClick runs here without an UpdateFrame, and the tests check the click's effect
            // as soon as this returns. The left button (the first ButtonState) is pressed for that
            // one call, then released and disabled again so no later frame sees it still down.
            input.MouseActive = true;
            input.UpdateDisable();
            input.MouseOnNumber = iAction;
            input.MsState = new MouseState(0, 0, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            input.UpdateClick();
            input.MsState = new MouseState();
            input.UpdateDisable();
        }

        [Fact]
        public void TheCursorTakesTheRegionUnderTheMousePoint()
        {
            // The region spans x 679 to 793 and y 260 to 284.
            MouseClick mcCancel = new MouseClick(new Rectangle(679, 260, 115, 25), 19, 0);
            input.MouseOnNumber = 0;
            // One pixel left of and above the region, so MouseOnNumber stays at its 0.
            Game1.spCursor.Location = new Vector2(678, 259); // just off the region's corner
            mcCancel.Update(input);
            Assert.Equal(0, input.MouseOnNumber);

            Game1.spCursor.Location = new Vector2(679, 260);
            mcCancel.Update(input);
            // The cursor is moved away so it sits over no region in later tests.
            Game1.spCursor.Location = Vector2.Zero;
            Assert.Equal(19, input.MouseOnNumber);
        }

        [Fact]
        public void OptionsFromTheMapReachKeyBinding()
        {
            OnQuietMap();
            // O on the quiet map opens the options menu.
            Frame(Keys.O);
            Assert.Equal(Game1.GameState.MenuNew, Game1.currentState);

            // Options: Gameplay Options is the third entry, Bind Keys the fourth there.
            foreach (Keys key in new Keys[] { Keys.Down, Keys.Down, Keys.D, Keys.Down, Keys.Down, Keys.Down, Keys.D, Keys.D })
            {
                // An idle frame follows each key, so consecutive Downs arrive as separate presses.
                Frame(key);
                Frame();
            }
            Frame(Keys.I);
            GameStateMenu.Initialize();
            Global.Initialize();

            Assert.Equal(Keys.I, input.GetKey("Up"));
        }

        [Fact]
        public void TravelLoadsTheNextMapAfterTheFadeButNotInTrial()
        {
            OnQuietMap();
            Game1.mapMain.SetSelection(6); // map1's travel item to map2

            // Click id 8 is the travel action. In trial mode it starts no fade and leaves
            // strNextMap empty.
            Click(8);
            Assert.True(Game1.bIsTrialMode);
            Assert.False(Game1.bDrawTransition);
            Assert.Equal("", Game1.mapMain.strNextMap);

            // Trial mode is turned off only around the travel, and the finally puts it back even
            // if a frame throws.
            Game1.bIsTrialMode = false;
            try
            {
                Click(8);
                for (int i = 0; i < 20; i++)
                    Frame();
            }
            finally
            {
                Game1.bIsTrialMode = true;
            }
            // After the fade, map2 is loaded and strNextMap is emptied again.
            Assert.Equal("map2", Game1.mapMain.Title);
            Assert.Equal("", Game1.mapMain.strNextMap);
            Assert.Equal(Game1.GameState.Map, Game1.currentState);

            // Dispose does not restore the map, so map1 is reloaded here.
            Game1.mapMain.Load("map1", game.Content);
        }

        [Fact]
        public void ALockedLevelOnTheMapCannotBeSelectedSoItIsNotStarted()
        {
            // No level is unlocked, and item 0 is selected before OnQuietMap, so the comic marked
            // viewed there is item 0's.
            Global.lstUnlockedLevels = new List<int>();
            Game1.mapMain.SetSelection(0);
            OnQuietMap();

            Frame(Keys.Right); // ForestCave, level 2, is locked
            Assert.Equal(0, Game1.mapMain.Selection.Index);

            // Item 0 itself still starts: D moves to Loading with CandyHills as the level name.
            Frame(Keys.D);
            Assert.Equal(Game1.GameState.Loading, Game1.currentState);
            Assert.Equal("CandyHills", Global.strLevelName);
        }

        #endregion

        #region Pop-ups

        [Fact]
        public void MapKeysOpenTheShopAndTheQuitPromptWhichSavesAndGoesToTheTitle()
        {
            OnQuietMap();

            // S opens the shop; an idle frame lets it register its regions, among them action 16.
            Frame(Keys.S);
            Assert.Equal("shop", Game1.strPopup);
            Frame();
            Assert.Contains(Game1.lstMouseClicks, mc => mc.ClickAction == 16);
            // Closing the shop with W drops its regions and saves.
            Frame(Keys.W);
            Assert.Equal("", Game1.strPopup);
            Assert.Empty(Game1.lstMouseClicks);
            Assert.True(SaveExists());
            // The save is removed so the next check can show that cancelling the quit prompt does
            // not save.
            File.Delete(Path.Combine(strSaveRoot, Global.containerName, Global.fileName_options));

            Frame(Keys.Back);
            Assert.Equal("quitMap", Game1.strPopup);
            Frame(Keys.W);
            Assert.Equal("", Game1.strPopup);
            Assert.False(SaveExists());

            Frame(Keys.Back);
            // Confirming saves first, then fades to the title.
            Frame(Keys.D);
            Assert.True(SaveExists());
            for (int i = 0; i < 20; i++)
                Frame();
            Assert.Equal(Game1.GameState.PressStart, Game1.currentState);
        }

        [Fact]
        public void NoticesChainOnAndTheStylesExplanationComesOnce()
        {
            Game1.strPopup = "spaceExplain1";
            for (int i = 2; i <= 5; i++)
            {
                // S moves each notice on to the next, from spaceExplain2 to spaceExplain5; D on
                // the fifth closes it.
                Frame(Keys.S);
                Assert.Equal("spaceExplain" + i, Game1.strPopup);
            }
            Frame(Keys.D);
            Assert.Equal("", Game1.strPopup);

            // With the styles explanation not yet shown, unlockStyle3 chains through its second
            // page to the styles page.
            Global.bStylesExplained = false;
            Game1.strPopup = "unlockStyle3";
            Frame(Keys.D);
            Assert.Equal("unlockStyle3p2", Game1.strPopup);
            Frame(Keys.D);
            Assert.Equal("styles", Game1.strPopup);
            Frame(Keys.D);
            Assert.Equal("", Game1.strPopup);

            // The next unlock closes after its two pages with no styles page, so the explanation
            // is shown only once.
            Game1.strPopup = "unlockStyle4";
            Frame(Keys.D);
            Frame(Keys.D);
            Assert.Equal("", Game1.strPopup);

            Game1.strPopup = "welcome1.1";
            Frame(Keys.D);
            Assert.Equal("welcome1.1p2", Game1.strPopup);
        }

        [Fact]
        public void ANewComicIsOfferedOnceShownAndSaved()
        {
            // Unlike OnQuietMap, the selected comic is not marked viewed, so the map offers it.
            Game1.currentState = Game1.GameState.Map;
            Global.bSpaceExplained = true;
            Frame();
            Frame();
            int iComic = Game1.mapMain.Selection.Comic;
            Assert.NotEqual(0, iComic);
            Assert.Equal("newComic", Game1.strPopup);

            Frame(Keys.D);
            Assert.Equal("comic", Game1.strPopup);
            // While the comic is shown, iDisplayCredits holds its number.
            Assert.Equal(iComic, Game1.iDisplayCredits);
            Frame(Keys.W);
            Assert.Equal("", Game1.strPopup);
            // Viewed comics are saved as a list of "|"-prefixed entries, so "|" plus the number
            // finds this one.
            Assert.Contains("|" + iComic, File.ReadAllText(Path.Combine(strSaveRoot, Global.containerName, Global.fileName_options)));

            // The comic is now viewed, so an idle frame does not offer it again.
            Frame();
            Assert.Equal("", Game1.strPopup);
        }

        [Fact]
        public void TheShopNoticeComesOncePerPriceAndOpensTheShop()
        {
            OnQuietMap();
            // Cash exactly equal to the current price opens the buyChar notice on the next frame.
            Global.iCash = Game1.shop.iCurrentPrice;

            Frame();
            Assert.Equal("buyChar", Game1.strPopup);
            Frame(Keys.D);
            Assert.Equal("shop", Game1.strPopup);

            // The shop is closed by hand; at the same price the notice does not come again.
            Game1.strPopup = "";
            Frame();
            Assert.Equal("", Game1.strPopup);
        }

        /// <summary>
        /// The shop as the map opens it, fresh: Left turns to the extras, where the Enemy page
        /// (100 stamps) is second.
        /// </summary>
        [Fact]
        public void TheShopSellsWhatTheStampsPayForAndRefusesTheRest()
        {
            // A fresh Shop and Bestiary start with no purchases and no unlocks; Dispose restores
            // the game's own.
            Game1.shop = new Shop(game.Content);
            Game1.bst = new Bestiary(game.Content);
            // Cash is 0 while the map settles, so each purchase below depends only on the cash set
            // just before it.
            Global.iCash = 0;
            OnQuietMap();
            Frame(Keys.S);
            Frame();
            Frame(Keys.Left);
            Frame(Keys.Up);

            // 99 is one stamp short: cash stays 99 and no enemy page unlocks.
            Global.iCash = 99;
            Frame(Keys.D);
            Assert.Equal(99, Global.iCash);
            Assert.Empty(Game1.bst.getLstUnlocked()[1]);

            Global.iCash = 100;
            // 100 pays exactly: cash drops 100 → 0, and exactly one enemy page unlocks.
            Frame(Keys.D);
            Assert.Equal(0, Global.iCash);
            int iPage = Assert.Single(Game1.bst.getLstUnlocked()[1]);

            Frame(Keys.D); // the message
            Frame(Keys.W);
            Assert.Equal("", Game1.strPopup);
            // The save holds that single page as "<bstEnemies>|n</bstEnemies>".
            Assert.Contains("<bstEnemies>|" + iPage + "</bstEnemies>", File.ReadAllText(Path.Combine(strSaveRoot, Global.containerName, Global.fileName_options)));
        }

        [Fact]
        public void TheBestiaryTurnsCategoriesAndPagesByKeysAndSavesOnClose()
        {
            Game1.bst = new Bestiary(game.Content);
            // Enemy page 5 is the only unlocked page in category 1.
            Game1.bst.UnlockEntry(1, 5);
            // GetValue hands back the Bestiary's own array, so the reads below see the pages as
            // keys move them.
            int[] iPages = (int[])typeof(Bestiary).GetField("iActiveEntry", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game1.bst);
            OnQuietMap();
            Frame(Keys.B);
            // The idle frame after B loads the Bestiary's content.
            Frame();
            Assert.True(Game1.bst.isLoaded());

            Frame(Keys.Right);
            Assert.Equal(1, Game1.bst.ActiveBst);
            // Up moves the page to 1, so two Downs pass 0 and wrap to the last page,
            // getTotalEntries(1) - 1.
            Frame(Keys.Up);
            Assert.Equal(1, iPages[1]);
            Frame(Keys.Down);
            Frame(Keys.Down);
            Assert.Equal(Game1.bst.getTotalEntries(1) - 1, iPages[1]);
            // From category 1, two Lefts go to 0 and then wrap to 2, the last of the three unlock
            // slots.
            Frame(Keys.Left);
            Frame(Keys.Left);
            Assert.Equal(2, Game1.bst.ActiveBst);
            // Turning pages does not change what is unlocked.
            Assert.Equal(new List<int> { 5 }, Game1.bst.getLstUnlocked()[1]);

            Frame(Keys.W);
            Assert.Equal("", Game1.strPopup);
            // Closing unloads the Bestiary and saves the enemy list.
            Assert.False(Game1.bst.isLoaded());
            Assert.Contains("<bstEnemies>|5</bstEnemies>", File.ReadAllText(Path.Combine(strSaveRoot, Global.containerName, Global.fileName_options)));
        }

        [Fact]
        public void TheCreditsOpenOnTheirFirstPageAndFlip()
        {
            OnQuietMap();
            Game1.iDisplayCredits = 2; // as a comic leaves it
            Frame(Keys.C);
            // Opening the credits resets iDisplayCredits to their first page, 0.
            Frame();
            Assert.Equal(0, Game1.iDisplayCredits);

            // RunOneFrame runs a full update and draw.
            game.RunOneFrame(); // the draw's setup pass
            Frame(Keys.Right);
            Assert.Equal(1, Game1.iDisplayCredits);
            Frame(Keys.Left);
            Assert.Equal(0, Game1.iDisplayCredits);
            Frame(Keys.C);
            Assert.Equal("", Game1.strPopup);
        }

        #endregion

        #region Menus

        /// <summary>
        /// The pause menu as a level opens it, every MenuOld screen on its first entry.
        /// </summary>
        private void InPauseMenu()
        {
            // Every MenuOld starts on its first entry, so key sequences count entries from the
            // top; Dispose restores the real selections.
            foreach (MenuOld menu in Game1.menus.Values)
                menu.Selection = 0;
            Game1.currentState = Game1.GameState.Menu;
            Game1.strActiveMenu = "Pause";
        }

        [Fact]
        public void ADifficultyChosenOnTheMapOrInThePauseMenuSetsItsModifiers()
        {
            // -1 then SetDifficulty(1) puts the game on Medium with Medium's modifiers before the
            // menu opens.
            Global.iDifficulty = -1;
            Global.SetDifficulty(1);
            OnQuietMap();
            // The options menu opens on its first entry, Select Difficulty.
            Menu.ActiveItem = 0;
            Frame(Keys.O);
            Frame(Keys.D); // Select Difficulty opens on the current one, Medium
            // Down from Medium selects difficulty 2, and D applies it with the modifiers checked
            // below.
            Frame(Keys.Down);
            Frame(Keys.D);
            Assert.Equal(2, Global.iDifficulty);
            Assert.Equal(2.0f, Global.fDamageMod);
            Assert.Equal(1.4f, Global.fEnemySpeed);
            Assert.True(Global.bWeakBullets);

            // Pause, Options, Difficulty, then Up to the last, D.
            InPauseMenu();
            // Down twice reaches Options, D opens it, D opens Difficulty, and Up wraps to
            // difficulty 3; choosing it returns to Options.
            foreach (Keys key in new Keys[] { Keys.Down, Keys.Down, Keys.D, Keys.D, Keys.Up, Keys.D })
                Frame(key);
            Assert.Equal(3, Global.iDifficulty);
            Assert.Equal(2.5f, Global.fDamageMod);
            Assert.Equal(0, Global.iReviveSetting);
            Assert.Equal("Options", Game1.strActiveMenu);

            // A fresh start is on Normal with Normal's modifiers, as choosing Normal would leave
            // it; the game's assembly is loaded afresh to see its start values.
            Global.iDifficulty = -1;
            Global.SetDifficulty(1);
            // A collectible AssemblyLoadContext loads a second copy of the game assembly. Its
            // Global statics hold only their initial values, untouched by this or any other test.
            Type globalFresh = new System.Runtime.Loader.AssemblyLoadContext("fresh start", true)
                .LoadFromAssemblyPath(typeof(Global).Assembly.Location).GetType(typeof(Global).FullName);
            // GetField without binding flags finds public fields only; the static values are
            // compared field by field with those SetDifficulty(1) left.
            foreach (string strField in new string[] { "iDifficulty", "iExpMod", "fDamageMod", "fAttackMod", "fSpawnRate",
                "fEnemySpeed", "iReviveSetting", "bWeakBullets", "bStrongBullets", "bNoFall" })
                Assert.Equal(typeof(Global).GetField(strField).GetValue(null), globalFresh.GetField(strField).GetValue(null));
        }

        /// <summary>
        /// Every placeholder sound is the same blank sample, so the sound test's first sound is
        /// swapped here for a disposed one, which fails in MonoGame's play call.
        /// </summary>
        [Fact]
        public void TheSoundTestPlaysOnlyOnceBought()
        {
            // The private static sound table is read by reflection, and the game's own array is
            // kept to be put back in the finally.
            Dictionary<string, SoundFX[]> dictSounds = (Dictionary<string, SoundFX[]>)typeof(SoundMan).GetField("soundsVariant", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            SoundFX[] sfxGame = dictSounds[SoundMan.SoundName(0)];
            SoundEffect seDisposed = new SoundEffect(new byte[4], 22050, AudioChannels.Mono);
            // Disposed before use, so any attempt to play it throws.
            seDisposed.Dispose();
            dictSounds[SoundMan.SoundName(0)] = new SoundFX[] { new SoundFX(seDisposed, 0f, 1f, false) };
            try
            {
                Global.bSoundTestUnlocked = false;
                InPauseMenu();
                // Down twice to Options, D, then Down and D open the Sound menu.
                foreach (Keys key in new Keys[] { Keys.Down, Keys.Down, Keys.D, Keys.Down, Keys.D })
                    Frame(key);
                Assert.Equal("Sound", Game1.strActiveMenu);

                // No exception while the sound test is locked shows nothing was played.
                Frame(Keys.D); // PlaySound, refused: the disposed sound is not played
                Global.bSoundTestUnlocked = true;
                FrameworkDispatcher.Update(); // takes back the finished sounds, so the pool has room
                // Once it is unlocked, the same key throws, and the stack trace shows the throw
                // came from SoundEffect.Play.
                Exception exPlayed = Assert.ThrowsAny<Exception>(() => Frame(Keys.D));
                Assert.Contains("SoundEffect.Play(", exPlayed.StackTrace);
            }
            finally
            {
                dictSounds[SoundMan.SoundName(0)] = sfxGame;
            }
        }

        #endregion

        #region Saved progress

        [Fact]
        public void SavedProgressComesBack()
        {
            // Each value differs from the one set after saving, so every assertion shows that
            // loading brought it back.
            Global.iCash = 321;
            Global.lstFrosting.Remove(4);
            Global.UnlockLevel(5);
            Global.iUnlockedStyles.Add(3);
            Game1.bst.getLstUnlocked()[1].Add(2);
            Game1.mapMain.getLstSelected()[1] = 2;
            Global.bSpaceExplained = true;
            // SaveData writes to this test's folder.
            Game1.SaveData();

            Global.iCash = 0;
            Global.lstFrosting = new List<int>(Global.lstLevels);
            Global.lstUnlockedLevels = new List<int>();
            Global.iUnlockedStyles = new List<int> { 0 };
            Global.iActiveStyles = new List<int> { 0 };
            Game1.bst.getLstUnlocked()[1] = new List<int>();
            Game1.mapMain.setLstSelected(new int[8]);
            Global.bSpaceExplained = false;

            // Everything set after the save is what LoadProgress must overwrite.
            Game1.LoadProgress();

            Assert.Equal(321, Global.iCash);
            Assert.DoesNotContain(4, Global.lstFrosting);
            Assert.Contains(5, Global.lstUnlockedLevels);
            Assert.Contains(3, Global.iUnlockedStyles);
            // Style 3 was only unlocked before saving, yet after loading it is also active.
            Assert.Contains(3, Global.iActiveStyles);
            Assert.Contains(2, Game1.bst.getLstUnlocked()[1]);
            // The stored map selection comes back as the map's current entry.
            Assert.Equal(2, Game1.mapMain.Selection.Index);
            Assert.True(Global.bSpaceExplained);
            // A full save with the space explanation done opens no pop-up.
            Assert.Equal("", Game1.strPopup);
        }

        [Fact]
        public void WithoutASaveNothingIsLoadedAndAnOldSaveGetsTheWelcome()
        {
            Global.iCash = 5;
            // Without a save file, LoadProgress changes nothing: cash stays 5 and frosting keeps
            // the snapshot's values.
            Game1.LoadProgress();
            Assert.Equal(5, Global.iCash);
            Assert.Equal(lstFrostingGame, Global.lstFrosting);
            Assert.Equal("", Game1.strPopup);

            // A save holding only <cash> is written through the same device the game uses.
            Global.SaveDevice.Save(Global.containerName, Global.fileName_options, stream => new XDocument(new XElement("Save", new XElement("cash", 7))).Save(stream));
            Game1.LoadProgress();
            Assert.Equal(7, Global.iCash);
            // Its cash is read, and a save this sparse gets the welcome pop-up.
            Assert.Equal("welcome1.1", Game1.strPopup);
        }

        #endregion
    }
}
