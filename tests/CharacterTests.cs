using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ChesterClean.Tests
{
    /// <summary>
    /// Characters as the level frame runs them: Update with a ContInput whose KeyState holds the
    /// keys (D jump, S attack, A special, arrows; every frame's key counts as a fresh press unless
    /// InputDisable marks it held), against platforms put straight into lstActivePlats. Screen and
    /// level space are the same (offset 0) and the camera margins are moved out of the way. The
    /// shared game state is put back afterwards.
    /// </summary>
    public class CharacterTests : IDisposable
    {
        /// <summary>
        /// Shared game state is read here, before the constructor changes it. xUnit builds a new
        /// instance for every test, so each test snapshots the state and Dispose puts it back.
        /// </summary>
        private Game1 game = TestGame.Game;
        private ContInput input = new ContInput();
        private GameTime gameTime = new GameTime(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1 / 60.0));

        private ContInput contInputGame = Game1.contInput;
        private Game1.GameState stateGame = Game1.currentState;
        private Character charActiveGame = Game1.charActive;
        private int iCharacterGame = Global.iCharacter, iLastCharGame = Global.iLastChar;
        private bool[] bLockedGame = Game1.lstCharacters.Select(c => c.Locked).ToArray();
        private int[] iExpGame = Game1.lstCharacters.Select(c => c.Exp).ToArray(), iElementGame = Game1.lstCharacters.Select(c => c.ElementType).ToArray();
        private int[] iJumpMaxGame = Game1.lstCharacters.Select(c => c.JumpMax).ToArray();
        private int[] iMapSelectedGame = (int[])Game1.mapMain.getLstSelected().Clone();
        private int iDifficultyGame = Global.iDifficulty, iSwitchDelayGame = Global.iSwitchDelay;
        private int[] iBufferGame = { Global.iBufferLeft, Global.iBufferRight, Global.iBufferTop, Global.iBufferBottom };
        private int iStyleGame = Global.iStyle, iStyleOverrideGame = Global.iStyleOverride;
        private float fStyleFallSpeedGame = Global.fStyleFallSpeed;
        private IAsyncSaveDevice saveDeviceGame = Global.SaveDevice;
        /// <summary>
        /// A fresh folder per instance keeps the save files of one run apart from any other.
        /// Dispose deletes it.
        /// </summary>
        private string strSaveRoot = Path.Combine(Path.GetTempPath(), "chester-ship-" + Guid.NewGuid().ToString("N"));

        public CharacterTests()
        {
            // Readies the input as Frames does, so the first frame reads its keys as fresh
            // presses.
            input.UpdateDisable();
            Global.levelOffset = Vector2.Zero;
            // Margins far outside the screen never trigger a scroll, so levelOffset stays zero and
            // screen and level coordinates agree.
            Global.iBufferLeft = Global.iBufferTop = Global.iBufferRight = Global.iBufferBottom = -100000;
            Game1.lstActivePlats.Clear();
            Game1.iSwitchPause = 0;
        }

        public void Dispose()
        {
            // The level tests install their own ContInput and switch characters, so both are put
            // back before the next test reads them.
            Game1.contInput = contInputGame;
            Game1.currentState = stateGame;
            Game1.charActive = charActiveGame;
            Global.iCharacter = iCharacterGame;
            Global.iLastChar = iLastCharGame;
            for (int i = 0; i < Game1.lstCharacters.Count; i++)
            {
                Game1.lstCharacters[i].Locked = bLockedGame[i];
                Game1.lstCharacters[i].Exp = iExpGame[i];
                Game1.lstCharacters[i].ElementType = iElementGame[i];
                Game1.lstCharacters[i].CurrentLevel = 1;
                Game1.lstCharacters[i].JumpMax = iJumpMaxGame[i];
                Game1.lstCharacters[i].Reset();
            }
            // Set to -1 first so SetDifficulty is given a value different from the current one,
            // whatever the test left behind.
            Global.iDifficulty = -1;
            Global.SetDifficulty(iDifficultyGame);
            Global.iSwitchDelay = iSwitchDelayGame;
            Global.iMode = 0;
            Global.iKnockedCharacters.Clear();
            Global.dictCheckpoints.Clear();
            Game1.mapMain.setLstSelected(iMapSelectedGame);
            // setLstSelected alone does not move the map cursor; the selection is re-applied for
            // the current map.
            Game1.mapMain.SetSelection(iMapSelectedGame[Game1.mapMain.MapNumber]);
            Global.iStyle = iStyleGame;
            Global.iStyleOverride = iStyleOverrideGame;
            Global.fStyleFallSpeed = fStyleFallSpeedGame;
            Global.SaveDevice = saveDeviceGame;
            if (Directory.Exists(strSaveRoot))
                Directory.Delete(strSaveRoot, true);
            Global.bAutoWalljump = Global.bSensitiveWalljump = false;
            Global.iBufferLeft = iBufferGame[0];
            Global.iBufferRight = iBufferGame[1];
            Global.iBufferTop = iBufferGame[2];
            Global.iBufferBottom = iBufferGame[3];
            Global.levelOffset = Vector2.Zero;
            Game1.lstActivePlats.Clear();
            Game1.bulletsUser.Clear();
            Game1.bulletsUserSpecial.Clear();
            Game1.bulletsEnemy.Clear();
            Game1.iSwitchPause = 0;
            Game1.scrollX = Game1.scrollY = 0;
        }

        #region Helpers

        /// <summary>
        /// A platform whose collision box has its top-left at (iX, iY).
        /// </summary>
        private static Platform Plat(int iX, int iY, int iWidth, int iHeight, int iSolid)
        {
            // The sprite sits 15 below the wanted box top, so the box's top-left lands on (iX,
            // iY). Kinds used below: 0 free, 1 solid, 5 spikes, 6 level end, 8 stop zone.
            Platform plat = new Platform(new Sprite(null, new Vector2(iX, iY + 15), iWidth, iHeight, 0, 0, .5f), 0, iSolid, 0, 2, Vector2.Zero, 5, 0, 1, 0,
                false, false, false, true, false, 25, true);
            // Collisions only look at lstActivePlats, so a platform must be listed to count.
            Game1.lstActivePlats.Add(plat);
            return plat;
        }

        /// <summary>
        /// A plain character (Chester's stats) whose collision box, 40 by 65, has its top-left at
        /// (iX, iY).
        /// </summary>
        private static Character Chester(int iX, int iY)
        {
            Character chester = new Character(null, 0);
            // The collision box lies 32 right of and 25 below Location. Chester(200, 420) puts
            // Location at (168, 395), and with height 65 the box bottom is at 485.
            chester.Image.Location = new Vector2(iX - 32, iY - 25);
            return chester;
        }

        /// <summary>
        /// Frames with the keys pressed afresh each frame.
        /// </summary>
        private void Frames(Character chester, int iCount, params Keys[] keys)
        {
            input.KeyState = new KeyboardState(keys);
            for (int i = 0; i < iCount; i++)
            {
                // Runs every frame, so a key kept in KeyState counts as a new press each time.
                input.UpdateDisable();
                chester.Update(gameTime, input);
            }
        }

        /// <summary>
        /// Frames with the keys held down since before (A held, not pressed).
        /// </summary>
        private void Hold(Character chester, int iCount, params Keys[] keys)
        {
            input.KeyState = new KeyboardState(keys);
            for (int i = 0; i < iCount; i++)
            {
                // Set every frame so the key counts as held since before, never as a new press.
                input.InputDisable = true;
                chester.Update(gameTime, input);
            }
        }

        private static Rectangle Box(Character chester)
        {
            return chester.Image.BoundBox();
        }

        #endregion

        [Fact]
        public void EachCharacterIsChosenInALevelFromTheMapAndRunsJumpsAndLands()
        {
            Game1.contInput = input;
            foreach (Character c in Game1.lstCharacters)
                c.Locked = false;
            Global.iCharacter = 0;
            Global.iSwitchDelay = 6;
            Game1.mapMain.SetSelection(0);
            // Starts a real level through the game's own loop. That covers the camera, the switch
            // pause and character switching, which Frames skips.
            Game1.StartLevel(Game1.mapMain.Selection.Title);
            for (int i = 0; i < 20 && Game1.currentState != Game1.GameState.Level; i++)
                game.UpdateFrame(gameTime);
            Assert.Equal(Game1.GameState.Level, Game1.currentState);
            // Without enemies, nothing can hit or knock out a character during the runs.
            Game1.enemies.Clear();
            Game1.enemyTriggers.Clear();
            LevelFrames(60); // lands on the floor
            Vector2 v2Offset = Global.levelOffset, v2Start = Game1.charActive.Image.Location;

            for (int iChar = 0; iChar < Game1.lstCharacters.Count; iChar++)
            {
                Character chester = Game1.charActive;
                Assert.Same(Game1.lstCharacters[iChar], chester);
                // Each character starts from the same spot and camera, so the checks compare like
                // with like.
                Global.levelOffset = v2Offset;
                chester.Image.Location = v2Start;
                LevelFrames(40); // the switch pause

                LevelFrames(20, Keys.Right);
                // Subtracting levelOffset keeps camera scrolling from counting as movement. The
                // run must cover more than 40 in level space.
                Vector2 v2Level = chester.Image.Location - Global.levelOffset;
                Assert.True(v2Level.X > v2Start.X - v2Offset.X + 40, "runs, character " + iChar);

                if (chester is CharacterShip)
                    Assert.Equal(v2Start.Y - v2Offset.Y, v2Level.Y); // flies level
                else
                {
                    Assert.Equal(v2Start.Y - v2Offset.Y, v2Level.Y);
                    LevelFrames(10, Keys.D);
                    Assert.True(chester.Image.Location.Y - Global.levelOffset.Y < v2Level.Y - 50, "jumps, character " + iChar);
                    // 90 frames is enough to come back down. Landing must restore exactly the
                    // height the run started at.
                    LevelFrames(90);
                    Assert.Equal(v2Level.Y, chester.Image.Location.Y - Global.levelOffset.Y);
                }

                LevelFrames(1, Keys.Space); // RT: the next character takes over, after a pause
                Assert.True(Game1.iSwitchPause > 0);
            }
            // Pressing Space after the last character wraps round to the first.
            Assert.Same(Game1.lstCharacters[0], Game1.charActive);
        }

        private void LevelFrames(int iCount, params Keys[] keys)
        {
            input.KeyState = new KeyboardState(keys);
            for (int i = 0; i < iCount; i++)
                game.UpdateFrame(gameTime);
        }

        [Fact]
        public void SolidsBlockEverySideFreePlatformsOnlyALanding()
        {
            Plat(0, 500, 1000, 50, 1);             // floor
            Plat(300, 300, 50, 200, 1);            // wall
            Plat(100, 350, 100, 20, 0);            // free platform overhead
            Platform platOff = Plat(200, 480, 100, 20, 1);
            platOff.On = false;                    // a vanishing platform while off
            Character chester = Chester(200, 420);

            Frames(chester, 10);
            // The platform that is off, with its top at 480, is ignored. The character falls from
            // a bottom of 485 to the floor at 500.
            Assert.Equal(500, Box(chester).Bottom); // fell through the one that is off onto the floor

            Frames(chester, 30, Keys.Right);
            // Running right from X 200, the box's right edge stops at the wall's left side, 300.
            Assert.Equal(300, Box(chester).Right);  // stopped at the wall

            // Box (130, 435) puts the bottom at 500, standing on the floor under the free platform
            // whose top is 350.
            chester.Image.Location = new Vector2(130 - 32, 435 - 25);
            Frames(chester, 1, Keys.D);
            int iHighest = Box(chester).Bottom;
            for (int i = 0; i < 80; i++)
            {
                // Holding D for 11 frames gives the full jump. After that, no key is held and the
                // character falls back.
                if (i < 11)
                    Hold(chester, 1, Keys.D);
                else
                    Hold(chester, 1);
                iHighest = Math.Min(iHighest, Box(chester).Bottom);
            }
            Assert.True(iHighest < 350, "jumps up through the free platform");
            Assert.Equal(350, Box(chester).Bottom); // and lands on it

            // This ceiling's bottom is 170 (150 + 20). A full jump from 350 would pass it, so the
            // box top must stop there.
            Plat(100, 150, 100, 20, 1);            // ceiling
            Frames(chester, 1, Keys.D);
            Hold(chester, 11, Keys.D);
            Assert.Equal(170, Box(chester).Top);
        }

        [Fact]
        public void ARiderIsCarriedActivatesThePlatformAndLeavingStopsIt()
        {
            // Built directly rather than through Plat, so the loop below controls when it is in
            // lstActivePlats. The sprite at Y 415 puts the box top at 400.
            Platform plat = new Platform(new Sprite(null, new Vector2(300, 415), 200, 20, 0, 0, .5f), 0, 0, 0, 2, Vector2.Zero, 5, 0, 1, 0,
                false, false, false, false, true, 2, true);
            // Gives the platform a second point, at X 600, to travel to once activated.
            plat.AddPathNode(new Vector2(600, 415));
            Character chester = Chester(350, 335);

            for (int i = 0; i < 20; i++)
            {
                // Cleared before each platform update so the list never carries the platform over
                // from the previous frame.
                Game1.lstActivePlats.Clear();
                plat.Update(gameTime, true);
                Frames(chester, 1);
            }

            Assert.True(plat.Activated);
            // The rider started 50 right of the platform's X (350 − 300) and must keep that gap
            // while carried.
            Assert.Equal(50, Box(chester).X - (int)plat.Location.X); // moved with it
            Assert.Equal(400, Box(chester).Bottom);

            Game1.lstActivePlats.Clear();
            plat.Update(gameTime, true);
            // Jumping off leaves the platform; the next update finds no rider.
            Frames(chester, 1, Keys.D);
            Assert.False(plat.Activated); // a deactivating platform stops once left
        }

        [Fact]
        public void TheLevelScrollsPastTheMarginsUnlessAStopZoneHoldsIt()
        {
            Global.iBufferLeft = 540;
            Global.iBufferRight = 740;
            Global.iBufferTop = Global.iBufferBottom = 360;
            Plat(0, 500, 3000, 50, 1);
            Character chester = Chester(800, 435); // right of the right margin, below the bottom one

            Frames(chester, 1);
            Assert.Equal(new Vector2(-15, -10), Global.levelOffset); // eased: 228 / 15, 50 / 5
            // The character's Location moves with the offset, so taking the offset back out gives
            // the level position (800, 500) again.
            Assert.Equal(new Point(800, 500), new Point(Box(chester).X, Box(chester).Bottom) - new Point(-15, -10));

            Global.levelOffset = Vector2.Zero;
            // A stop zone covering the whole area holds the horizontal scroll at 0. Vertical
            // easing still gives −10.
            Plat(0, 0, 3000, 1000, 8);
            chester = Chester(800, 435);
            Frames(chester, 1);
            Assert.Equal(new Vector2(0, -10), Global.levelOffset);
        }

        [Fact]
        public void WallSlideSlowsTheFallAndWallJumpsFollowTheOptions()
        {
            Plat(300, 0, 50, 700, 1);
            Character chester = Chester(200, 100);

            Frames(chester, 30, Keys.Right);
            Assert.Equal(1, chester.WallSlide);
            int iTop = Box(chester).Top;
            Frames(chester, 1, Keys.Right);
            // Sliding lowers the box by only 1 or 2 per frame, where a free fall would be faster.
            Assert.InRange(Box(chester).Top - iTop, 1, 2);

            // Pressing into the wall gives only the air jump, without the kick away.
            Frames(chester, 1, Keys.Right, Keys.D);
            Assert.Equal(300, Box(chester).Right);
            chester = Chester(200, 100);
            Frames(chester, 30, Keys.Right);
            Frames(chester, 1, Keys.Left, Keys.D);
            Assert.True(Box(chester).Right <= 294, "kicks away when not pressing into the wall");
            Assert.Equal(0, chester.WallSlide);

            Global.bSensitiveWalljump = true;
            chester = Chester(200, 100);
            Frames(chester, 30, Keys.Right);
            Frames(chester, 1, Keys.Right, Keys.D);
            Assert.True(Box(chester).Right < 300, "sensitive: kicks away while pressing into the wall");

            // A held A wall-jumps only with auto wall-jump.
            chester = Chester(200, 100);
            Frames(chester, 30, Keys.Right);
            // A held D, as opposed to a fresh press, does not kick away by default. The box stays
            // against the wall at 300.
            Hold(chester, 1, Keys.D);
            Assert.Equal(300, Box(chester).Right);
            Global.bAutoWalljump = true;
            Hold(chester, 1, Keys.D);
            Assert.True(Box(chester).Right < 300, "auto: held A kicks away");
        }

        [Fact]
        public void HitsFollowDifficultyAndElementsThenKnockOutPassesToTheNext()
        {
            Game1.currentState = Game1.GameState.Level;
            Game1.lstCharacters[5].Locked = false;
            Global.iCharacter = 0;
            Character chester = Game1.charActive = Game1.lstCharacters[0];
            chester.Reset();
            chester.ElementType = 3; // grass
            Global.iDifficulty = -1;
            // At difficulty 1 a base hit of 2 becomes 1 when the attacker's element is beaten and
            // 4 when it wins. Life goes 20 → 19 → 15.
            Global.SetDifficulty(1);
            Plat(0, 500, 2000, 50, 1);
            chester.Image.Location = new Vector2(200 - 32, 435 - 25);

            chester.Hit(2, 2);                   // water, beaten by grass: half
            Assert.Equal(19, chester.Life);
            chester.Hit(2, 1);                   // too soon after the last hit
            Assert.Equal(19, chester.Life);
            // 60 frames outlast the hit cooldown, so the next hit counts.
            Frames(chester, 60);
            chester.Hit(2, 1);                   // fire beats grass: double
            Assert.Equal(15, chester.Life);
            Character chFire = Chester(0, 0);
            chFire.ElementType = 1;
            chFire.Hit(2, 2);                    // water beats fire
            // Water against fire doubles 2 to 4: 20 → 16.
            Assert.Equal(16, chFire.Life);
            Global.iMode = 3;                    // deity mode
            Frames(chFire, 60);
            chFire.Hit(2, 2);
            // In mode 3 the hit does nothing, so life stays at 16.
            Assert.Equal(16, chFire.Life);
            Global.iMode = 0;
            Frames(chester, 60);
            Global.SetDifficulty(2);
            chester.Hit(2, 0);
            // At difficulty 2 a neutral hit of 2 costs 4: 15 → 11.
            Assert.Equal(11, chester.Life);

            Frames(chester, 60);
            chester.Hit(20, 0);
            Assert.Equal(0, chester.Life);
            Assert.Contains(0, Global.iKnockedCharacters);
            Frames(chester, 60);
            // Character 5 is the next unlocked one. It takes over where the knocked-out character
            // stood.
            Assert.Same(Game1.lstCharacters[5], Game1.charActive);
            Assert.Equal(new Vector2(200 - 32, 435 - 25), Game1.charActive.Image.Location);

            // The last one standing knocked out: all get up at the last checkpoint, safe for a while.
            Game1.iSwitchPause = 0;
            Global.iReviveSetting = 100;
            Game1.charActive.Die();
            Frames(Game1.charActive, 60);
            Assert.Empty(Global.iKnockedCharacters);
            Assert.Equal(20, Game1.lstCharacters[0].Life);
            Game1.lstCharacters[5].Hit(5, 0);
            Assert.Equal(20, Game1.lstCharacters[5].Life);
        }

        [Fact]
        public void FallsSpikesAndTheLevelEndAreReported()
        {
            Plat(0, 500, 300, 50, 1);
            Character chester = Chester(100, 435);
            // Standing for a few frames records this spot as the last ground, the place a fall
            // returns to.
            Frames(chester, 5);                    // stands: the last ground
            chester.Image.Location = new Vector2(600, 450);
            Frames(chester, 50);                   // falls out of the level
            Assert.Equal(0, chester.Life);

            Global.bNoFall = true;
            chester = Chester(100, 435);
            Frames(chester, 5);
            chester.Image.Location = new Vector2(600, 450);
            Frames(chester, 50);
            Assert.Equal(20, chester.Life);
            // With bNoFall, a fall costs no life and puts the box back at the last ground, (100,
            // 500).
            Assert.Equal(new Point(100, 500), new Point(Box(chester).X, Box(chester).Bottom));

            Plat(400, 600, 100, 50, 5);
            chester = Chester(430, 400);           // onto the spikes
            Frames(chester, 30);
            Assert.Equal(0, chester.Life);

            Plat(500, 500, 300, 50, 1);
            Platform platEnd = Plat(700, 400, 50, 100, 6);
            chester = Chester(600, 435);
            // Update is called directly without UpdateDisable: only its return value, true on
            // reaching the end, is watched.
            input.KeyState = new KeyboardState(Keys.Right);
            bool bEnd = false;
            for (int i = 0; i < 30 && !bEnd; i++)
                bEnd = chester.Update(gameTime, input);
            Assert.True(bEnd);
            Assert.True(Box(chester).Intersects(platEnd.Image.BoundBox()));
        }

        [Fact]
        public void AttacksFireOnceAndSpecialsSpendAmmoOnlyWhenTheyFire()
        {
            Character chester = Game1.lstCharacters[0], chegami = Game1.lstCharacters[5], block = Game1.lstCharacters[4], gent = Game1.lstCharacters[7];
            foreach (Character c in new Character[] { chester, chegami, block, gent })
                c.Image.Location = new Vector2(300, 300);
            // Read from Global so the expected ammo follows whatever special cost the current
            // style sets.
            int iCost = Global.iStyleSpecialCost;

            Frames(chegami, 1, Keys.S);
            Assert.Single(Game1.bulletsUser);
            Assert.IsType<BulletBounce>(Game1.bulletsUser[0]);

            Frames(chester, 1, Keys.A);           // Chester's special through the base
            Assert.Equal(100 - iCost, chester.Ammo);
            // Chester's special adds 5 bullets to the shared user pool.
            Assert.Equal(5, Game1.bulletsUser.Count);
            Frames(gent, 1, Keys.A);              // refused: the shared pool is full
            Assert.Equal(100, gent.Ammo);

            Game1.bulletsUser.Clear();
            // The base class and the subclass both handle the special, yet ammo must drop by the
            // cost only once.
            Frames(block, 1, Keys.A);             // a subclass pays once
            Assert.Equal(100 - iCost, block.Ammo);

            Game1.bulletsUser.Clear();
            Game1.bulletsUserSpecial.Clear();
            // With no ammo, the special does not fire at all.
            chester.Ammo = 0;
            Frames(chester, 1, Keys.A);
            Assert.Empty(Game1.bulletsUser);
        }

        [Fact]
        public void ExpRaisesTheLevelAndBlockGainsJumps()
        {
            Character block = Game1.lstCharacters[4];
            block.Exp = 0;
            // 39 experience stays at level 1. One more, 40 in total, reaches level 2, and Block's
            // jumps follow the level.
            block.UpdateExp(39);
            Assert.Equal(1, block.CurrentLevel);
            Assert.Equal(1, block.JumpMax);
            block.UpdateExp(1);
            Assert.Equal(2, block.CurrentLevel);
            Assert.Equal(2, block.JumpMax);

            // A loaded save is applied by a refresh.
            block.Exp = 5000;
            // Adding 0 still recomputes the level and jumps from Exp set directly.
            block.UpdateExp(0);
            Assert.Equal(5, block.CurrentLevel);
            Assert.Equal(3, block.JumpMax);
        }

        [Fact]
        public void SwitchingSkipsLockedAndKnockedAndPausesTheLevel()
        {
            Game1.currentState = Game1.GameState.Level;
            Global.iCharacter = 0;
            Game1.charActive = Game1.lstCharacters[0];
            Game1.lstCharacters[4].Locked = Game1.lstCharacters[6].Locked = false;
            Global.iKnockedCharacters.Add(4);

            // Character 4 is unlocked but knocked out, and 1–3 and 5 are still locked, so the next
            // one is 6.
            Assert.True(Game1.NextCharacter(1));
            Assert.Equal(6, Global.iCharacter);
            Assert.Same(Game1.lstCharacters[6], Game1.charActive);
            Game1.LastCharacter();
            Assert.Equal(0, Global.iCharacter);
            // Stepping back from 0 wraps round to 6.
            Assert.True(Game1.NextCharacter(-1));
            Assert.Equal(6, Global.iCharacter);

            // The pause holds the character still and counts down.
            Global.iSwitchDelay = 2;
            Game1.NextCharacter(1);
            Vector2 v2Start = Game1.charActive.Image.Location;
            // Ten frames outlast the pause. The character must not move during any of them, and
            // the pause must reach 0.
            Frames(Game1.charActive, 10, Keys.Right);
            Assert.Equal(v2Start, Game1.charActive.Image.Location);
            Assert.Equal(0, Game1.iSwitchPause);
            Frames(Game1.charActive, 1, Keys.Right);
            Assert.NotEqual(v2Start, Game1.charActive.Image.Location);

            Global.iKnockedCharacters.Add(6);
            // With every other character locked or knocked out, there is nobody to switch to.
            Assert.False(Game1.NextCharacter(1));
        }

        [Fact]
        public void EveryShotBuildsAndBouncesCurvesOrReturnsAsItsKindDoes()
        {
            Game1.charActive = Game1.lstCharacters[0];
            for (int iType = 0; iType <= 34; iType++)
            {
                // Emptying the pools for each type keeps the pool limit from refusing a type, so
                // every one is built.
                Game1.bulletsUser.Clear();
                Game1.bulletsUserSpecial.Clear();
                Game1.AddBullets(true, iType, 3, 1, new Vector2(300, 300), new Vector2(1, 0), 1);
            }
            for (int iType = 0; iType <= 33; iType++)
                Game1.AddBullets(false, iType, 3, 1, new Vector2(300, 300), new Vector2(1, 0), 1);

            // A chegami shot bouncing off the floor it falls on
            Platform plat = Plat(0, 400, 1000, 50, 1);
            BulletBounce bounce = new BulletBounce(new Vector2(300, 360), 1, new Vector2(1, 0), 0);
            bounce.Image.Speed = new Vector2(2, 3);
            int iLife = bounce.BulletLife;
            for (int i = 0; i < 4; i++)
                bounce.Update(Game1.charActive, input, true);
            // The fall onto the floor turns the vertical speed into −BounceForce and spends one of
            // the shot's lives.
            Assert.Equal(-bounce.BounceForce, bounce.Image.Speed.Y);
            Assert.Equal(iLife - 1, bounce.BulletLife);

            // A lob falls back
            BulletPlain lob = new BulletPlain(new Vector2(300, 400), 33, new Vector2(1, -1), 0);
            for (int i = 0; i < 40; i++)
                lob.Update(Game1.charActive, input, true);
            // Launched upwards, gravity turns the lob downwards within 40 frames.
            Assert.True(lob.Image.Speed.Y > 0);

            // A boomerang goes out, comes back to the character and is caught.
            Game1.charActive.Image.Location = new Vector2(100, 300);
            BulletBoomerang boomerang = new BulletBoomerang(new Vector2(120, 320), 0, new Vector2(1, 0), 0);
            float fFurthest = 0;
            for (int i = 0; i < 120 && boomerang.Image.Active; i++)
            {
                boomerang.Update(Game1.charActive, input, true);
                fFurthest = Math.Max(fFurthest, boomerang.Image.Location.X);
            }
            Assert.True(fFurthest > 200);
            // The boomerang must travel beyond X 200 and then be caught, which makes it inactive.
            Assert.False(boomerang.Image.Active);
        }

        [Fact]
        public void TheBoughtShipFliesFromTheSpaceShipGroundToItsGoalBackToTheMapAndSaves()
        {
            Game1.contInput = input;
            // Saves go to this test's temporary folder.
            Global.SaveDevice = new SharedSaveDevice(strSaveRoot);
            Game1.lstCharacters[10].Locked = false; // the Mystery Ship, bought
            Global.iCharacter = 0;
            Game1.mapMain.SetSelection(4);
            Game1.StartLevel(Game1.mapMain.Selection.Title);
            for (int i = 0; i < 20 && Game1.currentState != Game1.GameState.Level; i++)
                game.UpdateFrame(gameTime);
            Assert.Equal("SpaceShip", Global.strLevelName);
            Game1.enemies.Clear();
            Game1.enemyTriggers.Clear();

            LevelFrames(90);
            // 689 is measured in level space, so it holds however far the camera has scrolled.
            Assert.Equal(689, Box(Game1.charActive).Bottom - (int)Global.levelOffset.Y); // stands on the ground

            LevelFrames(1, Keys.Space);
            Assert.IsType<CharacterShip>(Game1.charActive);
            LevelFrames(40);                       // the switch pause
            LevelFrames(40, Keys.Up);              // up between the hanging and the standing pillar
            // Up to 600 frames; the loop ends as soon as reaching the goal leaves the level.
            for (int i = 0; i < 600 && Game1.currentState == Game1.GameState.Level; i++)
                LevelFrames(1, Keys.Right);

            Assert.Equal(Game1.GameState.Map, Game1.currentState);
            // Returning to the map writes the options file to the save device.
            Assert.True(Global.SaveDevice.FileExists(Global.containerName, Global.fileName_options));
        }

        [Fact]
        public void InTrialTheMinusTwoItemOnMapOneIsLocked()
        {
            // The shared test game runs in trial mode unless a test changes it.
            Assert.True(Game1.bIsTrialMode);
            MapItem miFull = Game1.mapMain.Items.Single(mi => mi.LevelNumber == -2);
            Assert.True(miFull.Locked);            // though map1.xml says false

            Game1.mapMain.SetSelection(4);
            // Moving onto a locked item keeps the selection on item 4.
            Game1.mapMain.MoveTo(miFull.Index);
            Assert.Equal(4, Game1.mapMain.Selection.Index);
        }

        [Fact]
        public void OutsideTrialTheMinusTwoItemOpensAndMapOneDrawsWithoutItsWorldSummary()
        {
            Game1.bIsTrialMode = false;
            try
            {
                Game1.mapMain.Load("map1", game.Content);
                Game1.mapMain.SetSelection(4);
                Game1.mapMain.MoveTo(7);
                Assert.Equal(7, Game1.mapMain.Selection.Index);

                SpriteBatch spriteBatch = new SpriteBatch(TestGame.GraphicsDevice);
                spriteBatch.Begin();
                Game1.mapMain.Draw(spriteBatch); // lstPlanetLevels has no world 7
                spriteBatch.End();
            }
            finally
            {
                // Trial mode and the trial map are restored here, so later tests still see them
                // even if an assertion fails.
                Game1.bIsTrialMode = true;
                Game1.mapMain.Load("map1", game.Content);
            }
        }
    }
}
