using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Xunit;

namespace ChesterClean.Tests
{
    /// <summary>
    /// Sprite animation, placement, activity and drawing; Phys.Collide's sides; Item pickup and
    /// what each kind gives. Sprites that are never drawn get no texture. The shared game state
    /// each test changes is put back afterwards.
    /// </summary>
    public class SpritePhysItemTests : IDisposable
    {
        private Vector2 v2OffsetGame = Global.levelOffset;
        private int iCashGame = Global.iCash, iLevelGame = Global.iLevel;
        private List<int> lstFrostingGame = Global.lstFrosting, lstSporksGame = Global.lstSporks, lstShipsGame = Global.lstShips;
        private Dictionary<string, Vector2> dictCheckpointsGame = Global.dictCheckpoints;
        private List<Platform> lstPlatformsGame = Game1.platforms;

        public SpritePhysItemTests()
        {
            Global.levelOffset = Vector2.Zero;
            Global.lstFrosting = new List<int> { 1, 2 };
            Global.lstSporks = new List<int> { 1, 2 };
            Global.lstShips = new List<int> { 1, 2 };
            Global.dictCheckpoints = new Dictionary<string, Vector2>();
            Game1.platforms = new List<Platform>();
        }

        public void Dispose()
        {
            Global.levelOffset = v2OffsetGame;
            Global.iCash = iCashGame;
            Global.iLevel = iLevelGame;
            Global.lstFrosting = lstFrostingGame;
            Global.lstSporks = lstSporksGame;
            Global.lstShips = lstShipsGame;
            Global.dictCheckpoints = dictCheckpointsGame;
            Game1.platforms = lstPlatformsGame;
        }

        private static List<int> Frames(Sprite sprite, int iUpdates)
        {
            List<int> lstFrames = new List<int>();
            for (int i = 0; i < iUpdates; i++)
            {
                sprite.Update();
                lstFrames.Add(sprite.CurrentFrame);
            }
            return lstFrames;
        }

        /// <summary>
        /// A character standing in screen space at v2Screen, with the 40 by 65 box the characters use.
        /// </summary>
        private static Character Chester(Vector2 v2Screen)
        {
            Character chester = new Character(null, 0);
            chester.Image = new Sprite(null, v2Screen, 105, 105, 0, 0, 0.0025f);
            chester.Image.Scrolling = false;
            chester.Image.Origin = new Vector2(0, 15);
            chester.Image.CenterCol = false;
            chester.Image.CollideWidth = 40;
            chester.Image.CollideHeight = 65;
            return chester;
        }

        #region Sprite

        [Fact]
        public void FramesStepAfterTheDelayAndWrapToFrameFirst()
        {
            // The drill's switch-off: 6 and 7 play once, then it rests on 8.
            Sprite sprite = new Sprite(null, new Vector2(100, 100), 64, 64, 0, 8, 0.0025f);
            sprite.CurrentFrame = 6;
            sprite.FrameFirst = 8;
            sprite.FrameLast = 8;
            sprite.FrameDelay = 2;
            Assert.Equal(new[] { 6, 7, 7, 8, 8, 8 }, Frames(sprite, 6));

            // Looping 2..5 from a start below FrameFirst; a counter of 999 moves on at once.
            sprite = new Sprite(null, new Vector2(100, 100), 64, 64, 0, 8, 0.0025f);
            sprite.FrameFirst = 2;
            sprite.FrameLast = 5;
            sprite.FrameDelay = 1;
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 2 }, Frames(sprite, 6));
            sprite.FrameDelay = 10;
            sprite.FrameCounter = 999;
            Assert.Equal(new[] { 3, 3 }, Frames(sprite, 2));

