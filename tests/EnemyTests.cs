using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Xunit;

namespace ChesterClean.Tests
{
    /// <summary>
    /// Enemies as a level frame runs them: built by AddEnemy from the enemy sheets LoadContent
    /// loaded, updated with the active character against the player's shots. Enemies sit on
    /// screen (level offset zero) away from the character. The shared game state each test
    /// changes is put back afterwards.
    /// </summary>
    public class EnemyTests : IDisposable
    {
        private Game1 game = TestGame.Game;
        private Game1.GameState stateGame = Game1.currentState;
        private float fAttackModGame = Global.fAttackMod, fStyleDropRateGame = Global.fStyleDropRate;
        private int iReviveSettingGame = Global.iReviveSetting;
        private bool bBrainDropGame = Global.bBrainDrop;
        private Character chester = Game1.lstCharacters[0];
        private Vector2 v2ChesterGame = Game1.lstCharacters[0].Image.Location;
        private GameTime gameTime = new GameTime(TimeSpan.FromSeconds(0.5), TimeSpan.FromSeconds(1 / 60.0));

        public EnemyTests()
        {
            Game1.currentState = Game1.GameState.Level;
            Game1.iEnemySlowdown = 1;
            Global.levelOffset = Vector2.Zero;
            Game1.enemies.Clear();
            Game1.items.Clear();
            Game1.bulletsUser.Clear();
            Game1.bulletsUserSpecial.Clear();
            Game1.bulletsEnemy.Clear();
            Game1.lstActivePlats.Clear();
            chester.Image.Location = new Vector2(100, 100);
        }

        public void Dispose()
        {
            Game1.currentState = stateGame;
            chester.Image.Location = v2ChesterGame;
            Global.levelOffset = Vector2.Zero;
            Global.fAttackMod = fAttackModGame;
            Global.fStyleDropRate = fStyleDropRateGame;
            Global.iReviveSetting = iReviveSettingGame;
            Global.bBrainDrop = bBrainDropGame;
            Game1.enemies.Clear();
            Game1.items.Clear();
            Game1.bulletsUser.Clear();
            Game1.bulletsUserSpecial.Clear();
            Game1.bulletsEnemy.Clear();
        }

        private Enemy Add(string strType)
        {
            Game1.AddEnemy(strType, new Vector2(700, 300), 0, true);
            return Game1.enemies.Last();
        }

        /// <summary>
        /// One level frame for the enemy, as Game1's level loop runs it.
        /// </summary>
        private void Frame(Enemy enemy)
        {
            Game1.lstActiveEnemies.Clear();
            enemy.Update(chester, gameTime);
        }

        [Fact]
        public void AddEnemyBuildsTheClassEachTypeNameStandsFor()
        {
            var lstTypes = new (string strType, Type type)[]
            {
                ("drill", typeof(EnemyDrill)), ("flamethrowerUp", typeof(EnemyFlamethrower)),
                ("flamethrowerRight", typeof(EnemyFlamethrower)), ("flamethrowerDown", typeof(EnemyFlamethrower)),
                ("flamethrowerLeft", typeof(EnemyFlamethrower)), ("flyingfish", typeof(EnemyFlyingFish)),
                ("floatUp", typeof(EnemyFloat)), ("float", typeof(EnemyFloat)), ("floatWaterX", typeof(EnemyFloat)),
                ("floatGrassY", typeof(EnemyFloat)), ("mineFireAttack", typeof(EnemyFloatAttack)),
                ("mineWaterAttack", typeof(EnemyFloatAttack)), ("hopperPaper", typeof(EnemyHopper)),
                ("hopperRock", typeof(EnemyHopper)), ("hopperFire", typeof(EnemyWalkingHopper)),
                ("hopperWater", typeof(EnemyWalkingHopper)), ("hopperGrass", typeof(EnemyWalkingHopper)),
                ("teleportFire", typeof(EnemyTeleport)), ("teleportWater", typeof(EnemyTeleport)),
                ("teleportScissors", typeof(EnemyTeleport)), ("toolYellowUp", typeof(EnemyTool)),
                ("toolYellowRight", typeof(EnemyTool)), ("toolYellowDown", typeof(EnemyTool)),
                ("toolYellowLeft", typeof(EnemyTool)), ("toolBlueUp", typeof(EnemyTool)),
                ("toolBlueRight", typeof(EnemyTool)), ("toolBlueDown", typeof(EnemyTool)),
                ("toolBlueLeft", typeof(EnemyTool)), ("theBadGuyV2", typeof(EnemyTheBadGuyV2))
            };
            foreach (var t in lstTypes)
            {
                Enemy enemy = Add(t.strType);
                Assert.IsType(t.type, enemy);
                // The class names itself with the same key, so the data's type selected the variant.
                Assert.Equal(t.strType, enemy.Type);
            }

            // A trigger's flybys are fish crossing the screen, and spawned enemies never revive.
            Game1.AddEnemy("flybyLeft", new Vector2(1290, 300), 0, false);
            Game1.AddEnemy("flybyRight", new Vector2(-10, 300), 0, false);
            Game1.AddEnemy("floatUp", new Vector2(700, 300), 0, false);
            Enemy[] spawned = Game1.enemies.Skip(lstTypes.Length).ToArray();
            Assert.True(spawned[0] is EnemyFlyingFish && spawned[0].Image.Speed.X < 0);
            Assert.True(spawned[1] is EnemyFlyingFish && spawned[1].Image.Speed.X > 0);
            Assert.False(spawned[2].Save || spawned[2].Revive);
            Assert.True(Game1.enemies[6].Save && Game1.enemies[6].Revive);
        }

