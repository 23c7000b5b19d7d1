/*
 * Starts CandyHills as the map does and runs it with Game1's UpdateFrame, checking what loads,
 * style switching, completion and saving, pausing and checkpoints, shooting, pits, secret modes
 * and the level editor. Each test calls Start, which steps the loader until the state leaves
 * Loading, before it drives the level with Frame. Field initializers snapshot the static state the
 * tests change, the constructor installs the test's ContInput, and Dispose restores the snapshot
 * and resets the level globals: mode, pause, checkpoints, offset, edit state and bullets. No save
 * device is swapped in here, so the completion test saves through whatever Global.SaveDevice
 * holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ChesterClean.Tests
{
    /// <summary>
    /// A level started as the map starts it and run by Game1's frame: CandyHills, the first item
    /// of map1 (level 1; it unlocks level 2 and the Sketch style). Keys are fed through a fresh
    /// ContInput's KeyState; UpdateFrame does not poll the devices, so a key given to a frame is a
    /// fresh press. The shared game state the tests change is put back afterwards.
    /// </summary>
    public class LevelTests : IDisposable
    {
        private Game1 game = TestGame.Game;
        private ContInput input = new ContInput();
        private GameTime gameTime = new GameTime(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1 / 60.0));

        private ContInput contInputGame = Game1.contInput;
        private Game1.GameState stateGame = Game1.currentState;
        private string strActiveMenuGame = Game1.strActiveMenu;
        private List<int> iActiveStylesGame = new List<int>(Global.iActiveStyles), iUnlockedStylesGame = new List<int>(Global.iUnlockedStyles);
        /// <summary>
        /// Per-difficulty lists of completed level numbers: easy, medium and hard.
        /// </summary>
        private List<int> lstEasyGame = new List<int>(Global.lstEasy), lstMediumGame = new List<int>(Global.lstMedium), lstHardGame = new List<int>(Global.lstHard);
        private List<int> lstUnlockedLevelsGame = new List<int>(Global.lstUnlockedLevels), lstUnlocksOneGame = new List<int>(Global.lstUnlocksOne);
        private List<int> lstBstOtherGame = new List<int>(Game1.bst.getLstUnlocked()[2]);
        private int[] iMapSelectedGame = (int[])Game1.mapMain.getLstSelected().Clone();
        private int iDifficultyGame = Global.iDifficulty;
        private bool bRaveGame = Global.bRaveUnlocked, bCollisionGame = Global.bCollisionUnlocked, bDeityGame = Global.bDeityUnlocked;
        /// <summary>
        /// Character 4 is Block; a test unlocks it to switch to it.
        /// </summary>
        private bool bNoFallGame = Global.bNoFall, bBlockLockedGame = Game1.lstCharacters[4].Locked;
        private Character charActiveGame = Game1.charActive;
        private int iCharacterGame = Global.iCharacter, iLastCharGame = Global.iLastChar;

        public LevelTests()
        {
            input.UpdateDisable();
            Game1.contInput = input;
        }

        public void Dispose()
        {
            Game1.contInput = contInputGame;
            Game1.currentState = stateGame;
            Game1.strActiveMenu = strActiveMenuGame;
            Game1.strPopup = "";
            Game1.iDrawAlertCounter = 0;
            Game1.bEdit = false;
            Game1.iEdit = 0;
            Edits.iShadeXStart = Edits.iShadeYStart = Edits.iShadeXEnd = Edits.iShadeYEnd = 0;
            Global.iActiveStyles = iActiveStylesGame;
            Global.iUnlockedStyles = iUnlockedStylesGame;
            Global.lstEasy = lstEasyGame;
            Global.lstMedium = lstMediumGame;
            Global.lstHard = lstHardGame;
            Global.lstUnlockedLevels = lstUnlockedLevelsGame;
            Global.lstUnlocksOne = lstUnlocksOneGame;
            Game1.bst.getLstUnlocked()[2] = lstBstOtherGame;
            Game1.mapMain.setLstSelected(iMapSelectedGame);
            Global.iDifficulty = iDifficultyGame;
            Global.bRaveUnlocked = bRaveGame;
            Global.bCollisionUnlocked = bCollisionGame;
            Global.bDeityUnlocked = bDeityGame;
            Global.iMode = 0;
            Sprite.bCollisionMode = false;
            Global.bPause = false;
            // Cleared because a checkpoint left behind would place the next test's start there.
            Global.dictCheckpoints.Clear();
            Global.levelOffset = Vector2.Zero;
            Global.bNoFall = bNoFallGame;
            Global.iKnockedCharacters.Clear();
            // The character a test left active is reset before it is replaced, then the original
            // is restored and reset too, so neither carries over position or life.
            Game1.charActive.Reset();
            Game1.charActive = charActiveGame;
            Game1.charActive.Reset();
            Game1.lstCharacters[4].Locked = bBlockLockedGame;
            Global.iCharacter = iCharacterGame;
            Global.iLastChar = iLastCharGame;
            Game1.iSwitchPause = 0;
            Game1.bulletsUser.Clear();
        }

        /// <summary>
        /// Starts CandyHills as Map does on Select and runs frames while it loads; returns how
        /// many.
        /// </summary>
        private int Start()
        {
            Game1.mapMain.SetSelection(0);
            // The same three steps as Map's Select: the load text and level number from the
            // selected item, then StartLevel with its title.
            Global.strLoadText = Game1.mapMain.Selection.LoadText;
            Global.iLevel = Game1.mapMain.Selection.LevelNumber;
            Game1.StartLevel(Game1.mapMain.Selection.Title);

            int iFrames = 0;
            // Capped at 20 frames, so a loader that never finishes ends the loop and the test's
            // assertions fail instead of hanging.
            while (Game1.currentState == Game1.GameState.Loading && iFrames < 20)
            {
                game.UpdateFrame(gameTime);
                iFrames++;
            }
            return iFrames;
        }

        private void Frame(params Keys[] keys)
        {
            // Unlike Game1Tests, the key state is left set after the frame; the next Frame call
            // replaces it.
            input.KeyState = new KeyboardState(keys);
            game.UpdateFrame(gameTime);
        }

        [Fact]
        public void LevelLoadsOneStagePerFrameThenPlaysFromItsStart()
        {
            // Nine loading stages take one frame each, and the tenth frame starts play.
            Assert.Equal(10, Start()); // stages 0 to 8, then the start

            Assert.Equal(Game1.GameState.Level, Game1.currentState);
            // Platform 2 is the moving platform the later tests watch.
            Assert.Equal(5, Game1.platforms.Count);
            Assert.Equal(2, Game1.platforms[2].Nodes.Count); // group 1's platMove path
            Assert.Equal(6, Game1.sprites.Count); // 2 background, 4 level sprites
            Assert.Equal(7, Game1.enemies.Count);
            Assert.Single(Game1.enemyTriggers);
            Assert.Equal(8, Game1.items.Count);
            // startX 200, startY 400: the character at the screen's top-left stands there.
            Assert.Equal(new Vector2(-200, -400), Global.levelOffset);
            Assert.Equal(Vector2.Zero, Game1.charActive.Image.Location);
        }

        [Fact]
        public void ShouldersSwitchAmongActiveStylesInIdOrderWithTheirModifiers()
        {
            // The styles are listed in unlock order, yet E steps by id: 0 → 3 → 5 → 0, and Q from
            // 0 goes back to 5.
            Global.iActiveStyles = new List<int> { 0, 5, 3 }; // in unlock order
            Start();
            Sprite spPlatform = Game1.platforms[2].Image;

            Frame(Keys.E);
            Assert.Equal(3, Global.iStyle);
            Assert.Equal(0.75f, Global.fStylePlatSpeed);
            // Switching to style 3 swaps each sprite's image to its sheet for that style and the
            // bloom to preset 3.
            Assert.Same(spPlatform.Sheets[3], spPlatform.Img);
            Assert.Same(BloomSettings.PresetSettings[3], Game1.bloom.Settings);

            Frame(Keys.E);
            Assert.Equal(5, Global.iStyle);
            Assert.Equal(1f, Global.fStylePlatSpeed);
            Assert.True(Global.fStyleDropRate < 1f);

            Frame(Keys.E);
            Assert.Equal(0, Global.iStyle);
            Assert.Equal(1f, Global.fStyleDropRate);

            Frame(Keys.Q);
            Assert.Equal(5, Global.iStyle);
        }

        [Fact]
        public void ReachingTheEndCompletesUnlocksAndSavesBeforeTheMap()
        {
            // On difficulty 1, completion is recorded in the easy and medium lists but not the
            // hard one.
            Global.iDifficulty = 1;
            Start();
            // The checkpoint is added so the test can show that completion clears it.
            Global.AddCheckpoint("CandyHills", new Vector2(1200, 550));
            // iSolid 6 marks the level's end platform.
            Platform platEnd = Game1.platforms.Single(platform => platform.iSolid == 6);
            // Screen position is level position plus levelOffset, so this puts the character on
            // the end platform.
            Game1.charActive.Image.Location = platEnd.Location + Global.levelOffset;

            Frame();

            Assert.Equal(Game1.GameState.Map, Game1.currentState);
            Assert.Contains(1, Global.lstEasy);
            Assert.Contains(1, Global.lstMedium);
            Assert.DoesNotContain(1, Global.lstHard);
            Assert.Contains(2, Global.lstUnlockedLevels);
            Assert.Contains(1, Global.iActiveStyles);
            // The style's journal page is refused once on the map.
            Assert.Contains(19, Game1.bst.getLstUnlocked()[2]);
            Assert.False(Global.dictCheckpoints.ContainsKey("CandyHills"));

            XDocument xSave = null;
            // Read through the same save device the game used; "|2" in levels is the newly
            // unlocked level, and "|1" in compLevelsMedium is this completion.
            Global.SaveDevice.Load(Global.containerName, Global.fileName_options, stream => xSave = XDocument.Load(stream));
            Assert.Contains("|2", xSave.Root.Element("levels").Value);
            Assert.Contains("|1", xSave.Root.Element("compLevelsMedium").Value);
        }

        [Fact]
        public void PauseKeepsTheOffsetAndLastCheckpointPutsTheLevelBack()
        {
            Start();
            Platform platMoving = Game1.platforms[2];
            // Thirty frames move platform 2 away from its saved start, LocSave.
            for (int i = 0; i < 30; i++)
                Frame();
            Assert.NotEqual(platMoving.LocSave, platMoving.Location);
            Vector2 v2Offset = Global.levelOffset;

            // Pausing zeroes levelOffset and keeps the level's offset in levelTempOffset.
            Frame(Keys.Enter);
            Assert.Equal(Game1.GameState.Menu, Game1.currentState);
            Assert.Equal("Pause", Game1.strActiveMenu);
            Assert.True(Global.bPause);
            Assert.Equal(Vector2.Zero, Global.levelOffset);
            Assert.Equal(v2Offset, Global.levelTempOffset);

            // Reached meanwhile: Last Checkpoint, the second entry, starts there.
            Global.AddCheckpoint("CandyHills", new Vector2(1200, 550));
            for (int i = 0; i < 4; i++)
                Frame(Keys.Up);
            // One Down after the Ups lands on the second entry, Last Checkpoint.
            Frame(Keys.Down);
            Frame(Keys.D);

            Assert.Equal(Game1.GameState.Level, Game1.currentState);
            Assert.False(Global.bPause);
            // Offset is screen point minus level point: 52 − 1200 = −1148 and 90 − 550 = −460.
            Assert.Equal(new Vector2(52 - 1200, 90 - 550), Global.levelOffset); // the feet's middle on it
            // Restarting from the checkpoint also puts the moving platform back at LocSave.
            Assert.Equal(platMoving.LocSave, platMoving.Location);
        }

        #region Ground, pits and checkpoints

        [Fact]
        public void AShotFiredOnTheGroundFliesOn()
        {
            Game1.lstCharacters[4].Locked = false; // Block, whose shot is the LCD laser
            Start();
            // Two rounds: the first shooter is character 0, then after the switch character 4,
            // Block (iShooter × 4).
            for (int iShooter = 0; iShooter < 2; iShooter++)
            {
                for (int i = 0; i < 60; i++)
                    Frame(); // lands on the floor, or waits out the switch
                Assert.Equal(iShooter * 4, Global.iCharacter);
                Frame(Keys.S);
                // The shot just fired is the last in bulletsUser.
                Bullet shot = Game1.bulletsUser.Last();
                Vector2 v2Fired = shot.Image.Location;

                for (int i = 0; i < 30; i++)
                    Frame();
                Assert.True(shot.Image.Active);
                // Still active and 360 px further right after 30 frames, 12 px a frame.
                Assert.Equal(360, shot.Image.Location.X - v2Fired.X);
                Frame(Keys.Space); // RT: the next one takes over
            }
        }

        [Fact]
        public void WalkingIntoAPitEndsTheFall()
        {
            // Falling is turned on for this test, so a pit knocks the character out.
            Global.bNoFall = false;
            Start();
            for (int i = 0; i < 60; i++)
                Frame();
            // The ground position is kept in level coordinates, so scrolling does not affect the
            // comparison.
            Vector2 v2Ground = Game1.charActive.Image.Location - Global.levelOffset;

            // Off the floor's left end, and down.
            bool bKnockedOut = false;
            // Capped at 200 frames; the loop stops as soon as Life reaches 0.
            for (int i = 0; i < 200 && !bKnockedOut; i++)
            {
                Frame(Keys.Left);
                bKnockedOut = Game1.charActive.Life == 0;
            }
            Assert.True(bKnockedOut);
            Assert.Equal(v2Ground.Y, Game1.charActive.Image.Location.Y - Global.levelOffset.Y); // back on the last ground
        }

        [Fact]
        public void ALevelEnteredAtItsCheckpointStandsThere()
        {
            Global.AddCheckpoint("CandyHills", new Vector2(1200, 550)); // the checkpoint item's centre
            Start();
            for (int i = 0; i < 60; i++)
                Frame();

            Rectangle rBox = Game1.charActive.Image.BoundBox();
            // The character stands on the floor: its box's bottom equals the top of platform 0.
            Assert.Equal(Game1.platforms[0].Image.BoundBox().Top, rBox.Bottom);
            // The box's centre, converted to level coordinates by subtracting the offset, is at
            // the checkpoint's x, 1200.
            Assert.Equal(1200, rBox.Center.X - (int)Global.levelOffset.X);
        }

        #endregion

        [Fact]
        public void BackTurnsToTheNextBoughtSecretModeOnly()
        {
            Start();
            // The unlock flags are set after Start, so they apply to the running level.
            Global.bRaveUnlocked = false;
            Global.bCollisionUnlocked = true;
            Global.bDeityUnlocked = true;

            // Rave mode is locked, so from 0 R skips 1 and goes to 2, collision mode, which turns
            // on Sprite.bCollisionMode.
            Frame(Keys.R);
            Assert.Equal(2, Global.iMode);
            Assert.True(Sprite.bCollisionMode);
            Frame(Keys.R);
            Assert.Equal(3, Global.iMode);
            Assert.False(Sprite.bCollisionMode);
            // From 3, R returns to 0.
            Frame(Keys.R);
            Assert.Equal(0, Global.iMode);
        }

        [Fact]
        public void EditModeFreezesTheLevelAndRemovesWhatIsSelected()
        {
            Start();
            Platform platMoving = Game1.platforms[2];

            Frame(Keys.F1);
            Assert.True(Game1.bEdit);
            Assert.Equal(1, Game1.iEdit);
            Vector2 v2Location = platMoving.Location;
            Frame();
            // In edit mode a frame leaves the moving platform where it was.
            Assert.Equal(v2Location, platMoving.Location);

            // Right click on the platform, then Delete.
            Game1.spCursor.Location = platMoving.Location + Global.levelOffset + new Vector2(128, 30);
            // The third ButtonState is the right button, held for one frame to select what is
            // under the cursor; the offset puts the cursor inside the platform.
            input.MsState = new MouseState(0, 0, 0, ButtonState.Released, ButtonState.Released, ButtonState.Pressed, ButtonState.Released, ButtonState.Released);
            Frame();
            input.MsState = new MouseState();
            Frame(Keys.Delete);
            // Delete removes the selected platform: 5 → 4.
            Assert.Equal(4, Game1.platforms.Count);
            Assert.DoesNotContain(platMoving, Game1.platforms);

            Frame(Keys.F1);
            Assert.False(Game1.bEdit);
            Assert.Equal(0, Game1.iEdit);
        }

        [Fact]
        public void AddShadeOrdersTheCornersAndStartsAfreshAfterEachRectangle()
        {
            // Both corners placed, the end above and left of the start.
            Edits.iShadeXStart = 500;
            Edits.iShadeYStart = 400;
            Edits.iShadeXEnd = 100;
            Edits.iShadeYEnd = 50;

            // AddShade orders the corners: x from min(500, 100) = 100, width 500 − 100 = 400; y
            // from 50, height 400 − 50 = 350.
            Assert.Equal(new Rectangle(100, 50, 400, 350), Edits.AddShade());
            // All four corners go back to 0 once the rectangle is made, so the next shade starts
            // fresh.
            Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { Edits.iShadeXStart, Edits.iShadeYStart, Edits.iShadeXEnd, Edits.iShadeYEnd });

            // Only a start placed, and the button up: no rectangle yet.
            Assert.Equal(new Rectangle(0, 0, 0, 0), Edits.AddShade());
            Assert.Equal(0, Edits.iShadeXEnd);
        }
    }
}