            // Not looping stops on FrameLast.
            sprite.Loop = false;
            sprite.FrameDelay = 1;
            Assert.Equal(new[] { 4, 5, 5 }, Frames(sprite, 3));
        }

        [Fact]
        public void OffsetAndBoundBoxFollowOriginScaleRotationAndScrolling()
        {
            // Level space: the level offset is added. Without CenterCol the box is centred across the
            // drawn frame's bottom, so a platform's, as big as its frame, is the frame at Location + Offset.
            Global.levelOffset = new Vector2(-300, 40);
            Sprite plat = new Sprite(null, new Vector2(500, 200), 128, 64, 0, 0, 0.5f);
            plat.Origin = new Vector2(0, 15);
            plat.CenterCol = false;
            Assert.Equal(new Vector2(0, -15), plat.Offset);
            Assert.Equal(new Rectangle(200, 225, 128, 64), plat.BoundBox());

            // Screen space ignores the offset; CenterCol centres the box in the drawn frame.
            Sprite boss = new Sprite(null, new Vector2(600, 300), 256, 256, 0, 0, 0.0025f);
            boss.Scrolling = false;
            boss.Origin = new Vector2(0, 42);
            boss.CollideWidth = 100;
            boss.CollideHeight = 100;
            Assert.Equal(new Rectangle(678, 336, 100, 100), boss.BoundBox());

            // Scale shrinks the drawn frame around the origin (the map's half-size locks).
            Sprite mapLock = new Sprite(null, new Vector2(100, 100), 128, 192, 0, 0, 0.0002f);
            mapLock.Scale = 0.5f;
            Assert.Equal(new Vector2(-32, -48), mapLock.Offset);

            // A quarter-turned tool with its origin on a corner stays in its tile.
            Global.levelOffset = Vector2.Zero;
            Sprite tool = new Sprite(null, new Vector2(640, 320), 64, 64, 0, 0, 0.0025f);
            tool.Rotation = -1.58f;
            tool.Origin = new Vector2(64, 0);
            tool.CollideWidth = 32;
            tool.CollideHeight = 32;
            Assert.Equal(0f, tool.Offset.X, 1f);
            Assert.Equal(0f, tool.Offset.Y, 1f);
            Assert.Equal(672f, tool.BoundBox().Center.X, 1f);
            Assert.Equal(352f, tool.BoundBox().Center.Y, 1f);
        }

        [Fact]
        public void ActivityIsWorkedOutAgainFromActiveDistOnEachUpdate()
        {
            Sprite plat = new Sprite(null, new Vector2(4000, 300), 64, 64, 0, 0, 0.5f);
            plat.ActiveDist = 1.5f;
            plat.Speed = new Vector2(1, 0);

            // Beyond one and a half screens: inactive, and an inactive sprite does not move.
            plat.Update();
            Assert.False(plat.Active);
            plat.Update();
            Assert.Equal(4001f, plat.Location.X);

            // Scrolled within range it comes back on its own, even after the game switched it off.
            Global.levelOffset = new Vector2(-2000, 0);
            plat.Active = false;
            plat.Update();
            Assert.True(plat.Active);
            Assert.False(plat.OnScreen);
            plat.Update();
            Assert.Equal(4002f, plat.Location.X);

            // ActiveDist 0: active only while on screen, as bullets are.
            Sprite shot = new Sprite(null, new Vector2(3240, 300), 16, 16, 0, 0, 0.002511f);
            shot.ActiveDist = 0;
            shot.Speed = new Vector2(40, 0);
            shot.Update();
            Assert.True(shot.Active);
            Assert.True(shot.OnScreen);
            shot.Update();
            Assert.False(shot.Active);

            // A drifting background sprite that leaves one side comes back on the other.
            Sprite cloud = new Sprite(null, new Vector2(0, 100), 64, 32, 0, 0, 0.9f);
            cloud.Scrolling = false;
            cloud.Background = true;
            cloud.Origin = Vector2.Zero;
            cloud.Speed = new Vector2(-40, 0);
            cloud.Update();
            Assert.Equal(-40f, cloud.Location.X);
            cloud.Update();
            Assert.Equal(-80f + 1280 + 64, cloud.Location.X);
        }

        /// <summary>
        /// The 64 by 64 pixels the sprites draw onto a clear target, as the game's batch draws them.
        /// </summary>
        private static Color[] Drawn(params Sprite[] sprites)
        {
            GraphicsDevice gd = TestGame.GraphicsDevice;
            RenderTarget2D rt = new RenderTarget2D(gd, 64, 64);
            SpriteBatch spriteBatch = new SpriteBatch(gd);
            gd.SetRenderTarget(rt);
            gd.Clear(Color.Transparent);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
            foreach (Sprite sprite in sprites)
                sprite.Draw(spriteBatch, Color.White);
            spriteBatch.End();
            gd.SetRenderTarget(null);
            Color[] cPixels = new Color[64 * 64];
            rt.GetData(cPixels);
            return cPixels;
        }

        private static Texture2D Sheet(params Color[] cFrames)
        {
            // An 8 by 8 sheet of four 4 by 4 frames: two columns, two rows.
            Texture2D t2Sheet = new Texture2D(TestGame.GraphicsDevice, 8, 8);
            t2Sheet.SetData(Enumerable.Range(0, 64).Select(i => cFrames[((i % 8) / 4 + 2 * (i / 32)) % cFrames.Length]).ToArray());
            return t2Sheet;
        }

        [Fact]
        public void DrawPutsTheCurrentFrameAtItsScreenLocation()
        {
            Sprite sprite = new Sprite(Sheet(Color.Red, Color.Lime, Color.Blue, Color.White), new Vector2(20, 10), 4, 4, 1, 0, 0.5f);
            Sprite hud = new Sprite(sprite.Img, new Vector2(40, 40), 4, 4, 0, 1, 0.5f);
            hud.Scrolling = false;
            Global.levelOffset = new Vector2(-10, 5);

            // Frame 1 of row 0 centred on (20, 10) + level offset: pixels 8..11 by 13..16. The
            // screen-space sprite shows frame 0 of row 1 at 38..41 without the offset.
            Color[] cDrawn = Drawn(sprite, hud);
            Assert.Equal(Color.Lime, cDrawn[13 * 64 + 8]);
            Assert.Equal(Color.Lime, cDrawn[16 * 64 + 11]);
            Assert.Equal(Color.Transparent, cDrawn[16 * 64 + 12]);
            Assert.Equal(Color.Transparent, cDrawn[12 * 64 + 8]);
            Assert.Equal(Color.Blue, cDrawn[38 * 64 + 38]);

            // The style's own sheet, or the first sheet for a style without one.
            sprite.Sheets.Add(3, Sheet(Color.Yellow));
            sprite.Texture = 3;
            Assert.Equal(Color.Yellow, Drawn(sprite)[14 * 64 + 9]);
            sprite.Texture = 5;
            Assert.Equal(Color.Lime, Drawn(sprite)[14 * 64 + 9]);

            // Disabled, or a Tint with no alpha, draws nothing.
            sprite.Disabled = true;
            Assert.Equal(Color.Transparent, Drawn(sprite)[14 * 64 + 9]);
            sprite.Disabled = false;
            sprite.Tint = new Color(255, 255, 255, 0);
            Assert.Equal(Color.Transparent, Drawn(sprite)[14 * 64 + 9]);
        }

        [Fact]
        public void LevelShadeDarkensShadeSpritesAndRaveRecolours()
        {
            Game1.GameState stateGame = Game1.currentState;
            int iModeGame = Global.iMode;
            try
            {
                Texture2D t2White = Sheet(Color.White);
                Sprite actor = new Sprite(t2White, new Vector2(10, 10), 4, 4, 0, 0, 0.5f);
                Sprite scenery = new Sprite(t2White, new Vector2(30, 10), 4, 4, 0, 0, 0.5f);
                scenery.Shade = false;
                Sprite.iLevelShade = 3;

                Color[] cDrawn = Drawn(actor, scenery);
                Assert.Equal(Color.White, cDrawn[10 * 64 + 10]);
                Game1.currentState = Game1.GameState.Level;
                cDrawn = Drawn(actor, scenery);
                Assert.True(cDrawn[10 * 64 + 10].R < 255);
                Assert.Equal(Color.White, cDrawn[10 * 64 + 30]);

                // Rave: DrawRave where it was set, the flashing colours where it was not.
                Sprite.iLevelShade = 1;
                Global.iMode = 1;
                actor.DrawRave = new Color(254, 254, 254);
                cDrawn = Drawn(actor, scenery);
                Assert.Equal(new Color(254, 254, 254), cDrawn[10 * 64 + 10]);
                Assert.NotEqual(Color.White, cDrawn[10 * 64 + 30]);
            }
            finally
            {
                Game1.currentState = stateGame;
                Global.iMode = iModeGame;
                Sprite.iLevelShade = 1;
            }
        }

        #endregion

        #region Phys

        [Theory]
        [InlineData(0, 0, 10, 10, 10, 0, 10, 10, 0)]   // edges only touch
        [InlineData(8, 0, 10, 10, 0, 0, 10, 10, 1)]    // wall on the left
        [InlineData(0, 0, 10, 10, 8, 0, 10, 10, 2)]    // wall on the right
        [InlineData(0, 8, 10, 10, -20, 0, 50, 10, 3)]  // ceiling
        [InlineData(0, 0, 10, 10, -20, 8, 50, 10, 4)]  // landing
        [InlineData(0, 0, 10, 10, 8, 8, 10, 10, 4)]    // corner, equal overlaps: floor first
        [InlineData(0, 0, 70, 35, 5, 5, 10, 10, 5)]    // obstacle inside, left half
        [InlineData(0, 0, 70, 35, 50, 5, 10, 10, 6)]   // obstacle inside, right half
        public void CollideNamesTheSideOfTheMoverThatTouches(int x1, int y1, int w1, int h1, int x2, int y2, int w2, int h2, int iSide)
        {
            Assert.Equal(iSide, Phys.Collide(new Rectangle(x1, y1, w1, h1), new Rectangle(x2, y2, w2, h2)));
        }

        #endregion

        #region Item

        [Fact]
        public void TouchingACoinInTheLevelTakesItAsCash()
        {
            Global.iCash = 10;
            Global.levelOffset = new Vector2(-200, 0);
            Item coin = new Item(new Vector2(500, 300), null, 0, 0, "NA", false);

            coin.Update(Chester(new Vector2(600, 280)));
            Assert.False(coin.Remove);
            Assert.Equal(10, Global.iCash);

            // The coin is at 300 on screen, inside the character's box.
            coin.Update(Chester(new Vector2(280, 280)));
            Assert.True(coin.Remove);
            Assert.Equal(11 + Global.iStyleCashBonus, Global.iCash);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void ACollectibleMarksItsKindFoundForTheLevel(int iType)
        {
            Global.iLevel = 2;
            Item item = new Item(new Vector2(300, 300), null, iType, 0, "NA", false);

            item.Update(Chester(new Vector2(280, 280)));

            Assert.True(item.Remove);
            Assert.Equal(iType == 1, !Global.lstFrosting.Contains(2));
            Assert.Equal(iType == 2, !Global.lstSporks.Contains(2));
            Assert.Equal(iType == 3, !Global.lstShips.Contains(2));
            Assert.Contains(1, Global.lstFrosting);
        }

        [Fact]
        public void RefillsAndTheBossRewardAreGivenAndUsedUp()
        {
            Global.iCash = 0;
            Character chester = Chester(new Vector2(280, 280));
            chester.Ammo = 10;
            chester.Life = chester.MaxLife - 2;
            Item[] items = { new Item(new Vector2(300, 300), null, 4, 0, "NA", true), new Item(new Vector2(300, 300), null, 5, 0, "NA", false), new Item(new Vector2(300, 300), null, 6, 0, "NA", false) };

            foreach (Item item in items)
                item.Update(chester);

            Assert.Equal(100 + Global.iStyleCashBonus, Global.iCash);
            Assert.Equal(chester.MaxLife, chester.Life);
            Assert.Equal(35, chester.Ammo);
            Assert.All(items, item => Assert.True(item.Remove));
        }

        [Fact]
        public void ACheckpointIsSetUnderTheLevelsNameOnceAndStays()
        {
            string strLevel = Global.strLevelName;
            Global.strLevelName = "ForestCave";
            Global.levelOffset = new Vector2(-1000, 0);
            Item flag = new Item(new Vector2(1300, 300), null, 7, 0, "Cave Midway", false);
            Character chester = Chester(new Vector2(280, 280));

            flag.Update(chester);
            Global.strLevelName = strLevel;
            Assert.Equal(new Vector2(1300, 300), Global.dictCheckpoints["ForestCave"]);
            Assert.False(flag.Remove);

            Global.dictCheckpoints.Clear();
            flag.Update(chester);
            Assert.Empty(Global.dictCheckpoints);
        }

        [Fact]
        public void DropsExpireButPlacedItemsStay()
        {
            Item drop = new Item(new Vector2(3000, 300), null, 0, 0, "NA", true);
            Item placed = new Item(new Vector2(3000, 300), null, 0, 0, "NA", false);
            Character chester = Chester(new Vector2(280, 280));

            for (int i = 0; i < 599; i++)
            {
                drop.Update(chester);
                placed.Update(chester);
            }
            Assert.False(drop.Remove);
            drop.Update(chester);
            placed.Update(chester);

            Assert.True(drop.Remove);
            Assert.False(placed.Remove);
        }

        [Fact]
        public void AnItemRidesThePlatformItIsPlacedOn()
        {
            Game1.platforms.Add(new Platform(new Sprite(null, new Vector2(0, 600), 64, 32, 0, 0, 0.5f), 0, 1, 0, 1, Vector2.Zero, 5, 0, 1, 50, false, false, false, true, false, 0, true));
            Platform plat = new Platform(new Sprite(null, new Vector2(400, 400), 128, 32, 0, 0, 0.5f), 0, 1, 1, 4, Vector2.Zero, 5, 0, 1, 50, false, false, false, true, false, 0, true);
            plat.AddPathNode(new Vector2(442, 400));
            Game1.platforms.Add(plat);
            Item item = new Item(new Vector2(420, 360), null, 0, 1, "NA", false);

            // Ten whole steps, the short last one onto the node, and the frame that picks the next.
            for (int i = 0; i < 12; i++)
                plat.Update(new GameTime(), true);

            Game1.lstActivePlats.Clear();
            Assert.Equal(442, plat.Location.X);
            Assert.Equal(plat.Location.X + 20, item.Image.Location.X);
        }

        [Fact]
        public void AnItemRidesAnOrbitingPlatformWithoutDrifting()
        {
            Game1 game = TestGame.Game;
            Game1.GameState stateGame = Game1.currentState;
            Game1.StartLevel(Global.strLevelName); // a level's start builds the orbit table
            Game1.currentState = stateGame;
            Game1.platforms.Add(new Platform(new Sprite(null, new Vector2(0, 600), 64, 32, 0, 0, 0.5f), 0, 1, 0, 1, Vector2.Zero, 5, 0, 1, 50, false, false, false, true, false, 0, true));
            Platform plat = new Platform(new Sprite(null, new Vector2(400, 400), 128, 32, 0, 0, 0.5f), 0, 1, 1, 4, Vector2.Zero, 5, 0, 1, 50, false, false, true, true, false, 0, true);
            Game1.platforms.Add(plat);
            Item item = new Item(new Vector2(420, 360), null, 0, 1, "NA", false);
            plat.Update(new GameTime(), true);
            Vector2 v2Ride = item.Image.Location - plat.Location;

            for (int i = 0; i < 84; i++)
                plat.Update(new GameTime(), true);

            Game1.lstActivePlats.Clear();
            Assert.Equal(v2Ride.X, (item.Image.Location - plat.Location).X, 0.01f);
            Assert.Equal(v2Ride.Y, (item.Image.Location - plat.Location).Y, 0.01f);
        }

        #endregion
    }
}