        [Fact]
        public void PlayerShotTouchingTheBodyHitsItAndIsUsedUp()
        {
            Enemy enemy = Add("teleportFire");
            Frame(enemy);
            Assert.Contains(enemy, Game1.lstActiveEnemies);

            // A plain shot with no element, moved onto the middle of the body.
            Global.fAttackMod = 1f;
            Game1.AddBullets(true, 0, 1, enemy.Image.Location, Vector2.Zero, 0);
            Bullet shot = Game1.bulletsUser[0];
            Point pOff = enemy.Image.BoundBox().Center - shot.Image.BoundBox().Center;
            shot.Image.Location += new Vector2(pOff.X, pOff.Y);
            int iShotLife = shot.BulletLife;
            for (int i = 0; i < 4; i++)
                shot.Update(chester, Game1.contInput, false); // shots test collisions on every fourth update

            Frame(enemy);

            Assert.Equal(7 - shot.BulletPower, enemy.Life);
            Assert.Equal(iShotLife - 1, shot.BulletLife);
        }

        [Fact]
        public void HitsFollowTheElementsAttackModAndInvincibility()
        {
            Enemy enemy = Add("teleportFire"); // fire, life 7
            Global.fAttackMod = 1f;

            enemy.Hit(1, chester, false, 2); // water beats fire: double
            Assert.Equal(5, enemy.Life);
            enemy.Hit(3, chester, false, 3); // fire beats grass: half, rounded up
            Assert.Equal(3, enemy.Life);
            Global.fAttackMod = 2f;
            enemy.Hit(1, chester, false, 0); // easy: no element, double
            Assert.Equal(1, enemy.Life);

            enemy.Invincible = true;
            enemy.Hit(5, chester, false, 2); // even the strong element does nothing
            Assert.Equal(1, enemy.Life);
            enemy.Hit(1, chester, true, 0); // a weak spot ignores invincibility
            Assert.True(enemy.Image.Disabled);

            // The rock hopper is built invincible, the paper one is not.
            Assert.True(Add("hopperRock").Invincible);
            Assert.False(Add("hopperPaper").Invincible);
        }

        [Fact]
        public void AFlamethrowerFiresItsFlameTheWayItFaces()
        {
            GameTime gtFire = new GameTime(TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(1 / 60.0));
            var lstFacings = new (string strType, Vector2 v2Dir)[]
            {
                ("flamethrowerUp", new Vector2(0, -1)), ("flamethrowerRight", new Vector2(1, 0)),
                ("flamethrowerDown", new Vector2(0, 1)), ("flamethrowerLeft", new Vector2(-1, 0))
            };
            foreach (var t in lstFacings)
            {
                Enemy enemy = Add(t.strType);
                Game1.bulletsEnemy.Clear();
                Game1.lstActiveEnemies.Clear();
                enemy.Update(chester, gtFire);

                // The column runs out from the nozzle along the facing, 240 long and 30 across.
                Rectangle rFlame = Game1.bulletsEnemy.Single().Image.BoundBox();
                Vector2 v2Out = (rFlame.Center - enemy.Image.BoundBox().Center).ToVector2();
                Assert.True(Vector2.Dot(v2Out, t.v2Dir) > 100, t.strType);
                Assert.Equal(t.v2Dir.X != 0 ? 240 : 30, rFlame.Width);
            }
        }

