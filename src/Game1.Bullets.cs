/*
 * Turns a request to fire into one or more bullet objects added to the game's shared bullet
 * collections: player shots go to bulletsUser or bulletsUserSpecial, and enemy shots go to
 * bulletsEnemy. The static AddBullets first branches on bUserBullet and then on iType. Each case
 * sets the spawn point and direction from the facing code and builds a bullet class with a numeric
 * variant as its second argument. Some cases also play a sound, call AddEffect or overwrite the
 * screen-shake vector v2Shake. Many player cases first count bulletsUser and refuse the shot once
 * a cap is reached. The boolean result is false only when a cap or an aiming check refuses the
 * shot.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    public partial class Game1 : Game
    {
        //adding bullets except for special chesty bullets which are handled externally
        public static bool AddBullets(bool bUserBullet, int iType, int iBulletLevel, int iDirection, Vector2 v2Location, Vector2 v2BulletDirection, int iElementType)
        {
            // The flag starts true and is cleared only by a cap or an aiming check, so an iType
            // with no matching case adds nothing and still returns true. Both v2Location and
            // v2BulletDirection are XNA Vector2 structs. Every offset and direction assigned below
            // therefore changes only this call's copies, never the caller's vectors.
            bool bShouldIAdd = true; //true most of the time, but some bullets won't add if too many exist so those set it to false

            // Each branch has its own switch, so one iType number means unrelated shots in the two
            // branches. For example, iType 3 is a bit missile for the player but a flame for an
            // enemy.
            if (bUserBullet)
            {
                // In this branch, iDirection 3 means facing left and every other value is handled
                // as facing right, except case 27, which reads all four codes. Every cap counts
                // everything in bulletsUser whatever its kind, so different player shot types
                // share one limit.
                switch (iType)
                {
                    case 0:
                        // Count() goes through LINQ. With two bullets already out, a third is
                        // allowed. With three, nothing is added, no sound plays and the method
                        // returns false.
                        if (bulletsUser.Count() < 3) //normale bullets
                        {
                            // Facing left, the shot starts at the given X; facing right, it starts
                            // 40 further right; both start 38 lower. Example: a location of (100,
                            // 200) facing right spawns at (140, 238) heading (1, 0).
                            if (iDirection == 3)
                            {
                                v2Location += new Vector2(0, 38);
                                v2BulletDirection = new Vector2(-1, 0);
                            }
                            else
                            {
                                v2Location += new Vector2(40, 38);
                                v2BulletDirection = new Vector2(1, 0);
                            }
                            // The sound plays only after the bullet is added, so a shot refused by
                            // the cap is silent.
                            bulletsUser.Add(new BulletPlain(v2Location, 3, v2BulletDirection, iElementType));
                            SoundMan.PlaySound(1, "chester_normFire");
                        }
                        else bShouldIAdd = false;
                        break;
                    // This case leaves through return false directly instead of clearing
                    // bShouldIAdd, which gives the same result. Its cap is four rather than three.
                    case 1: //steam lazer    
                        if (bulletsUser.Count() < 4)
                        {
                            if (iDirection == 3) v2BulletDirection = new Vector2(-1, 0);
                            else v2BulletDirection = new Vector2(1, 0);
                            // The (10, 14) offset is the same for both sides and is applied after
                            // the direction is chosen.
                            v2Location += new Vector2(10, 14);
                            bulletsUser.Add(new BulletPlain(v2Location, 8, v2BulletDirection, iElementType)); //LAZER!!!!!!!!!!!!!!!!       
                            SoundMan.PlaySound(1, "chester_bitLazer");
                        }
                        else return false;
                       
                        break;
                    case 2: //bit round
                        
                        // No cap and no sound: each call adds one more BulletOrbitBit with the
                        // level passed through, so repeated calls stack orbiters.
                        // bulletsUserSpecial is not read by any cap in this method.
                        bulletsUserSpecial.Add(new BulletOrbitBit(v2Location, iBulletLevel, iElementType));
                        break;
                    case 3: //bit missle
                        // Variant 18 is added to bulletsUserSpecial without a cap, so these
                        // missiles never count against the bulletsUser limits of other shots.
                        if (iDirection == 3)
                        {
                            v2BulletDirection = new Vector2(-1, 0);
                            // Facing left starts 42 right of the given X and facing right starts
                            // 25 right of it; both start 28 lower.
                            v2Location += new Vector2(42, 28);
                        }
                        else
                        {
                            v2BulletDirection = new Vector2(1, 0);
                            v2Location += new Vector2(25, 28);
                        }
                        bulletsUserSpecial.Add(new BulletPlain(v2Location, 18, v2BulletDirection, iElementType));
                        break;
                    case 4:
                        // The clock cannon's level chooses the variant and the extra feedback. It
                        // ranges from variant 10 with nothing else at level 0 up to variant 31
                        // with effect 15 and a (15, 15) shake at level 3.
                        if (bulletsUser.Count() < 3) //clock cannon
                        {
                            if (iDirection == 3)
                            {
                                v2BulletDirection = new Vector2(-1, 0);
                                // Both sides start 48 lower; facing right adds 45 to X as well.
                                v2Location += new Vector2(0, 48);
                            }
                            else
                            {
                                v2BulletDirection = new Vector2(1, 0);
                                v2Location += new Vector2(45, 48);
                            }
                            // Only levels 0 to 3 create a bullet. Any other level fails all four
                            // tests and adds nothing, yet the fire sound below still plays and the
                            // result stays true.
                            if (iBulletLevel == 0) //lvl 0 normal
                                bulletsUser.Add(new BulletPlain(v2Location, 10, v2BulletDirection, iElementType));
                            else if (iBulletLevel == 1) //lvl 1 orange explosion
                            {
                                // The effect is placed at the already shifted spawn point, so it
                                // appears where the bullet starts.
                                AddEffect(14, v2Location);
                                bulletsUser.Add(new BulletPlain(v2Location, 24, v2BulletDirection, iElementType));
                            }
                            else if (iBulletLevel == 2) //lvl 2 small clock
                            {
                                // Level 2 calls AddEffect(14) twice at the same point.
                                AddEffect(14, v2Location);
                                AddEffect(14, v2Location);
                                // v2Shake is assigned outright, replacing whatever value it held
                                // instead of adding to it. Level 3 below does the same with (15,
                                // 15).
                                v2Shake = new Vector2(5, 5);
                                bulletsUser.Add(new BulletPlain(v2Location, 30, v2BulletDirection, iElementType));
                            }
                            else if (iBulletLevel == 3) //lvl 3 big clock
                            {
                                AddEffect(15, v2Location);
                                v2Shake = new Vector2(15, 15);
                                bulletsUser.Add(new BulletPlain(v2Location, 31, v2BulletDirection, iElementType));
                            }
                            // The fire sound sits outside the level tests, so it plays once for
                            // every shot that passes the cap.
                            SoundMan.PlaySound(1, "fire");                            
                        }
                        else bShouldIAdd = false;
                        break;
                    case 5:
                        // This is the only cap of five in this branch. The offset is applied to X
                        // and Y separately instead of with one vector.
                        if (bulletsUser.Count() < 5) //lcd monitor
                        {
                            if (iDirection == 3)
                            {
                                v2BulletDirection = new Vector2(-1, 0);
                                // Facing left starts 15 left of the given X and facing right
                                // starts 65 right of it; both start 49 lower. Example: (100, 200)
                                // facing left gives (85, 249).
                                v2Location.X -= 15;
                            }
                            else
                            {
                                v2BulletDirection = new Vector2(1, 0);
                                v2Location.X += 65;
                            }
                            v2Location.Y += 49;
                            // BulletLcd gets variant 0, and no sound is played in this case.
                            bulletsUser.Add(new BulletLcd(v2Location, 0, v2BulletDirection, iElementType));
                        }
                        else bShouldIAdd = false;
                        break;
                    case 6:
                        if (bulletsUser.Count() < 3) //chegami attack
                        {
                            if (iDirection == 3)
                                v2BulletDirection = new Vector2(-1, 0);
                            else
                                v2BulletDirection = new Vector2(1, 0);
                            v2Location += new Vector2(20, 25);
                            // A bounce bullet of fixed variant 1. Its sound passes 2 as
                            // PlaySound's first argument, where most player shots pass 1.
                            bulletsUser.Add(new BulletBounce(v2Location, 1, v2BulletDirection, iElementType));
                            SoundMan.PlaySound(2, "chegami_attack");
                        }
                        else bShouldIAdd = false;
                        break;
                    case 7:
                        if (bulletsUser.Count() < 3) //chesty attack
                        {
                            if (iDirection == 3)
                                v2BulletDirection = new Vector2(-1, 0);
                            else
                                v2BulletDirection = new Vector2(1, 0);
                            v2Location += new Vector2(32, 32);
                            // Level to variant: 2→12, 3→13, 4→14, 5→15. Every other level,
                            // including 0, 1 and anything above 5, keeps 0. Case 31 uses the same
                            // table.
                            int iLevelBullet = 0;
                            if (iBulletLevel == 2)
                                iLevelBullet = 12;
                            else if (iBulletLevel == 3)
                                iLevelBullet = 13;
                            else if (iBulletLevel == 4)
                                iLevelBullet = 14;
                            else if (iBulletLevel == 5)
                                iLevelBullet = 15;
                            bulletsUser.Add(new BulletBounce(v2Location, iLevelBullet, v2BulletDirection, iElementType));
                            SoundMan.PlaySound(1, "chesty_attack");
                        }
                        else bShouldIAdd = false;
                        break;
                    case 8:
                        if (bulletsUser.Count() < 3) //gent attack
                        {
                            if (iDirection == 3)
                                v2BulletDirection = new Vector2(-1, 0);
                            else
                                v2BulletDirection = new Vector2(1, 0);
                            // Level to variant: 2→1, 3→2, 4→3, 5→4, and all other levels keep 0.
                            // Case 32 uses the same table.
                            int iLevelBullet = 0;
                            if (iBulletLevel == 2)
                                iLevelBullet = 1;
                            else if (iBulletLevel == 3)
                                iLevelBullet = 2;
                            else if (iBulletLevel == 4)
                                iLevelBullet = 3;
                            else if (iBulletLevel == 5)
                                iLevelBullet = 4;
                            // The (16, 32) spawn offset is added inline and is the same for both
                            // facings.
                            bulletsUser.Add(new BulletBoomerang(v2Location +new Vector2(16,32), iLevelBullet, v2BulletDirection, iElementType));
                            SoundMan.PlaySound(1, "gent_attack");
                        }
                        else bShouldIAdd = false;
                        break;
                    case 9:
                        if (bulletsUser.Count() < 3) //mime attack
                        {
                            if (iDirection == 3)
                            {
                                v2Location += new Vector2(11, 30);
                                // Direction (±1, -0.75): in XNA screen coordinates negative Y is
                                // up, so the shot rises at three quarters of its horizontal rate.
                                v2BulletDirection = new Vector2(-1, -0.75f);
                            }
                            else
                            {
                                v2Location += new Vector2(15, 30);
                                v2BulletDirection = new Vector2(1, -0.75f);
                            }
                            // Level 3 picks variant 16, any level of 4 or more picks 17, and lower
                            // levels, including 0, keep 2. This is the only level table in the
                            // player branch that uses >=.
                            int iLevelBullet = 2;
                            if (iBulletLevel == 3)
                                iLevelBullet = 16;
                            else if(iBulletLevel >= 4)
                                iLevelBullet = 17;
                            bulletsUser.Add(new BulletBounce(v2Location, iLevelBullet, v2BulletDirection, iElementType));
                            SoundMan.PlaySound(1, "mime_attack");
                        }
                        else bShouldIAdd = false;
                        break;
                    case 10:
                        if (bulletsUser.Count() < 3) //pierce attack
                        {
                            if (iDirection == 3)
                                v2BulletDirection = new Vector2(-1, 0);
                            else
                                v2BulletDirection = new Vector2(1, 0);
                            v2Location += new Vector2(15, 18);
                            // Variant 17 plain shot with the same (15, 18) offset on both sides
                            // and no sound.
                            bulletsUser.Add(new BulletPlain(v2Location, 17, v2BulletDirection, iElementType));
                        }
                        else bShouldIAdd = false;
                        break;                        
                    case 11: //lcd laz attack
                        if (bulletsUser.Count() < 3)
                        {
                            if(iDirection == 3)
                            {
                                v2Location += new Vector2(0, 44);
                                v2BulletDirection = new Vector2(-1, 0);
                            }                                
                            else
                            {
                               v2Location += new Vector2(30, 44);
                               v2BulletDirection = new Vector2(1, 0);
                            }
                                
                            // Levels 1 and 2 share variant 3, level 3 gives 10, and level 0 or
                            // anything above 3 gives 11. Case 34 uses the same table.
                            int iLevelBullet = 11;
                            if (iBulletLevel == 1 || iBulletLevel == 2)
                                iLevelBullet = 3;
                            else if (iBulletLevel == 3)
                                iLevelBullet = 10;
                            bulletsUser.Add(new BulletBounce(v2Location, iLevelBullet, v2BulletDirection, iElementType));
                            SoundMan.PlaySound(1, "chester_lcdAttack");
                        }
                        else bShouldIAdd = false;
                        break;
                    case 12:
                        if (bulletsUser.Count() < 3) //weak attack
                        {
                            if (iDirection == 3)
                            {
                                // Facing left starts 50 left of the given X, facing right starts
                                // at it; both start 9 lower.
                                v2Location += new Vector2(-50, 9);
                                v2BulletDirection = new Vector2(-1, 0);
                            }
                            else
                            {
                                v2Location += new Vector2(0, 9);
                                v2BulletDirection = new Vector2(1, 0);
                            }
                            bulletsUser.Add(new BulletPlain(v2Location, 9, v2BulletDirection, iElementType));
                            SoundMan.PlaySound(1, "chester_normFire");
                        }
                        else bShouldIAdd = false;
                        break;
                    case 13:
                        if (bulletsUser.Count() < 3) //bomb drop
                        {
                            // This case keeps the caller's location and direction unchanged, so
                            // iDirection plays no part. The sound plays before the bomb is added.
                            SoundMan.PlaySound(1, "ship_bombDrop");
                            bulletsUser.Add(new BulletBomb(v2Location, 7, v2BulletDirection, iElementType));
                        }
                        else bShouldIAdd = false;
                        break;
                    case 14: //mime special
                        // Every existing special bullet gets BulletLife set to 0 before the new
                        // orbiter is added. Adding only after the loop keeps the collection
                        // unchanged while foreach enumerates it, and keeps the new BulletOrbitMime
                        // out of the reset.
                        foreach (Bullet by in bulletsUserSpecial)//deleting all other special attacks
                        {
                            Bullet current = by;
                            current.BulletLife = 0;
                        } 
                        SoundMan.PlaySound(1, "chester_clockOn");
                        bulletsUserSpecial.Add(new BulletOrbitMime(v2Location, iBulletLevel, iElementType));
                        break;
                    case 15: //summon lcd
                        // Same reset as case 14: all current special bullets get BulletLife 0
                        // before the gear orbiters are created.
                        foreach (Bullet by in bulletsUserSpecial)//deleting all other special attacks
                        {
                            Bullet current = by;
                            current.BulletLife = 0;
                        } 
                        // The level sets how many orbiters are made and the second constructor
                        // argument of each. Level 1 makes three with 0, 112, 224; levels 2 to 4
                        // make four with 0, 84, 168, 252; anything else makes five with 0, 67,
                        // 134, 201, 268. Each set is evenly spaced: 336/3, 336/4 and about 336/5
                        // apart.
                        if (iBulletLevel == 1) //fire gear
                        {
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 0, 1, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 112, 1, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 224, 1, iElementType));
                        }
                        else if(iBulletLevel == 2)
                        {
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 0, 2, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 84, 2, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 168, 2, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 252, 2, iElementType));
                        }
                        else if(iBulletLevel == 3)
                        {
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 0, 3, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 84, 3, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 168, 3, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 252, 3, iElementType));
                        }
                        else if (iBulletLevel == 4)
                        {
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 0, 4, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 84, 4, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 168, 4, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 252, 4, iElementType));
                        }
                        else
                        {
                            // This else catches level 5 and also 0, negative or larger levels, so
                            // an unexpected level yields five orbiters rather than none.
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 0, 5, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 67, 5, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 134, 5, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 201, 5, iElementType));
                            bulletsUserSpecial.Add(new BulletOrbitLcd(v2Location, 268, 5, iElementType));
                        }
                        SoundMan.PlaySound(1, "chester_lcdGearSummon");
                        break;
                    case 16: //tank gun
                        // The tank gun has no cap and uses the caller's direction. Random.Next(-5,
                        // 5) excludes its upper bound, so the spawn point is jittered by -5 to 4
                        // pixels on each axis.
                        bulletsUser.Add(new BulletPlain(v2Location+new Vector2(Global.random.Next(-5,5), Global.random.Next(-5,5)), 19, v2BulletDirection, iElementType));
                        // bulletsUser[Count() - 1] indexes the last element, which this pattern
                        // relies on being the bullet Add just appended. Next(-1, 1) gives -1 or 0
                        // and Next(0, 2) gives 0 or 1. SpeedMod therefore becomes X in {-0.04, 0}
                        // and Y in {0, 0.04}.
                        bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(Global.random.Next(-1, 1) / 25f, Global.random.Next(0, 2) / 25f);
                        // Level 3 sets BulletPower 3 and level 2 sets 2. Other levels keep the
                        // power that the variant 19 constructor gave.
                        if (iBulletLevel == 3)
                            bulletsUser[bulletsUser.Count() - 1].BulletPower = 3;
                        else if (iBulletLevel == 2)
                            bulletsUser[bulletsUser.Count() - 1].BulletPower =2;
                        // Two sounds are started together for each tank gun shot.
                        SoundMan.PlaySound(1, "chester_tankGun");
                        SoundMan.PlaySound(1, "chester_tankShell");
                        break;
                    case 17: //tank special cannon
                        // No cap, with the caller's location and direction unchanged. BulletPower
                        // is 7 at level 2 and 9 at level 3; other levels keep the constructor's
                        // value.
                        bulletsUser.Add(new BulletPlain(v2Location, 20, v2BulletDirection, iElementType));
                        if (iBulletLevel == 2)
                            bulletsUser[bulletsUser.Count() - 1].BulletPower = 7;
                        else if (iBulletLevel == 3)
                            bulletsUser[bulletsUser.Count() - 1].BulletPower = 9;
                        SoundMan.PlaySound(1, "chester_tankSpecialCannon");
                        // Effect 18 is placed at the bullet's own spawn point, since this case
                        // adds no offset.
                        AddEffect(18, v2Location);
                        break;
                    case 18: //tank special bomb
                        // Bomb variant 0 with the caller's direction. Power is 6 at level 2 and 8
                        // at level 3, and effect 14 follows.
                        bulletsUser.Add(new BulletBomb(v2Location, 0, v2BulletDirection, iElementType));
                        if (iBulletLevel == 2)
                            bulletsUser[bulletsUser.Count() - 1].BulletPower = 6;
                        else if (iBulletLevel == 3)
                            bulletsUser[bulletsUser.Count() - 1].BulletPower = 8;
                        AddEffect(14, v2Location);
                        break;
                    case 19: //tank super special spawn
                        // Four bullets come from one call with hard-coded directions, ignoring
                        // iDirection. Two of variant 22 start at the location heading right and
                        // left. Two of variant 23 start 30 left and 50 right of it, both 32 lower,
                        // and each heads back across, so the lower pair moves inward.
                        v2Shake = new Vector2(20, 20);
                        bulletsUser.Add(new BulletPlain(v2Location, 22, new Vector2(1, 0), iElementType));
                        bulletsUser.Add(new BulletPlain(v2Location, 22, new Vector2(-1, 0), iElementType));
                        bulletsUser.Add(new BulletPlain(v2Location + new Vector2(-30, 32), 23, new Vector2(1, 0), iElementType));
                        bulletsUser.Add(new BulletPlain(v2Location + new Vector2(50, 32), 23, new Vector2(-1, 0), iElementType));
                        break;
                    case 20:
                        // Same reset as case 14. The BulletOrbitBit is then placed 50 up and 50
                        // left of the location. Unlike case 2, this replaces earlier special
                        // bullets instead of stacking.
                        foreach (Bullet by in bulletsUserSpecial)//deleting all other special attacks
                        {
                            Bullet current = by;
                            current.BulletLife = 0;
                        } 
                        bulletsUserSpecial.Add(new BulletOrbitBit(v2Location-new Vector2(50, 50), iBulletLevel, iElementType));
                        SoundMan.PlaySound(1, "chester_bitSummon");
                        break;
                    case 21: //bit special
                        // Cases 21, 22 and 24 use the same offsets (33 right facing left, 34 right
                        // facing right, both 28 lower). They differ only in variant 26, 27 or 29.
                        // None has a cap, a sound or a reset.
                        if (iDirection == 3)
                        {
                            v2BulletDirection = new Vector2(-1, 0);
                            v2Location += new Vector2(33, 28);
                        }
                        else
                        {
                            v2BulletDirection = new Vector2(1, 0);
                            v2Location += new Vector2(34, 28);
                        }
                        bulletsUserSpecial.Add(new BulletPlain(v2Location, 26, v2BulletDirection, iElementType));
                        break;
                    case 22: //bit super special
                        if (iDirection == 3)
                        {
                            v2BulletDirection = new Vector2(-1, 0);
                            v2Location += new Vector2(33, 28);
                        }
                        else
                        {
                            v2BulletDirection = new Vector2(1, 0);
                            v2Location += new Vector2(34, 28);
                        }
                        bulletsUserSpecial.Add(new BulletPlain(v2Location, 27, v2BulletDirection, iElementType));
                        break;
                    case 23: //clock special
                        // Same pattern as case 21, with offsets 27 or 41 and variant 28.
                        if (iDirection == 3)
                        {
                            v2BulletDirection = new Vector2(-1, 0);
                            v2Location += new Vector2(27, 28);
                        }
                        else
                        {
                            v2BulletDirection = new Vector2(1, 0);
                            v2Location += new Vector2(41, 28);
                        }
                        bulletsUserSpecial.Add(new BulletPlain(v2Location, 28, v2BulletDirection, iElementType));
                        break;
                    case 24: //mime special
                        if (iDirection == 3)
                        {
                            v2BulletDirection = new Vector2(-1, 0);
                            v2Location += new Vector2(33, 28);
                        }
                        else
                        {
                            v2BulletDirection = new Vector2(1, 0);
                            v2Location += new Vector2(34, 28);
                        }
                        bulletsUserSpecial.Add(new BulletPlain(v2Location, 29, v2BulletDirection, iElementType));
                        break;
                    case 25://chegami mini bomb
                        // The cap is read from bulletsUser while the bomb is added to
                        // bulletsUserSpecial.
                        if (bulletsUser.Count() < 3)
                        {
                            // The sound plays as soon as the cap passes, before the level is
                            // examined.
                            SoundMan.PlaySound(2, "chegami_attack");
                            if (iDirection == 3)
                                v2BulletDirection = new Vector2(-1, 0);
                            else
                                v2BulletDirection = new Vector2(1, 0);
                            v2Location += new Vector2(20, 25);
                            // Levels 1 to 5 map to bomb variants 1, 3, 4, 5, 6. Level 0 or above 5
                            // adds nothing, although the sound has already played and the result
                            // stays true.
                            if (iBulletLevel == 1)
                                bulletsUserSpecial.Add(new BulletBomb(v2Location, 1, v2BulletDirection, iElementType));
                            else if (iBulletLevel == 2)
                                bulletsUserSpecial.Add(new BulletBomb(v2Location, 3, v2BulletDirection, iElementType));
                            else if (iBulletLevel == 3)
                                bulletsUserSpecial.Add(new BulletBomb(v2Location, 4, v2BulletDirection, iElementType));
                            else if (iBulletLevel == 4)
                                bulletsUserSpecial.Add(new BulletBomb(v2Location, 5, v2BulletDirection, iElementType));
                            else if (iBulletLevel == 5)
                                bulletsUserSpecial.Add(new BulletBomb(v2Location, 6, v2BulletDirection, iElementType));
                        }
                        else bShouldIAdd = false;
                        break;
                    case 26://chegami special 1
                        // Five bounce bullets of variant 1 from one point, with no cap and no
                        // sound. Each direction is fixed, with components of 0 or ±0.4, and none
                        // depends on iDirection.
                        bulletsUser.Add(new BulletBounce(v2Location, 1, new Vector2(-0.4f, 0), iElementType));
                        bulletsUser.Add(new BulletBounce(v2Location, 1, new Vector2(-0.4f, 0.4f), iElementType));
                        bulletsUser.Add(new BulletBounce(v2Location, 1, new Vector2(0, -0.4f), iElementType));
                        bulletsUser.Add(new BulletBounce(v2Location, 1, new Vector2(0.4f, -0.4f), iElementType));
                        bulletsUser.Add(new BulletBounce(v2Location, 1, new Vector2(0.4f, 0), iElementType));
                        break;
                    case 27://chegami super special
                        // Reads all four facing codes: 0 up, 1 right, 2 down, and any other value
                        // left. No cap and no offset apply.
                        if (iDirection == 0)
                            v2BulletDirection = new Vector2(0f, -1);
                        else if (iDirection == 1)
                            v2BulletDirection = new Vector2(1f, 0);
                        else if (iDirection == 2)
                            v2BulletDirection = new Vector2(0f, 1);
                        else v2BulletDirection = new Vector2(-1f, 0);
                        bulletsUser.Add(new BulletBomb(v2Location, 2, v2BulletDirection, iElementType));
                        break;
                    case 28://chesty special
                        // Two bounce bullets of variant 1, heading up-left and up-right with
                        // components of 0.4.
                        bulletsUser.Add(new BulletBounce(v2Location, 1, new Vector2(-0.4f, -0.4f), iElementType));
                        bulletsUser.Add(new BulletBounce(v2Location, 1, new Vector2(0.4f, -0.4f), iElementType));
                        break;
                    case 29://chesty ultra special
                        if(bulletsUser.Count()<3)
                        {
                            // Levels 2 to 5 give variants 6 to 9 and all others keep 5. Cases 29
                            // and 30 share this table.
                            int iLevelBullet = 5;
                            if (iBulletLevel == 2)
                                iLevelBullet = 6;
                            else if (iBulletLevel == 3)
                                iLevelBullet = 7;
                            else if (iBulletLevel == 4)
                                iLevelBullet = 8;
                            else if (iBulletLevel == 5)
                                iLevelBullet = 9;
                            // The spawn point moves 22 left and 32 up, and the caller's direction
                            // is used unchanged.
                            v2Location += new Vector2(-22,-32);
                            bulletsUser.Add(new BulletBounce(v2Location, iLevelBullet, v2BulletDirection, iElementType));
                            bShouldIAdd = true;
                            SoundMan.PlaySound(1, "chester_normFire");
                        }
                        else bShouldIAdd = false;
                        break;
                    case 30://gent special 1
                        if (bulletsUser.Count() < 3)
                        {
                            // Same level table as case 29, with the same (-22, -32) shift.
                            int iLevelBullet = 5;
                            if (iBulletLevel == 2)
                                iLevelBullet = 6;
                            else if (iBulletLevel == 3)
                                iLevelBullet = 7;
                            else if (iBulletLevel == 4)
                                iLevelBullet = 8;
                            else if (iBulletLevel == 5)
                                iLevelBullet = 9;
                            v2Location += new Vector2(-22, -32);
                            // Each bullet gets SpeedMod (0, 0.3) right after it is added, through
                            // the last-index pattern. The five start directions fan across the
                            // upper half, from (-0.5, 0) through (0, -0.4) to (0.5, 0).
                            bulletsUser.Add(new BulletBounce(v2Location, iLevelBullet, new Vector2(-0.5f, 0), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);
                            bulletsUser.Add(new BulletBounce(v2Location, iLevelBullet, new Vector2(-0.35f, -0.35f), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);
                            bulletsUser.Add(new BulletBounce(v2Location, iLevelBullet, new Vector2(0f, -0.4f), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);
                            bulletsUser.Add(new BulletBounce(v2Location, iLevelBullet, new Vector2(0.35f, -0.35f), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);
                            bulletsUser.Add(new BulletBounce(v2Location, iLevelBullet, new Vector2(0.5f, 0f), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);
                            // The cap is checked once before five bullets are added, so with two
                            // already out bulletsUser can end holding seven.
                            AddEffect(15, v2Location);
                            bShouldIAdd = true;
                        }
                        else bShouldIAdd = false;
                        break;
                    case 31://chesty super
                        if (bulletsUser.Count() < 3)
                        {
                            // Uses the case 7 table (2→12 up to 5→15, else 0). The five-way fan
                            // and SpeedMod match case 30, with effect 21 and two sounds added.
                            int iLevelBullet = 0;
                            if (iBulletLevel == 2)
                                iLevelBullet = 12;
                            else if (iBulletLevel == 3)
                                iLevelBullet = 13;
                            else if (iBulletLevel == 4)
                                iLevelBullet = 14;
                            else if (iBulletLevel == 5)
                                iLevelBullet = 15;
                            v2Location += new Vector2(-22, -32);
                            bulletsUser.Add(new BulletBounce(v2Location, iLevelBullet, new Vector2(-0.5f, 0), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);
                            bulletsUser.Add(new BulletBounce(v2Location, iLevelBullet, new Vector2(-0.35f, -0.35f), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);
                            bulletsUser.Add(new BulletBounce(v2Location, iLevelBullet, new Vector2(0f, -0.4f), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);
                            bulletsUser.Add(new BulletBounce(v2Location, iLevelBullet, new Vector2(0.35f, -0.35f), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);
                            bulletsUser.Add(new BulletBounce(v2Location, iLevelBullet, new Vector2(0.5f, 0f), iElementType));
                            bulletsUser[bulletsUser.Count() - 1].SpeedMod = new Vector2(0, 0.3f);
                            AddEffect(21, v2Location);
                            bShouldIAdd = true;
                            SoundMan.PlaySound(1, "explode");
                            SoundMan.PlaySound(1, "chesty_attack");
                        }
                        else bShouldIAdd = false;
                        break;
                    case 32:
                        if (bulletsUser.Count() < 3)
                        {
                            // Uses the case 8 table (2→1 up to 5→4, else 0). Five boomerangs fan
                            // upward from one point; the middle one heads (0.2, -0.8).
                            int iLevelBullet = 0;
                            if (iBulletLevel == 2)
                                iLevelBullet = 1;
                            else if (iBulletLevel == 3)
                                iLevelBullet = 2;
                            else if (iBulletLevel == 4)
                                iLevelBullet = 3;
                            else if (iBulletLevel == 5)
                                iLevelBullet = 4;
                            v2Location += new Vector2(-22, -32);
                            bulletsUser.Add(new BulletBoomerang(v2Location, iLevelBullet, new Vector2(-1, 0), iElementType));
                            bulletsUser.Add(new BulletBoomerang(v2Location, iLevelBullet, new Vector2(-0.75f, -0.75f), iElementType));
                            bulletsUser.Add(new BulletBoomerang(v2Location, iLevelBullet, new Vector2(0.2f, -0.8f), iElementType));
                            bulletsUser.Add(new BulletBoomerang(v2Location, iLevelBullet, new Vector2(0.75f, -0.75f), iElementType));
                            bulletsUser.Add(new BulletBoomerang(v2Location, iLevelBullet, new Vector2(1f, 0), iElementType));
                            AddEffect(15, v2Location);
                            bShouldIAdd = true;
                            SoundMan.PlaySound(1,"gent_special");
                        }
                        else bShouldIAdd = false;
                        break;
                    case 33://gent super
                        if (bulletsUser.Count() < 3)
                        {
                            // Levels 1 and 2 give bomb variant 8, level 3 gives 9, and other
                            // levels give 10. The bomb always heads (-1, 0) from the given
                            // location, whatever iDirection is.
                            int iLevelBullet = 10;
                            if (iBulletLevel == 1 || iBulletLevel == 2)
                                iLevelBullet = 8;
                            else if (iBulletLevel == 3)
                                iLevelBullet = 9;
                            bulletsUser.Add(new BulletBomb(v2Location, iLevelBullet, new Vector2(-1, 0), iElementType));
                            AddEffect(15, v2Location);
                            bShouldIAdd = true;
                            SoundMan.PlaySound(1, "chester_blockMinePlace");
                        }
                        else bShouldIAdd = false;
                        break;
                    case 34://chester super
                        // No cap: the origin moves 32 up and left, then four bounce bullets leave
                        // along the four axis directions. Levels pick the variant by the same
                        // table as case 11.
                        v2Location -= new Vector2(32, 32);
                        // iSup is declared without braces. A switch block is one scope in C#, so
                        // this name stays reserved for the rest of the player switch.
                        int iSup = 11;
                        if (iBulletLevel == 1 || iBulletLevel == 2)
                            iSup = 3;
                        else if (iBulletLevel == 3)
                            iSup = 10;                            
                        bulletsUser.Add(new BulletBounce(v2Location, iSup, new Vector2(-1, 0), iElementType));
                        bulletsUser.Add(new BulletBounce(v2Location, iSup, new Vector2(0, -1), iElementType));
                        bulletsUser.Add(new BulletBounce(v2Location, iSup, new Vector2(1, 0), iElementType));
                        bulletsUser.Add(new BulletBounce(v2Location, iSup, new Vector2(0, 1), iElementType));
                        bShouldIAdd = true;
                        break;
                }
            }
            else //enemy bullets
            {
                // Enemy shots all go to bulletsEnemy and none has a cap. Facing codes read 0 up, 1
                // right, 2 down, 3 left, and each case decides what its final else covers. Several
                // sounds pass the location's X plus Global.levelOffset.X as a third argument.
                switch (iType)
                {
                    case 0:
                        // Offsets by facing: left (-8, 8), right (8, 8), down (-24, 0). The else
                        // covers 0 and any unknown code, using (-24, -32) heading up. Case 11
                        // repeats this table.
                        if (iDirection == 3)
                        {
                            v2Location += new Vector2(-8, 8);
                            v2BulletDirection = new Vector2(-1, 0);
                        }
                        else if (iDirection == 1)
                        {
                            v2Location += new Vector2(8, 8);
                            v2BulletDirection = new Vector2(1, 0);
                        }
                        else if (iDirection == 2)
                        {
                            v2Location += new Vector2(-24, 0);
                            v2BulletDirection = new Vector2(0, 1);
                        }
                        else
                        {
                            v2Location += new Vector2(-24, -32);
                            v2BulletDirection = new Vector2(0, -1);
                        }
                        bulletsEnemy.Add(new BulletPlain(v2Location, 0, v2BulletDirection, iElementType));
                        break;
                    case 1:
                        // Three-way spread toward the facing: a straight shot between the two
                        // diagonals. For example, code 1 gives (1, -1), (1, 0), (1, 1). The
                        // diagonal vectors have both components set to 1, so they are longer than
                        // the straight one.
                        if (iDirection == 0)
                        {
                            bulletsEnemy.Add(new BulletPlain(v2Location, 1, new Vector2(-1, -1), iElementType));
                            bulletsEnemy.Add(new BulletPlain(v2Location, 1, new Vector2(0, -1), iElementType));
                            bulletsEnemy.Add(new BulletPlain(v2Location, 1, new Vector2(1, -1), iElementType));
                        }
                        else if (iDirection == 1)
                        {
                            bulletsEnemy.Add(new BulletPlain(v2Location, 1, new Vector2(1, -1), iElementType));
                            bulletsEnemy.Add(new BulletPlain(v2Location, 1, new Vector2(1, 0), iElementType));
                            bulletsEnemy.Add(new BulletPlain(v2Location, 1, new Vector2(1, 1), iElementType));
                        }
                        else if (iDirection == 2)
                        {
                            bulletsEnemy.Add(new BulletPlain(v2Location, 1, new Vector2(-1, 1), iElementType));
                            bulletsEnemy.Add(new BulletPlain(v2Location, 1, new Vector2(0, 1), iElementType));
                            bulletsEnemy.Add(new BulletPlain(v2Location, 1, new Vector2(1, 1), iElementType));
                        }
                        else 
                        {
                            bulletsEnemy.Add(new BulletPlain(v2Location, 1, new Vector2(-1, -1), iElementType));
                            bulletsEnemy.Add(new BulletPlain(v2Location, 1, new Vector2(-1, 0), iElementType));
                            bulletsEnemy.Add(new BulletPlain(v2Location, 1, new Vector2(-1, 1), iElementType));
                        }
                        SoundMan.PlaySound(2, "enemy_mally", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 2:
                        if (iDirection == 3)
                            v2BulletDirection = new Vector2(-1, 0);
                        else if (iDirection == 1)
                            v2BulletDirection = new Vector2(1, 0);
                        else if (iDirection == 2)
                            v2BulletDirection = new Vector2(0, 1);
                        else v2BulletDirection = new Vector2(0, -1);
                        break;
                    case 3:
                        // BulletFlame takes no variant number; location and direction pass through
                        // exactly as given.
                        bulletsEnemy.Add(new BulletFlame(v2Location, v2BulletDirection, iElementType));
                        SoundMan.PlaySound(1, "enemy_flamethrower");
                        break;
                    case 4:
                        // Homing variant 1: left for code 3, right for any other code, with no
                        // offset or sound.
                        if (iDirection == 3)
                            v2BulletDirection = new Vector2(-1, 0);
                        else
                            v2BulletDirection = new Vector2(1, 0);
                        bulletsEnemy.Add(new BulletHoming(v2Location, 1, v2BulletDirection, iElementType));
                        break;
                    case 5:
                        // Seven plain bullets of variant 4 go out in seven of the eight compass
                        // directions; straight up (0, -1) is the one not fired. Diagonals use 0.75
                        // on each axis. Cases 26 and 29 repeat this pattern with variants 39 and
                        // 40.
                        bulletsEnemy.Add(new BulletPlain(v2Location, 4, new Vector2(-0.75f, -0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 4, new Vector2(-1, 0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 4, new Vector2(-0.75f, 0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 4, new Vector2(0, 1), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 4, new Vector2(0.75f, -0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 4, new Vector2(1, 0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 4, new Vector2(0.75f, 0.75f), iElementType));
                        break;
                    case 6:
                        // These direction vectors have length 2 rather than 1, for variant 7. Case
                        // 15 uses the same table with variant 34.
                        if (iDirection == 3)
                            v2BulletDirection = new Vector2(-2, 0);
                        else if (iDirection == 1)
                            v2BulletDirection = new Vector2(2, 0);
                        else if (iDirection == 2)
                            v2BulletDirection = new Vector2(0, 2);
                        else v2BulletDirection = new Vector2(0, -2);
                        bulletsEnemy.Add(new BulletPlain(v2Location, 7, v2BulletDirection, iElementType));
                        SoundMan.PlaySound(2, "enemy_amamiroo", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 7:
                        // Cases 7 and 8 differ only in homing variant (2 or 3) and sound. Both use
                        // four-way facing with no spawn offset.
                        if (iDirection == 3)
                            v2BulletDirection = new Vector2(-1, 0);
                        else if (iDirection == 1)
                            v2BulletDirection = new Vector2(1, 0);
                        else if (iDirection == 2)
                            v2BulletDirection = new Vector2(0, 1);
                        else v2BulletDirection = new Vector2(0, -1);
                        bulletsEnemy.Add(new BulletHoming(v2Location, 2, v2BulletDirection, iElementType));
                        SoundMan.PlaySound(2, "enemy_greenHopper", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 8:
                        if (iDirection == 3)
                            v2BulletDirection = new Vector2(-1, 0);
                        else if (iDirection == 1)
                            v2BulletDirection = new Vector2(1, 0);
                        else if (iDirection == 2)
                            v2BulletDirection = new Vector2(0, 1);
                        else v2BulletDirection = new Vector2(0, -1);
                        bulletsEnemy.Add(new BulletHoming(v2Location, 3, v2BulletDirection, iElementType));
                        SoundMan.PlaySound(2, "enemy_whiteHopper", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 9:
                        // Two variant 5 bullets start 32 below the location and go both ways. Two
                        // variant 6 bullets start at (-30, 64) and (50, 64) and head inward. The
                        // (10, 10) shake replaces the current v2Shake.
                        bulletsEnemy.Add(new BulletPlain(v2Location+new Vector2(0,32), 5, new Vector2(1,0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location +new Vector2(0, 32), 5, new Vector2(-1, 0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location+new Vector2(-30,64), 6, new Vector2(1,0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location+new Vector2(50, 64), 6, new Vector2(-1, 0), iElementType));
                        v2Shake = new Vector2(10, 10);
                        AddEffect(14, v2Location);
                        SoundMan.PlaySound(1, "enemy_shockwave", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 10:
                        // Variant 7 with the caller's direction unscaled, whereas case 6 builds
                        // its own length-2 vector.
                        bulletsEnemy.Add(new BulletPlain(v2Location, 7, v2BulletDirection, iElementType));
                        break;
                    case 11:
                        if (iDirection == 3)
                        {
                            v2Location += new Vector2(-8, 8);
                            v2BulletDirection = new Vector2(-1, 0);
                        }
                        else if (iDirection == 1)
                        {
                            v2Location += new Vector2(8, 8);
                            v2BulletDirection = new Vector2(1, 0);
                        }
                        else if (iDirection == 2)
                        {
                            v2Location += new Vector2(-24, 0);
                            v2BulletDirection = new Vector2(0, 1);
                        }
                        else
                        {
                            v2Location += new Vector2(-24, -32);
                            v2BulletDirection = new Vector2(0, -1);
                        }
                        SoundMan.PlaySound(1, "enemy_cannonG");
                        // Next(500) yields 0 to 499, so offset lies between -0.25 and 0.249. The
                        // same value is added to both axes. Example: a draw of 100 gives -0.15,
                        // turning (1, 0) into (0.85, -0.15).
                        float offset = (Global.random.Next(500) - 250)/1000f;
                        v2BulletDirection += new Vector2(offset, offset);
                        bulletsEnemy.Add(new BulletBounce(v2Location, 18, v2BulletDirection, iElementType));
                        break;
                    case 12://lcdcharge shoot line
                        // Two bombs of variant 11 with a zero direction are placed 512 apart on
                        // the facing side. Facing left, the first is 210 left and 115 down, and
                        // the second 512 further left. Otherwise the first is 270 right and the
                        // second 512 further right. Effect 14 marks only the first.
                        if (iDirection == 3)
                        {
                            v2Location += new Vector2(-210, 115);
                            v2BulletDirection = new Vector2(0, 0);
                            AddEffect(14, v2Location);
                            bulletsEnemy.Add(new BulletBomb(v2Location, 11, v2BulletDirection, iElementType));
                            bulletsEnemy.Add(new BulletBomb(v2Location + new Vector2(-512, 0), 11, v2BulletDirection, iElementType));
                        }
                        else
                        {
                            v2Location += new Vector2(270, 115);
                            v2BulletDirection = new Vector2(0, 0);
                            AddEffect(14, v2Location);
                            bulletsEnemy.Add(new BulletBomb(v2Location, 11, v2BulletDirection, iElementType));
                            bulletsEnemy.Add(new BulletBomb(v2Location + new Vector2(512, 0), 11, v2BulletDirection, iElementType));
                        }
                        break;
                    case 13:
                        // A variant 33 plain shot thrown up and outward at (±1, -1.5). The two
                        // sides use different spawn offsets, (60, 50) facing left and (102, 91)
                        // otherwise.
                        if (iDirection == 3)
                        {
                            v2Location += new Vector2(60, 50);
                            v2BulletDirection = new Vector2(-1, -1.5f);
                            
                        }
                        else
                        {
                            v2Location += new Vector2(102,91);                            
                            v2BulletDirection = new Vector2(1, -1.5f);      
                        }
                        AddEffect(14, v2Location);
                        // Next(10) - 5 gives -5 to 4, so Y shifts by -0.2 to 0.16 and X by -0.5 to
                        // 0.4. Example: draws of 0 then 9 give Y -0.2 and X +0.4. The effect is
                        // placed before the jitter, which changes only the direction.
                        v2BulletDirection.Y += (Global.random.Next(10) - 5)/25f;
                        v2BulletDirection.X += (Global.random.Next(10) - 5) / 10f;
                        bulletsEnemy.Add(new BulletPlain(v2Location, 33, v2BulletDirection, iElementType));
                        break;
                    case 14:  //blockman targeted bullet                    
                        // Aim vector from the spawn point to a point 50 right and 50 below
                        // charActive.Image.Location, with Global.levelOffset subtracted from that
                        // target. It is computed before any spawn offset is added.
                        v2BulletDirection = charActive.Image.Location+new Vector2(50,50) - Global.levelOffset - v2Location;
                        if (iDirection == 3)
                        { //left checks
                            // Each side refuses the shot unless the aim vector points at least one
                            // unit in the facing direction: left needs X ≤ -1, right X ≥ 1, down Y
                            // ≥ 1, and up (code 0 or other) Y ≤ -1. Example: facing left with X =
                            // 20 clears the flag, and the method returns false with no sound and
                            // no bullet.
                            if (v2BulletDirection.X > -1) bShouldIAdd = false;  
                            v2Location += new Vector2(-8, 8);
                        }                            
                        else if (iDirection == 1)
                        { //right checks
                            if (v2BulletDirection.X < 1) bShouldIAdd = false;
                            v2Location += new Vector2(8, 8);
                        }
                        else if (iDirection == 2)
                        { //down checks
                            if (v2BulletDirection.Y < 1) bShouldIAdd = false;
                            v2Location += new Vector2(-24, 0);
                        }
                        else
                        {//up checks
                            if (v2BulletDirection.Y > -1) bShouldIAdd = false;
                            v2Location += new Vector2(-24, -32);
                        }
                        // Passing the check means the faced component has size at least 1, so the
                        // divisor in the scaling below is at least 1 whenever this block runs.
                        if (bShouldIAdd)
                        {
                            SoundMan.PlaySound(1, "enemy_cannonAimP1");
                            // Scaling makes the larger component ±1 and keeps the ratio of the
                            // other. Example: (-120, 30) has the larger X, so dividing by 120
                            // gives (-1, 0.25). Cases 16 to 19 reuse this scaling.
                            if (Math.Abs(v2BulletDirection.X) > Math.Abs(v2BulletDirection.Y))
                                v2BulletDirection = v2BulletDirection / Math.Abs(v2BulletDirection.X);
                            else v2BulletDirection = v2BulletDirection / Math.Abs(v2BulletDirection.Y);
                            bulletsEnemy.Add(new BulletBounce(v2Location, 19, v2BulletDirection, iElementType));
                        }
                        break;
                    case 15:
                        if (iDirection == 3)
                            v2BulletDirection = new Vector2(-2, 0);
                        else if (iDirection == 1)
                            v2BulletDirection = new Vector2(2, 0);
                        else if (iDirection == 2)
                            v2BulletDirection = new Vector2(0, 2);
                        else v2BulletDirection = new Vector2(0, -2);
                        bulletsEnemy.Add(new BulletPlain(v2Location, 34, v2BulletDirection, iElementType));
                        SoundMan.PlaySound(2, "enemy_amamiroo", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 16:
                        // Same aim and scaling as case 14, but with no facing check and no spawn
                        // offset. Cases 17, 18 and 19 differ only in bullet class, variant (36,
                        // 20, 21) and sound; case 19 plays none.
                        v2BulletDirection = charActive.Image.Location + new Vector2(50, 50) - Global.levelOffset - v2Location;
                        if (Math.Abs(v2BulletDirection.X) > Math.Abs(v2BulletDirection.Y))
                            v2BulletDirection = v2BulletDirection / Math.Abs(v2BulletDirection.X);
                        else
                            v2BulletDirection = v2BulletDirection / Math.Abs(v2BulletDirection.Y);
                        bulletsEnemy.Add(new BulletPlain(v2Location, 35, v2BulletDirection, iElementType));
                        SoundMan.PlaySound(2, "enemy_jellyF", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 17:
                        v2BulletDirection = charActive.Image.Location + new Vector2(50, 50) - Global.levelOffset - v2Location;
                        if (Math.Abs(v2BulletDirection.X) > Math.Abs(v2BulletDirection.Y))
                            v2BulletDirection = v2BulletDirection / Math.Abs(v2BulletDirection.X);
                        else
                            v2BulletDirection = v2BulletDirection / Math.Abs(v2BulletDirection.Y);
                        bulletsEnemy.Add(new BulletPlain(v2Location, 36, v2BulletDirection, iElementType));
                        SoundMan.PlaySound(2, "enemy_amamiroo", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 18:
                        v2BulletDirection = charActive.Image.Location + new Vector2(50, 50) - Global.levelOffset - v2Location;
                        if (Math.Abs(v2BulletDirection.X) > Math.Abs(v2BulletDirection.Y))
                            v2BulletDirection = v2BulletDirection / Math.Abs(v2BulletDirection.X);
                        else
                            v2BulletDirection = v2BulletDirection / Math.Abs(v2BulletDirection.Y);
                        bulletsEnemy.Add(new BulletBounce(v2Location, 20, v2BulletDirection, iElementType));
                        SoundMan.PlaySound(2, "enemy_amamiroo", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 19:
                        v2BulletDirection = charActive.Image.Location + new Vector2(50, 50) - Global.levelOffset - v2Location;
                        if (Math.Abs(v2BulletDirection.X) > Math.Abs(v2BulletDirection.Y))
                            v2BulletDirection = v2BulletDirection / Math.Abs(v2BulletDirection.X);
                        else
                            v2BulletDirection = v2BulletDirection / Math.Abs(v2BulletDirection.Y);
                        bulletsEnemy.Add(new BulletBounce(v2Location, 21, v2BulletDirection, iElementType));
                        break;
                    case 20:
                        // Like case 9 but with only the upper pair, here variant 37, plus the same
                        // (10, 10) shake and effect 14.
                        bulletsEnemy.Add(new BulletPlain(v2Location + new Vector2(0, 32), 37, new Vector2(1, 0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location + new Vector2(0, 32), 37, new Vector2(-1, 0), iElementType));
                        v2Shake = new Vector2(10, 10);
                        AddEffect(14, v2Location);
                        SoundMan.PlaySound(1, "enemy_shockwave", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 21:
                        // Code 1 throws right and any other code left, at (±1, -1.5).
                        if (iDirection == 1)
                            v2BulletDirection = new Vector2(+1, -1.5f);
                        else v2BulletDirection = new Vector2(-1, -1.5f);
                        // (Next(10) - 5) / 50 adds -0.1 to 0.08 to each axis. Example: draws of 9
                        // then 0 add (+0.08, -0.1).
                        v2BulletDirection += new Vector2((Global.random.Next(10) - 5) / 50f, (Global.random.Next(10) - 5) / 50f);
                        bulletsEnemy.Add(new BulletBomb(v2Location, 12, v2BulletDirection, iElementType));
                        break;
                    case 22:
                        // Five variant 38 shots in fixed, uneven directions that ignore facing.
                        // Case 25 fires four shots of the same variant in other fixed directions.
                        bulletsEnemy.Add(new BulletPlain(v2Location, 38, new Vector2(-0.75f, 0.1f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 38, new Vector2(0.75f, -0.1f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 38, new Vector2(0, 0.15f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 38, new Vector2(-0.4f, 0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 38, new Vector2(0.4f, -0.15f), iElementType));
                        break;
                    case 23:
                        // A single bounce bullet of variant 23, always heading (-0.75, 0.1)
                        // whatever the facing.
                        bulletsEnemy.Add(new BulletBounce(v2Location, 23, new Vector2(-0.75f, 0.1f),iElementType));
                        break;
                    case 24:
                        // Four-way facing with components of 0.75: 0 up, 1 right, 2 down and any
                        // other code left. The same ±0.1 jitter as case 21 is then applied before
                        // a variant 13 bomb is added.
                        if (iDirection == 0)
                            v2BulletDirection = new Vector2(0, -0.75f);
                        else if (iDirection == 1)
                            v2BulletDirection = new Vector2(0.75f, 0);
                        else if (iDirection == 2)
                            v2BulletDirection = new Vector2(0, 0.75f);
                        else v2BulletDirection = new Vector2(-0.75f, 0);
                        v2BulletDirection += new Vector2((Global.random.Next(10) - 5) / 50f, (Global.random.Next(10) - 5) / 50f);
                        bulletsEnemy.Add(new BulletBomb(v2Location, 13, v2BulletDirection, iElementType));
                        break;
                    case 25:
                        bulletsEnemy.Add(new BulletPlain(v2Location, 38, new Vector2(-0.75f, 0.1f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 38, new Vector2(0.75f, -0.1f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 38, new Vector2(0, 0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 38, new Vector2(0, -0.75f), iElementType));
                        break;
                    case 26:
                        bulletsEnemy.Add(new BulletPlain(v2Location, 39, new Vector2(-0.75f, -0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 39, new Vector2(-1, 0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 39, new Vector2(-0.75f, 0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 39, new Vector2(0, 1), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 39, new Vector2(0.75f, -0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 39, new Vector2(1, 0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 39, new Vector2(0.75f, 0.75f), iElementType));
                        break;
                    case 27:
                        // Two variant 23 bounce bullets, one straight up and one straight down at
                        // 0.6.
                        bulletsEnemy.Add(new BulletBounce(v2Location, 23, new Vector2(0, -0.6f), iElementType));
                        bulletsEnemy.Add(new BulletBounce(v2Location, 23, new Vector2(0, 0.6f), iElementType));
                        break;
                    case 28://eye summon blocks
                        SoundMan.PlaySound(1, "enemy_eyeGAttack");
                        // A stationary variant 14 bomb at the given point; the sound plays first.
                        bulletsEnemy.Add(new BulletBomb(v2Location, 14, new Vector2(0, 0), iElementType));
                        break;
                    case 29:
                        SoundMan.PlaySound(1, "enemy_eyeGBullet");
                        // Seven-way burst like case 5 with variant 40, preceded by a sound.
                        bulletsEnemy.Add(new BulletPlain(v2Location, 40, new Vector2(-0.75f, -0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 40, new Vector2(-1, 0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 40, new Vector2(-0.75f, 0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 40, new Vector2(0, 1), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 40, new Vector2(0.75f, -0.75f), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 40, new Vector2(1, 0), iElementType));
                        bulletsEnemy.Add(new BulletPlain(v2Location, 40, new Vector2(0.75f, 0.75f), iElementType));
                        break;
                    case 30:
                        // iX is declared in this section, but a switch block forms one scope, so
                        // cases 31 to 33 reuse the same variable. Each assigns it before reading,
                        // as C# definite assignment requires.
                        float iX;
                        if (iDirection == 1)
                            iX = 1.5f;
                        else iX = -1.5f;
                        // iX is +1.5 only for code 1 and -1.5 otherwise. Facing right, the four
                        // variant 24 bounce bullets arc up and out at (1.725, -0.9), (1.05, -1.2),
                        // (0.75, -1.3) and (1.95, -0.7).
                        v2BulletDirection = new Vector2(iX * (1.15f), -0.9f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, 24, v2BulletDirection, iElementType));
                        v2BulletDirection = new Vector2(iX * (0.7f), -1.2f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, 24, v2BulletDirection, iElementType));
                        v2BulletDirection = new Vector2(iX * (0.5f), -1.3f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, 24, v2BulletDirection, iElementType));
                        v2BulletDirection = new Vector2(iX * (1.3f), -0.7f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, 24, v2BulletDirection, iElementType));
                        SoundMan.PlaySound(2, "enemy_tbg2AttackBelch", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 31: //TBG2 SPECIAL
                        if (iDirection == 1)
                            iX = 2;
                        else
                            iX = -2;
                        // iX is ±2. Four variant 21 bounce bullets head nearly level and slightly
                        // down at Y 0.1, with X sizes 2, 1.8, 2.2 and 2.1 toward the facing side.
                        v2BulletDirection = new Vector2(iX, 0.1f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, 21, v2BulletDirection, iElementType));
                        v2BulletDirection = new Vector2(iX * (0.9f), 0.1f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, 21, v2BulletDirection, iElementType));
                        v2BulletDirection = new Vector2(iX * (1.1f), 0.1f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, 21, v2BulletDirection, iElementType));
                        v2BulletDirection = new Vector2(iX * (1.05f), 0.1f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, 21, v2BulletDirection, iElementType));
                        SoundMan.PlaySound(2, "enemy_tbg2AttackBelch", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 32: //TBG2 SUP
                        if (iDirection == 1)
                            iX = 2;
                        else
                            iX = -2;
                        // Same four shots as case 31 with Y 0.2, plus a fifth dropping nearly
                        // straight down at (±0.1, 1). The sound differs from case 31.
                        v2BulletDirection = new Vector2(iX, 0.2f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, 21, v2BulletDirection, iElementType));
                        v2BulletDirection = new Vector2(iX * (0.9f), 0.2f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, 21, v2BulletDirection, iElementType));
                        v2BulletDirection = new Vector2(iX * (1.1f), 0.2f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, 21, v2BulletDirection, iElementType));
                        v2BulletDirection = new Vector2(iX * (1.05f), 0.2f);
                        bulletsEnemy.Add(new BulletBounce(v2Location, 21, v2BulletDirection, iElementType));
                        v2BulletDirection = new Vector2(iX * (0.05f), 1);
                        bulletsEnemy.Add(new BulletBounce(v2Location, 21, v2BulletDirection, iElementType));
                        SoundMan.PlaySound(2, "enemy_amamiroo", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                    case 33://shellguard special
                        if (iDirection == 1)
                        {
                            iX = 0;
                            // Next(20) yields 0 to 19, so iX spans 0 to 1.9 in steps of 0.1,
                            // positive for code 1 and negative otherwise. A draw of 13 gives 1.3,
                            // or -1.3 facing left; a draw of 0 gives a zero direction.
                            iX += (Global.random.Next(20)) / 10f;
                        }
                        else
                        {
                            iX = 0;
                            iX -= (Global.random.Next(20)) / 10f;
                        }
                        v2BulletDirection = new Vector2(iX, 0);                        
                        bulletsEnemy.Add(new BulletBounce(v2Location, 25, v2BulletDirection, iElementType));
                        SoundMan.PlaySound(2, "enemy_amamiroo", (int)(v2Location.X + Global.levelOffset.X));
                        break;
                }
            }
            // False comes only from a refused cap or from enemy case 14's aim check; player case 1
            // returns false earlier by itself. Every other path returns true, including an
            // unmatched iType.
            return bShouldIAdd;            
        }
    }
}
