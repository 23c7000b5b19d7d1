/*
 * An enemy that clings to whichever face of a platform it lands on and hops off it, aiming its
 * jump toward the character. SpecialUpdate first adds v2SpeedMod to the speed, then runs a
 * four-state cycle: stand, squat, launch, and airborne. While bFalling is set, it also applies a
 * pull toward the current surface side and calls CheckPlatforms. Landing sets the surface
 * direction, rotation and platform span, zeroes speed, returns to standing and clears bFalling.
 * UpdateFalling sets bFalling again on the first airborne update after a launch. SetState resets
 * the shared counter and picks animation frames, so each state's timing counts from its own entry.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    public class EnemyHopper : Enemy
    {
        /// <summary>
        /// Group of the platform last landed on. CheckPlatforms compares against it only while
        /// bIgnoreOnPlat is set, in which case it skips that group.
        /// </summary>
        protected int iPlatId = 0;
        protected bool bIgnoreOnPlat = false;
        /// <summary>
        /// Which way the hopper is pulled: 0 toward -Y after meeting an underside, 1 toward +X on a
        /// platform's left face, 2 toward +Y on a top, and 3 toward -X on a right face. It is set
        /// on landing and starts at 2.
        /// </summary>
        protected int iGravityDirection = 2;
        /// <summary>
        /// iPlatStart and iPlatEnd hold the landed platform's span along the surface. This is the X
        /// range for gravity 0 and 2 and the Y range for 1 and 3.
        /// </summary>
        protected int iPlatEnd = 0;
        protected int iPlatStart = 0;
        protected bool bPeak = false;
        protected bool bShockwave = false;
        /// <summary>
        /// Updates spent standing before squatting, scaled by Global.fSpawnRate in the check.
        /// </summary>
        protected int iStandTime = 50;
        /// <summary>
        /// Starts true, so a newly created hopper falls until it lands. Landing clears it, and
        /// UpdateFalling sets it again after each launch.
        /// </summary>
        protected bool bFalling = true;
        /// <summary>
        /// Added to Speed at the start of every update. UpdateFalling eases its X part toward zero
        /// by 0.2 per airborne update.
        /// </summary>
        protected Vector2 v2SpeedMod = Vector2.Zero;
        protected float fFallSpeed = 0.2f;
        protected float fAccel = 0.2f;
        protected int iMaxSpeed = 6;
        protected int iJump = 17;
        protected int iHoming = 5;
        protected int iCounter = 0;

        /// <summary>
        /// Starts in state 2, airborne, so a new hopper falls onto a platform first.
        /// </summary>
        protected int iState = 2;

        /// <summary>
        /// Version 1 is a slow, high-jumping, invincible variant. Version 0 jumps lower, falls
        /// faster and waits less. Any other value keeps the fields' initial movement numbers.
        /// </summary>
        public EnemyHopper(Vector2 v2Location, int version)
            : base(v2Location)
        {
            Invincible = false;
            switch (version)
            {
                case 1:
                    Exp = 3;
                    iStartLife = 6;
                    Power = 2;
                    ElementType = 2;
                    Type = "hopperRock";

                    strHopSound = "enemy_emoHopper";

                    iStandTime = 50;
                    // While rising on gravity 2, speed shrinks by 0.05 + 0.1 + 0.1 = 0.25 per
                    // update, so the 18 launch peaks after 72 updates.
                    fFallSpeed = 0.05f;
                    fAccel = 0.2f;
                    iMaxSpeed = 4;
                    iJump = 18;
                    iHoming = 0;
                    Invincible = true;
                    break;
                case 0:
                    Exp = 3;
                    iStartLife = 6;
                    Power = 2;
                    ElementType = 2;
                    Type = "hopperPaper";

                    strHopSound = "enemy_emoHopper";

                    iStandTime = 30;
                    // Rising speed shrinks by 0.3 + 0.1 + 0.1 = 0.5 per update, so the 15 launch
                    // peaks after 30 updates.
                    fFallSpeed = 0.3f;
                    fAccel = 0.2f;
                    iMaxSpeed = 8;
                    iJump = 15;
                    iHoming = 0;
                    break;
            }
            Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 128, 128, 0, 12, 0.0025f);
            Image.Collide = true;
            Image.CollideHeight = 50;
            Image.CollideWidth = 50;
            Image.Origin = new Vector2(64, 64);
            Image.FrameLast = 0;
            Image.FrameDelay = 10;
            Image.CenterCol = true;
            Image.Speed = new Vector2(0, 0);
            Image.ActiveDist = 0;
            iLife = iStartLife;
            SetRaveColor();
        }
        /// <summary>
        /// Static, so one value is shared by every hopper and subclass, and each constructor call
        /// overwrites it.
        /// </summary>
        protected static string strHopSound = "";

        /*
         * 0 - standing, wait for timer x=0,y=0
         * 1 - jump squat, prep for first jump frame
         * 2 - jump, continue until on platform
         * 3 - squat, wait before jumping again
         */
        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            // SetState resets this to 0, so the first update in a new state sees 1.
            iCounter++;

            // The extra velocity stacks onto Speed every update, before the state is handled.
            Image.Speed += v2SpeedMod;

            #region STATE MACHINE

            if (iState == 0)//standing, wait for timer x=0,y=0
            {
                // Standing ends when the counter is an exact multiple of iStandTime times
                // fSpawnRate. For example, 50 times 1 ends it on update 50.
                if (iCounter % (iStandTime*Global.fSpawnRate) == 0)
                {
                    SetState(3);
                }
            }
            else if (iState == 1)//jump squat, prep for first jump frame
            {
                float fTemp;
                // For each surface the launch pushes away from it at iJump and adds iHoming along
                // it toward the character. Its own position, plus the level offset, is compared
                // with the character's. The sprite is flipped when the character lies on the
                // greater side. On gravity 2, for example, Speed becomes (±iHoming, -iJump).
                if (iGravityDirection == 0)
                {
                    if (Image.Location.X + Global.levelOffset.X < chester.Image.Location.X)
                    {
                        Image.Effect = SpriteEffects.FlipHorizontally;
                        fTemp = iHoming;
                    }
                    else
                    {
                        Image.Effect = SpriteEffects.None;
                        fTemp = -iHoming;
                    }
                    Image.Speed = new Vector2(fTemp, iJump);
                }
                else if (iGravityDirection == 1)
                {
                    if (Image.Location.Y + Global.levelOffset.Y < chester.Image.Location.Y)
                    {
                        Image.Effect = SpriteEffects.FlipHorizontally;
                        fTemp = iHoming;
                    }
                    else
                    {
                        Image.Effect = SpriteEffects.None;
                        fTemp = -iHoming;
                    }
                    Image.Speed = new Vector2(-iJump, fTemp);
                }
                else if (iGravityDirection == 2)
                {
                    if (Image.Location.X + Global.levelOffset.X < chester.Image.Location.X)
                    {
                        Image.Effect = SpriteEffects.FlipHorizontally;
                        fTemp = iHoming;
                    }
                    else
                    {
                        Image.Effect = SpriteEffects.None;
                        fTemp = -iHoming;
                    }
                    Image.Speed = new Vector2(fTemp, -iJump);
                   
                }
                else if (iGravityDirection == 3)
                {
                    if (Image.Location.Y + Global.levelOffset.Y < chester.Image.Location.Y)
                    {
                        Image.Effect = SpriteEffects.FlipHorizontally;
                        fTemp = iHoming;
                    }
                    else
                    {
                        Image.Effect = SpriteEffects.None;
                        fTemp = -iHoming;
                    }
                    Image.Speed = new Vector2(iJump, fTemp);
                }
                // bFalling is still false from the landing, so this launch update gets no pull and
                // no platform check. Both resume next update through UpdateFalling. PlatformOn is
                // set to -1 while airborne.
                SetState(2);
                iPlatId = 0;
                PlatformOn = -1;
                iCounter = 0;
            }
            else if (iState == 2)//jump, continue until on platform
            {
                UpdateFalling(chester);

            }
            else if (iState == 3)//squat, wait before jumping again
            {
                // The squat lasts 8 updates before the launch.
                if (iCounter % 8 == 0)
                {
                    SetState(1);
                }
            }
            #endregion

            #region FALLLING

            if (bFalling)
            {
                // Pulls by fFallSpeed toward the side named by iGravityDirection. Cases 1 to 3
                // also add 0.1 to Y, so on gravity 2 the pull is fFallSpeed + 0.1 per update.
                if (iGravityDirection == 0)
                    Image.Speed += new Vector2(0, -fFallSpeed);
                else if (iGravityDirection == 1)
                    Image.Speed += new Vector2(fFallSpeed, 0.1f);
                else if (iGravityDirection == 2)
                    Image.Speed += new Vector2(0, fFallSpeed + 0.1f);
                else if (iGravityDirection == 3)
                    Image.Speed += new Vector2(-fFallSpeed, 0.1f);

                // A landing found here clears bFalling and switches to state 0.
                CheckPlatforms(true, chester);
            }
            #endregion

        }

        /// <summary>
        /// Scans every active platform whose Solid is 0 or 1 and snaps onto a face the hopper hits
        /// while moving into it. Solid 0 platforms catch only the downward landing, because the
        /// other faces also require Solid 1. A landing zeroes speed, and every face test needs
        /// motion, so the first matching platform in list order wins within one call.
        /// </summary>
        protected int CheckPlatforms(bool bLand, Character chester)
        {
            int iRet = 0;
            int iCount = Game1.platforms.Count;
            for (int i = 0; i < iCount; i++)
            {
                Platform platCur = Game1.platforms[i];
                if (platCur.Image.Active && (platCur.Solid == 1 || platCur.Solid == 0))
                {
                    Rectangle platBox = platCur.Image.BoundBox();
                    Rectangle enemyBox = Image.BoundBox();
                    bool bSetState = false;

                    int iCollide = Phys.Collide(enemyBox, platBox);
                    if (iCollide != 0 && (!bIgnoreOnPlat || platCur.Group != iPlatId))
                    {
                        // Moving down onto a top: the hopper sits 8 above the platform's Y,
                        // unrotated, with gravity 2 and its span along X.
                        if (iCollide == 4 && Image.Speed.Y > 0)
                        {
                            Image.Location = new Vector2(Image.Location.X, platCur.Location.Y - 8);
                            iGravityDirection = 2;
                            Image.Rotation = 0f;
                            iPlatStart = (int)platCur.Location.X;
                            iPlatEnd = (int)(platCur.Location.X + platCur.Size.X); ;
                            bSetState = true;
                        }
                        else if (iCollide == 3 && platCur.Solid == 1 && Image.Speed.Y < 0)
                        {
                            Image.Location = new Vector2(Image.Location.X,
                                platCur.Location.Y + platCur.Size.Y + 16);
                            iGravityDirection = 0;
                            Image.Rotation = 3.139992f;
                            iPlatStart = (int)platCur.Location.X;
                            iPlatEnd = (int)(platCur.Location.X + platCur.Size.X); ;
                            bSetState = true;
                        }
                        else if (iCollide == 2 && platCur.Solid == 1 && Image.Speed.X > 0)
                        {
                            Image.Location = new Vector2(platCur.Location.X - 10,
                                Image.Location.Y);
                            iGravityDirection = 1;
                            Image.Rotation = 4.709988f;
                            iPlatStart = (int)platCur.Location.Y;
                            iPlatEnd = (int)(platCur.Location.Y + platCur.Size.Y); ;
                            bSetState = true;
                        }
                        else if (iCollide == 1 && platCur.Solid == 1 && Image.Speed.X < 0)
                        {
                            Image.Location = new Vector2(platCur.Location.X + platCur.Size.X + 10,
                                 Image.Location.Y);
                            iGravityDirection = 3;
                            Image.Rotation = 1.569996f;
                            iPlatStart = (int)platCur.Location.Y;
                            iPlatEnd = (int)(platCur.Location.Y + platCur.Size.Y); ;
                            bSetState = true;
                        }
                        if (bSetState)
                        {
                            // Records the platform's Group, not its list index.
                            iPlatId = platCur.Group;
                            PlatformOn = platCur.Group;
                            bIgnoreOnPlat = false;
                            Image.Speed *= new Vector2(0, 0);
                            SetState(0);
                            bFalling = false;
                        }
                    }
                }
            }
            return iRet;
        }

        public override void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            base.Draw(spriteBatch, cOverlay);
        }
        /// <summary>
        /// Called on every airborne update from state 2. It adds a further 0.1 while speed is
        /// negative in Y, so rising slows faster than falling speeds up. It also steps v2SpeedMod.X
        /// by 0.2 toward zero and re-enables the pull and platform checks.
        /// </summary>
        public virtual void UpdateFalling(Character chester)
        {
            if (Image.Speed.Y < 0)
                Image.Speed += new Vector2(0f, 0.1f);
            if (v2SpeedMod.X > 0)
                v2SpeedMod.X -= 0.2f;
            else if (v2SpeedMod.X < 0)
                v2SpeedMod.X += 0.2f;
            bFalling = true;
        }

        /// <summary>
        /// Resets the counter and sets frames. State 0 shows frame 0 and also stops all movement;
        /// states 1 and 3 show the squat frame 1; state 2 shows frame 2. Any other value only
        /// resets the counter.
        /// </summary>
        public virtual void SetState(int destState)
        {
            iCounter = 0;
            if (destState == 0)//standing, wait for timer x=0,y=0
            {
                iState = 0;
                Image.FrameFirst = 0;
                Image.FrameLast = 0;
                Image.CurrentFrame = 0;
                Image.Speed = Vector2.Zero;
            }
            else if (destState == 1)//jump squat, prep for first jump frame
            {
                iState = 1;
                Image.FrameFirst = 1;
                Image.FrameLast = 1;
                Image.CurrentFrame = 1;
                bPeak = false;
            }
            else if (destState == 2)//jump, continue until on platform
            {
                iState = 2;
                Image.CurrentFrame = 2;
                Image.FrameFirst = 2;
                Image.FrameLast = 2;

            }
            else if (destState == 3)//squat, wait before jumping again
            {
                iState = 3;
                Image.FrameFirst = 1;
                Image.FrameLast = 1;
                Image.CurrentFrame = 1;
                bPeak = false;
            }
        }

    }
}