        [Fact]
        public void AToolOpensToFireAndClosesOnItsOwnVersionsFrames()
        {
            Enemy tool = Add("toolBlueRight");
            Game1.iCounter = 50; // its action time in a 200 tick cycle
            Frame(tool);
            Assert.Equal(5, tool.Image.FrameFirst);
            Assert.Equal(6, tool.Image.FrameLast);
            Assert.False(tool.Invincible);

            Game1.iCounter = 51;
            for (int i = 0; i < 40; i++)
                Frame(tool);
            Assert.Equal(8, tool.Image.FrameFirst);
            Assert.Equal(9, tool.Image.FrameLast);
            Assert.True(tool.Invincible);
        }

        [Fact]
        public void DeathGivesExpDropsAndTheBrainOnce()
        {
            Enemy enemy = Add("teleportWater"); // life 4, exp 3, bestiary page 8
            Global.fStyleDropRate = 0f;     // every roll lands on the rarest drop
            Global.bBrainDrop = true;
            Game1.bst.getLstUnlocked()[1].Remove(8);
            int iExp = chester.Exp;

            enemy.Hit(99, chester, false, 0);

            Assert.Equal(iExp + 3 + Global.iExpMod + Global.iStyleExpBonus, chester.Exp);
            Assert.Single(Game1.items); // a life
            Assert.Contains(8, Game1.bst.getLstUnlocked()[1]);
            Assert.Equal(8, Game1.iDrawAlertParam);
            Assert.Equal(10, Game1.iDrawAlertType);
            Assert.False(Global.bBrainDrop);

            // Dead: out of play and not killed twice.
            Frame(enemy);
            Assert.DoesNotContain(enemy, Game1.lstActiveEnemies);
            enemy.Hit(99, chester, false, 0);
            Assert.Single(Game1.items);
        }

        [Fact]
        public void LevelEnemiesReviveOutOfSightAfterTheDelayAndSpawnedOnesNever()
        {
            Global.iReviveSetting = 5;
            Enemy enemy = Add("teleportWater");
            Game1.AddEnemy("flybyLeft", new Vector2(700, 300), 0, false);
            Enemy fish = Game1.enemies.Last();
            enemy.Image.Location += new Vector2(30, 0);
            enemy.Hit(99, chester, false, 0);
            fish.Hit(99, chester, false, 0);

            for (int i = 0; i < 10; i++)
                Frame(enemy);
            Assert.True(enemy.Image.Disabled); // its start point is on screen

            Global.levelOffset = new Vector2(-3000, 0);
            Frame(enemy);
            Frame(fish);
            Assert.False(enemy.Image.Disabled);
            Assert.Equal(4, enemy.Life);
            Assert.Equal(new Vector2(700, 300), enemy.Image.Location);
            for (int i = 0; i < 10; i++)
                Frame(fish);
            Assert.True(fish.Image.Disabled);
        }

        [Fact]
        public void BossFillsItsBarFightsDiesAfterItsSequenceAndResetsToItsIntro()
        {
            Enemy boss = Add("theBadGuyV2");
            for (int i = 0; i < 19; i++)
                Frame(boss);
            Assert.Equal(72, boss.Life);
            Assert.False(boss.Invincible);

            Global.fAttackMod = 1f;
            boss.Hit(72, chester, false, 1);
            int iItems = Game1.items.Count;
            for (int i = 0; i < 178; i++)
                Frame(boss);
            Assert.False(boss.Image.Disabled); // the death sequence still runs
            Frame(boss);
            Frame(boss);
            Assert.True(boss.Image.Disabled);
            Assert.True(Game1.items.Count > iItems); // the reward

            // The next phase appears above it with a full bar, and is defeated for good.
            Enemy next = Game1.enemies.Last();
            Assert.IsType<EnemyTheBadGuyV3>(next);
            Assert.Equal(boss.Image.Location.Y + boss.Image.Offset.Y - 128, next.Image.Location.Y);
            Assert.Equal(72, next.Life);
            Frame(next);
            Assert.Contains(next, Game1.lstActiveEnemies);
            next.Hit(72, chester, false, 1);
            Assert.True(next.Image.Disabled);
            Assert.Equal(2, Game1.enemies.Count);

            // A level reset brings the boss back to its intro, and the next phase out of play.
            boss.Reset();
            next.Reset();
            Frame(next);
            Assert.False(boss.Image.Disabled);
            Assert.Equal(0, boss.Life);
            Assert.True(boss.Invincible);
            Assert.True(next.Image.Disabled);
        }
    }
}
