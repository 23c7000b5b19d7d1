/*
 * A hopper that walks along its current surface toward the character between jumps. It reuses the
 * base hopper's landing, falling and launch code, but its standing state starts a walk. Standing
 * ends early when the character is within 25 pixels on either axis, or when the hopper leaves the
 * span of the platform it landed on. The squat before each jump plays a creep sound and clears the
 * walking flag, so the next landing starts a new walk.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    public class EnemyWalkingHopper : EnemyHopper
    {
        /// <summary>
        /// Walking speed along the surface. Versions 2 and 3 set it to 0 and only hop, while
        /// version 1 keeps 3.
        /// </summary>
        protected int iWalkingSpeed = 3;

        /// <summary>
        /// Set once a walk starts, so StartWalking runs once per landing. It is cleared on the
        /// squat before each jump.
        /// </summary>
        protected bool bMoving = false;


        /// <summary>
        /// The base constructor runs first with the same version and builds its own sprite, and
        /// cases 1 to 3 replace that sprite and the stats. Version 0 and any other value change
        /// nothing here, so the base settings stand with walking speed 3.
        /// </summary>
        public EnemyWalkingHopper(Vector2 v2Location, int version)
            : base(v2Location, version)
        {
            switch (version)
            {
                case 1:
                    iBstPage = 32;
                    Exp = 3;
                    iStartLife = 6;
                    Power = 2;
                    ElementType = 1;
                    Type = "hopperFire";

                    strHopSound = "enemy_emoHopper";

                    // Stands at most 10 updates at spawn rate 1. With iHoming 0, its jump has no
                    // sideways part.
                    iStandTime = 10;
                    fFallSpeed = 0.2f;
                    fAccel = 0.2f;
                    iMaxSpeed = 0;
                    iJump = 16;
                    iHoming = 0;
                    // This value stays because this constructor sets nothing after it, so version
                    // 1 remains invincible, as the base hopper's version 1 is.
                    Invincible = true;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 128, 128, 0, 12, 0.0025f);
                    Image.Collide = true;
                    Image.CollideHeight = 50;
                    Image.CollideWidth = 50;
                    Image.Origin = new Vector2(64, 64);
                    Image.FrameLast = 0;
                    Image.FrameDelay = 10;
                    Image.CenterCol = true;
                    Image.Speed = new Vector2(0, 0);
                    Image.DrawCol = true;
                    break;
                case 2:
                    iBstPage = 31;
                    Exp = 3;
                    iStartLife = 6;
                    Power = 2;
                    ElementType = 2;
                    Type = "hopperWater";

                    strHopSound = "enemy_emoHopper";

                    iWalkingSpeed = 0;
                    iStandTime = 25;
                    fFallSpeed = 0.2f;
                    fAccel = 0.2f;
                    iMaxSpeed = 4;
                    iJump = 16;
                    // The jump gets a sideways speed of 3 toward the character.
                    iHoming = 3;
                    Invincible = false;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 128, 128, 3, 13, 0.0025f);
                    Image.Collide = true;
                    Image.CollideHeight = 50;
                    Image.CollideWidth = 50;
                    Image.Origin = new Vector2(64, 64);
                    Image.FrameLast = 0;
                    Image.FrameDelay = 10;
                    Image.CenterCol = true;
                    Image.Speed = new Vector2(0, 0);
                    Image.DrawCol = true;
                    break;
                case 3:
                    iBstPage = 30;
                    Exp = 3;
                    iStartLife = 6;
                    Power = 2;
                    ElementType = 3;
                    Type = "hopperGrass";

                    strHopSound = "enemy_emoHopper";

                    iWalkingSpeed = 0;
                    iStandTime = 20;
                    fFallSpeed = 0.2f;
                    fAccel = 0.2f;
                    iMaxSpeed = 4;
                    iJump = 18;
                    iHoming = 4;
                    Invincible = false;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 128, 128, 0, 10, 0.0025f);
                    Image.Collide = true;
                    Image.CollideHeight = 50;
                    Image.CollideWidth = 50;
                    Image.Origin = new Vector2(64, 64);
                    Image.FrameLast = 0;
                    Image.FrameDelay = 10;
                    Image.CenterCol = true;
                    Image.Speed = new Vector2(0, 0);
                    Image.DrawCol = true;
                    break;
            }
            Image.ActiveDist = 0;
            iLife = iStartLife;
        }

        /// <summary>
        /// On a floor or ceiling (gravity 2 or 0) it walks along X; on a wall it walks along Y. It
        /// heads toward the character's side, using its position plus the level offset. For
        /// example, with the character to the right on a floor, Speed becomes (iWalkingSpeed, 0).
        /// </summary>
        private void StartWalking(Character chester)
        {
            bMoving = true;
            if (iGravityDirection == 0 || iGravityDirection == 2)
            {
                if (Image.Location.X + Global.levelOffset.X < chester.Image.Location.X)
                {
                    Image.Speed = new Vector2(iWalkingSpeed, 0);
                }
                else
                {
                    Image.Speed = new Vector2(-iWalkingSpeed, 0);
                }
            }
            else
            {
                if (Image.Location.Y + Global.levelOffset.Y < chester.Image.Location.Y)
                {
                    Image.Speed = new Vector2(0, iWalkingSpeed);
                }
                else
                {
                    Image.Speed = new Vector2(0, -iWalkingSpeed);
                }
            }
        }

        /*
         * 0 - standing, wait for timer x=0,y=0
         * 1 - jump squat, prep for first jump frame
         * 2 - jump, continue until on platform
         * 3 - squat, wait before jumping again
         */
        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            iCounter++;

            Image.Speed += v2SpeedMod;

            #region STATE MACHINE

            if (iState == 0)//standing, wait for timer x=0,y=0
            {
                // SetState(0) zeroes speed on landing, so the walk starts on the first standing
                // update.
                if (!bMoving)
                {
                    StartWalking(chester);
                }

                // Position along the surface, compared with the span saved on landing.
                int iTemp = 0;
                if (iGravityDirection == 0 || iGravityDirection == 2)
                    iTemp = (int)Image.Location.X;
                else
                    iTemp = (int)Image.Location.Y;

                // Any one condition leads to the squat: the stand timer, the character within 25
                // of its row or column, or walking past either end. bFalling stays false while
                // standing, so the walk gets no pull and no platform check; leaving the span is
                // what ends it. For example, with span 100 to 300, walking right to X 301 squats,
                // then launches 8 updates later.
                if (iCounter % (iStandTime*Global.fSpawnRate) == 0 ||
                    Math.Abs(Image.Location.Y + Global.levelOffset.Y - chester.Image.Location.Y) < 25 ||
                    Math.Abs(Image.Location.X + Global.levelOffset.X - chester.Image.Location.X) < 25 ||
                    iTemp < iPlatStart || iTemp > iPlatEnd)
                {
                    SetState(3);
                }
            }
            else if (iState == 1)//jump squat, prep for first jump frame
            {
                float fTemp;
                // Same launch as the base hopper: it pushes off at iJump, with iHoming along the
                // surface toward the character.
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
                // bFalling stays false on this update, and UpdateFalling sets it again on the
                // next.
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
                if (iCounter % 8 == 0)
                {
                    // Clearing bMoving here makes the next landing start a fresh walk toward
                    // wherever the character is then.
                    SoundMan.PlaySound(1, "enemy_creep");
                    bMoving = false;
                    SetState(1);
                }
            }
            #endregion

            #region FALLLING

            // Same pull as the base hopper. Only these airborne updates check platforms, so
            // landing happens only after a launch or at spawn.
            if (bFalling)
            {
                if (iGravityDirection == 0)
                    Image.Speed += new Vector2(0, -fFallSpeed);
                else if (iGravityDirection == 1)
                    Image.Speed += new Vector2(fFallSpeed, 0.1f);
                else if (iGravityDirection == 2)
                    Image.Speed += new Vector2(0, fFallSpeed + 0.1f);
                else if (iGravityDirection == 3)
                    Image.Speed += new Vector2(-fFallSpeed, 0.1f);

                CheckPlatforms(true, chester);
            }
            #endregion

        }
    }
}
