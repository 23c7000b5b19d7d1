using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        //enemies
        /// <summary>
        /// Loads the enemy sheets every enemy and trigger constructor reads; call it from
        /// LoadContent, before any level is loaded.
        /// </summary>
        public static void LoadEnemyTextures()
        {
            foreach (string strName in new string[] { "enemy", "punk", "theBadGuy", "theBadGuyV2" })
                t2Enemies[strName] = game.Content.Load<Texture2D>("Enemies//" + strName);
        }

        /// <summary>
        /// Builds the enemy a type name stands for and adds it to the level. The names are the
        /// Type values the classes give themselves, plus the flybys a trigger sends across the
        /// screen. What the level data cannot carry is fixed per type here: the flyby direction,
        /// the fish's (left, toward a player coming from the left) and the firing and teleport
        /// schedules, in updates, before the spawn-rate scaling. fTime is the schedule offset;
        /// bSave is true for level enemies. An unknown name adds nothing.
        /// </summary>
        public static void AddEnemy(string strType, Vector2 v2Location, float fTime, bool bSave)
        {
            Enemy enemy;
            switch (strType)
            {
                case "drill":
                    enemy = new EnemyDrill(v2Location, fTime);
                    break;
                case "flamethrowerUp":
                    enemy = new EnemyFlamethrower(v2Location, 0, fTime);
                    break;
                case "flamethrowerRight":
                    enemy = new EnemyFlamethrower(v2Location, 1, fTime);
                    break;
                case "flamethrowerDown":
                    enemy = new EnemyFlamethrower(v2Location, 2, fTime);
                    break;
                case "flamethrowerLeft":
                    enemy = new EnemyFlamethrower(v2Location, 3, fTime);
                    break;
                case "flyingfish":
                case "flybyLeft":
                    enemy = new EnemyFlyingFish(v2Location, 3);
                    break;
                case "flybyRight":
                    enemy = new EnemyFlyingFish(v2Location, 1);
                    break;
                case "floatUp":
                    enemy = new EnemyFloat(v2Location, 0, bSave);
                    break;
                case "float":
                    enemy = new EnemyFloat(v2Location, 1, bSave);
                    break;
                case "floatWaterX":
                    enemy = new EnemyFloat(v2Location, 2, bSave);
                    break;
                case "floatGrassY":
                    enemy = new EnemyFloat(v2Location, 3, bSave);
                    break;
                // The mines scale nothing themselves: the fire mine burns for 60 of every 240
                // updates, the water mine fires once every 180.
                case "mineFireAttack":
                    enemy = new EnemyFloatAttack(v2Location, 1, bSave, (int)(240 * Global.fSpawnRate), new List<int> { 0, (int)(60 * Global.fSpawnRate) });
                    break;
                case "mineWaterAttack":
                    enemy = new EnemyFloatAttack(v2Location, 2, bSave, (int)(180 * Global.fSpawnRate), new List<int> { (int)(90 * Global.fSpawnRate) });
                    break;
                case "hopperPaper":
                    enemy = new EnemyHopper(v2Location, 0);
                    break;
                case "hopperRock":
                    enemy = new EnemyHopper(v2Location, 1);
                    break;
                case "hopperFire":
                    enemy = new EnemyWalkingHopper(v2Location, 1);
                    break;
                case "hopperWater":
                    enemy = new EnemyWalkingHopper(v2Location, 2);
                    break;
                case "hopperGrass":
                    enemy = new EnemyWalkingHopper(v2Location, 3);
                    break;
                // Shots at 30 and 90 of every 120 updates, a teleport at the start of every 240.
                case "teleportFire":
                    enemy = new EnemyTeleport(v2Location, 1, fTime, 120, new List<int> { 30, 90 }, 240, new List<int> { 0 });
                    break;
                case "teleportWater":
                    enemy = new EnemyTeleport(v2Location, 2, fTime, 120, new List<int> { 30, 90 }, 240, new List<int> { 0 });
                    break;
                case "teleportScissors":
                    enemy = new EnemyTeleport(v2Location, 3, fTime, 120, new List<int> { 30, 90 }, 240, new List<int> { 0 });
                    break;
                // One shot 50 updates into every 200, then open for 40 more.
                case "toolYellowUp":
                    enemy = new EnemyTool(v2Location, 0, fTime, 1, 200, new List<int> { 50 });
                    break;
                case "toolYellowRight":
                    enemy = new EnemyTool(v2Location, 1, fTime, 1, 200, new List<int> { 50 });
                    break;
                case "toolYellowDown":
                    enemy = new EnemyTool(v2Location, 2, fTime, 1, 200, new List<int> { 50 });
                    break;
                case "toolYellowLeft":
                    enemy = new EnemyTool(v2Location, 3, fTime, 1, 200, new List<int> { 50 });
                    break;
                case "toolBlueUp":
                    enemy = new EnemyTool(v2Location, 0, fTime, 2, 200, new List<int> { 50 });
                    break;
                case "toolBlueRight":
                    enemy = new EnemyTool(v2Location, 1, fTime, 2, 200, new List<int> { 50 });
                    break;
                case "toolBlueDown":
                    enemy = new EnemyTool(v2Location, 2, fTime, 2, 200, new List<int> { 50 });
                    break;
                case "toolBlueLeft":
                    enemy = new EnemyTool(v2Location, 3, fTime, 2, 200, new List<int> { 50 });
                    break;
                case "theBadGuyV2":
                    enemy = new EnemyTheBadGuyV2(v2Location);
                    break;
                case "theBadGuyV3":
                    enemy = new EnemyTheBadGuyV3(v2Location);
                    break;
                default:
                    return;
            }
            enemies.Add(enemy);
        }
    }
}
