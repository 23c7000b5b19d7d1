/*
 * Defines an enemy that appears around the active character, drifts, and fires on a fixed beat.
 * The constructor picks stats and a sprite for one of three variants and scales its firing and
 * teleport schedules by the spawn rate. Each SpecialUpdate compares the shared frame counter with
 * those schedules: an action time calls Attack, while a teleport time first hides the sprite and
 * picks a destination through Teleport, then ten ticks later moves it there with a speed aimed
 * back toward the character. CheckPlatforms tests the sprite, or the pending destination, against
 * solid platforms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
 
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
 
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
 
namespace ChesterClean
{
    public class EnemyTeleport : Enemy
    {
        /// <summary>
        /// Offsets within the repeating period iActionBase at which Attack runs.
        /// </summary>
        private List<int> lstActionTime = new List<int>();
        private int iActionBase;
        /// <summary>
        /// Offsets within the period iTeleportBase at which the enemy reappears; it vanishes ten
        /// ticks before each one.
        /// </summary>
        private List<int> lstTeleportTime = new List<int>();
        private int iTeleportBase;
        private int iActionOffset = 0;
        private int iType;

        private int iTeleportRadius;
        private int iTeleportDistance;

        private int iAttack = 0;
        private int iSpeed;
        /// <summary>
        /// Divisor for the slowdown set on reappearing: speed (2, 0) with iTurnSpeed 75 gives
        /// SpeedMod (-0.0267, 0).
        /// </summary>
        private int iTurnSpeed;

        /// <summary>
        /// A destination more than this many pixels from StartPos on either axis resets the enemy.
        /// </summary>
        private int iStopDist = 800;

        /// <summary>
        /// The destination and the arrival speed are chosen while the sprite is hidden and held
        /// until the reappearing tick.
        /// </summary>
        private Vector2 v2TeleportLocation = Vector2.Zero;
        private Vector2 v2SetSpeed = Vector2.Zero;

        /// <summary>
        /// Types 1, 2 and 3 are the only variants configured here. They differ in life, speed,
        /// attack, teleport radius and sprite cell.
        /// </summary>
        public EnemyTeleport(Vector2 v2Location, int type, float timeOffset, int actionBase, List<int> actionTimes, int teleportBase, List<int> teleportTimes)
            : base(v2Location)
        {
            //Set up the different types and their image
            switch (type)
            {
                //red
                case 1:
                    iBstPage = 0;
                    iStartLife = 7;
                    Exp = 3;
                    Power = 1;
                    iSpeed = 2;
                    iTurnSpeed = 75;
                    iAttack = 17;
                    Type = "teleportFire";
                    ElementType = 1;

                iTeleportDistance = 50;
                iTeleportRadius = 300;

                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 128, 128, 3, 11, .0025f);
                    Image.Collide = true;
                    Image.CollideHeight = 75;
                    Image.CollideWidth = 50;
                    Image.Origin = new Vector2(0, 10);
                    Image.FrameLast = 6;
                    Image.FrameDelay = 5;
                    Image.Speed = new Vector2(0, 0);

                    break;

                case 2: //blue
                    iBstPage = 8;
                    iStartLife = 4;
                    Exp = 3;
                    Power = 2;
                    iSpeed = 7;
                    iTurnSpeed = 150;
                    iTeleportDistance = 50;
                    iTeleportRadius = 300;
                    iAttack = 17;
                    Type = "teleportWater";
                    ElementType = 2;

                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 0, 13, .0025f);
                    Image.Collide = true;
                    Image.CollideHeight = 40;
                    Image.CollideWidth = 40;
                    Image.Origin = new Vector2(5, 5);
                    Image.CenterCol = false;
                    Image.FrameLast = 3;
                    Image.FrameDelay = 7;
                    Image.Speed = new Vector2(0, 0);

                    break;

                    //green
                case 3:
                    iBstPage = 9;
                    iStartLife = 7;
                    Exp = 3;
                    Power = 1;
                    iSpeed = 2;
                    iTurnSpeed = 75;
                    iAttack = 28;
                    
                    iTeleportDistance = 40;
                    iTeleportRadius = 250;

                    Type = "teleportScissors";
                    ElementType = 3;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 128, 128, 0, 5, .0025f);
                    Image.Collide = true;
                    Image.CollideHeight = 75;
                    Image.CollideWidth = 50;
                    Image.Origin = new Vector2(0, 10);
                    Image.FrameLast = 2;
                    Image.FrameDelay = 7;
                    Image.Speed = new Vector2(0, 0);

                    break;
            }

            Invincible = false;

            // A reappearing tick that comes before any vanishing one leaves the enemy where it is,
            // with zero speed.
            v2TeleportLocation = Image.Location;

            Image.ActiveDist = 0;

            //How often does this enemy fire? And how?
            lstActionTime = actionTimes;
            // The lists belong to the caller and are rescaled in place, so a list shared with
            // another enemy is scaled again. With fSpawnRate 0.5, a base of 120 becomes 60 and a
            // time of 90 becomes 45; the int casts truncate.
            iActionBase = (int)(actionBase * Global.fSpawnRate);
            for (int ix = 0; ix < lstActionTime.Count(); ix++)
            {
                lstActionTime[ix] = (int)(lstActionTime[ix] * Global.fSpawnRate);
            }
            lstTeleportTime = teleportTimes;
            iTeleportBase = (int)(teleportBase * Global.fSpawnRate);
            for (int ix = 0; ix < lstTeleportTime.Count(); ix++)
            {
                lstTeleportTime[ix] = (int)(lstTeleportTime[ix] * Global.fSpawnRate);
            }

            iLife = iStartLife;

            SetRaveColor();
        }

        /// <summary>
        /// Stops all motion before the base reset; Teleport calls this when a destination is out of
        /// range.
        /// </summary>
        public override void Reset()
        {
            Image.ActiveDist = 0;
            Image.Speed = Vector2.Zero;
            Image.SpeedMod = Vector2.Zero;
            base.Reset();
        }


        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            // Only the element-1 variant flips its sprite to face its horizontal speed.
            if (iElementType == 1)
            {
                if (Image.Speed.X < 0)
                    Image.Effect = SpriteEffects.FlipHorizontally;
                else
                    Image.Effect = SpriteEffects.None;
            }

            Image.ActiveDist = 1.5f;
            foreach (int iAction in lstActionTime) //Check the times!
            {
                // Fires when the counter, taken modulo the period scaled by fStyleFiringRate,
                // equals a scaled time: with period 60, rate 1 and times {0, 30}, it fires at 0,
                // 30, 60, 90 and so on. A time at or beyond the period never matches, and a scaled
                // period of 0 makes the modulo throw.
                if ((Game1.iCounter + iActionOffset) % (int)(iActionBase * Global.fStyleFiringRate) == (int)(iAction * Global.fStyleFiringRate))
                {
                    Attack();
                }
            }

            foreach (int iAction in lstTeleportTime) //Check the times!
            {
                // Adding 10 makes this branch fire ten ticks before the reappearing branch below:
                // with period 120 and time 60, the enemy vanishes at counter 50 and reappears at
                // 60.
                if ((Game1.iCounter + iActionOffset + 10) % (int)(iTeleportBase * Global.fStyleFiringRate) == (int)(iAction * Global.fStyleFiringRate))
                {
                    SoundMan.PlaySound(SoundMan.Sound.Menu, "enemy_eyeGWarpIn");
                    Game1.AddEffect(27, Image.Location + new Vector2(Image.FrameWidth /2, Image.FrameHeight/2) + Image.Speed * 12 * Game1.iEnemySlowdown);

                    // Alpha 0 hides the sprite during the ten ticks between vanishing and
                    // reappearing.
                    Image.Tint = new Color(255, 255, 255, 0);
                    Teleport();
                    Game1.AddEffect(28, v2TeleportLocation + new Vector2(Image.FrameWidth / 2, Image.FrameHeight / 2));

                }
                else if ((Game1.iCounter + iActionOffset) % (int)(iTeleportBase * Global.fStyleFiringRate) == (int)(iAction * Global.fStyleFiringRate))
                {
                    SoundMan.PlaySound(SoundMan.Sound.Menu, "enemy_eyeGWarpOut");

                    // Moves the sprite to the stored destination and sets a speed toward the
                    // character, with SpeedMod opposing it by speed / iTurnSpeed.
                    Image.Location = v2TeleportLocation;
                    Image.Speed = v2SetSpeed;
                    Image.SpeedMod = -v2SetSpeed / iTurnSpeed;

                    Image.Tint = new Color(255, 255, 255, 255);
                }
            }
        }

        //Teleport to a random position around the character
        private void Teleport()
        {
                // Draws one of eight compass offsets around the active character and retries while
                // the destination overlaps a solid platform, for at most 15 tries. The 15th result
                // is kept even if it overlaps.
                bool bOut;
                int iSafe = 0;
                do
                {
                    int i = Global.random.Next(0, 8);
                    Vector2 v2Dest = Vector2.Zero;
                    switch (i)
                    {
                        case 0:
                            // Diagonal offsets use 0.75 of the radius on each axis, so radius 300
                            // gives (225, 225), about 318 pixels away.
                            v2Dest = new Vector2(-iTeleportRadius * .75f, -iTeleportRadius * .75f);
                            // Each speed points from the offset back toward the character: an
                            // upper-left offset gets (+iSpeed, +iSpeed).
                            v2SetSpeed = new Vector2(iSpeed, iSpeed);
                            break;
                        case 1:
                            v2Dest = new Vector2(0, -iTeleportRadius);
                            v2SetSpeed = new Vector2(0, iSpeed);
                            break;
                        case 2:
                            v2Dest = new Vector2(iTeleportRadius * .75f, -iTeleportRadius * .75f);
                            v2SetSpeed = new Vector2(-iSpeed, iSpeed);
                            break;
                        case 3:
                            v2Dest = new Vector2(iTeleportRadius, 0);
                            v2SetSpeed = new Vector2(-iSpeed, 0);
                            break;
                        case 4:
                            v2Dest = new Vector2(iTeleportRadius * .75f, iTeleportRadius * .75f);
                            v2SetSpeed = new Vector2(-iSpeed, -iSpeed);
                            break;
                        case 5:
                            v2Dest = new Vector2(0, iTeleportRadius);
                            v2SetSpeed = new Vector2(0, -iSpeed);
                            break;
                        case 6:
                            v2Dest = new Vector2(-iTeleportRadius * .75f, iTeleportRadius * .75f);
                            v2SetSpeed = new Vector2(iSpeed, -iSpeed);
                            break;
                        case 7:
                            v2Dest = new Vector2(-iTeleportRadius, 0);
                            v2SetSpeed = new Vector2(iSpeed, 0);
                            break;
                    }
                    iSafe++;

                    if (i < 120 && i > 0)
                        i = 120;
                    else if (i > -120 && i < 0)
                        i = -120;

                    v2TeleportLocation = Game1.charActive.Image.Location - Global.levelOffset + v2Dest;
                    // CheckPlatforms(true) tests the sprite's box moved to this destination.
                    bOut = CheckPlatforms(true) && iSafe < 15;
                } while (bOut);

                Game1.AddEffect(15, Image.Location + new Vector2(64, 64));

                //if this enemy should stay in a certain area, it will die and respawn if it goes too far
                if (Math.Abs(v2TeleportLocation.X - StartPos.X) > iStopDist ||
                    Math.Abs(v2TeleportLocation.Y - StartPos.Y) > iStopDist)
                {
                    // The range check uses the chosen destination, not the current position.
                    Reset();
                }
        }

        /// <summary>
        /// Returns true when the sprite's box touches any platform whose Solid is 1, as judged by
        /// Phys.Collide; with bCheckTele, the same-sized box placed at the pending destination is
        /// tested instead. Teleport rerolls and Attack holds fire when it returns true.
        /// </summary>
        public bool CheckPlatforms(bool bCheckTele)
        {
            int iPlats = Game1.lstActivePlats.Count();
            bool bSafe = false;
            for (int i = 0; i < iPlats; i++)
            {
                Platform tempPlat = Game1.lstActivePlats[i];
                if (tempPlat.Solid == 1)
                {
                    Rectangle box1 = tempPlat.Image.BoundBox();
                    Rectangle box2 = Image.BoundBox();
                    if (bCheckTele)
                    {
                        // Only the position moves; the box keeps the width and height from
                        // Image.BoundBox.
                        box2.X = (int)v2TeleportLocation.X;
                        box2.Y = (int)v2TeleportLocation.Y;
                    }

                    int nSide = Phys.Collide(box2, box1);
                    if (nSide != 0)
                    {
                        bSafe = true;
                    }
                }
            }

            return bSafe;
        }

        /// <summary>
        /// Fires only while the sprite is clear of solid platforms, spawning the bullet at the
        /// centre of its collision size.
        /// </summary>
        private void Attack()
        {
            if (!CheckPlatforms(false))
            {
                //create the bullet
                Vector2 v2Center = new Vector2(Image.Location.X + Image.CollideWidth / 2, Image.Location.Y + Image.CollideHeight / 2);
                // The sprite row depends on iType and on whether AddBullets reports success, and
                // the muzzle effect appears only while the sprite is on screen.
                if (Game1.AddBullets(false, iAttack, 1, v2Center, Vector2.Zero, ElementType))
                {
                    //Change image
                    if (iType == 2)
                        Image.CurrentRow = 3;
                    else if (iType == 3)
                        Image.CurrentRow = 1;

                    if (Image.OnScreen)
                    {
                        Game1.AddEffect(20, v2Center);
                    }

                    SoundMan.PlaySound(SoundMan.Sound.Menu, "enemy_cannon", (int)(Image.Location.X + Global.levelOffset.X));
                }
                else
                {
                    //Change image
                    if (iType == 2)
                        Image.CurrentRow = 2;
                    else if (iType == 3)
                        Image.CurrentRow = 0;
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch, Color cOverlay)//Special draw just in case we want to add something
        {
            base.Draw(spriteBatch, cOverlay);
        }
    }
}
