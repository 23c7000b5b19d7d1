/*
 * Drives a stationary turret enemy that hides while invincible and opens to shoot on a fixed
 * schedule. The constructor scales the action period and fire times by Global.fSpawnRate, derives
 * a phase offset from timeOffset, and orients the sprite for one of four directions. Each frame,
 * SpecialUpdate compares the global frame counter with the schedule; when a time matches, it fires
 * a bullet and opens the sprite. It then closes the sprite and restores invincibility 40 scaled
 * frames later.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    public class EnemyTool : Enemy
    {
        int iDirection;
        /// <summary>
        /// Fire times within one period of iActionBase frames. The list must hold at least one
        /// entry, because the constructor reads the first.
        /// </summary>
        List<int> lstActionTime = new List<int>();

        int iActionBase;
        int iActionOffset = 0; // we offset the arrival of bullets from bots that share the same action base, so that they aren't synchronized

        /// <summary>
        /// Counts down every frame. Only reaching exactly 0 closes the turret, and the counter
        /// keeps falling below 0 until the next shot resets it.
        /// </summary>
        int iHideCounter = 0;
        
        int iVersion = 0;

        public EnemyTool(Vector2 v2Location, int direction, float timeOffset, int version, int actionBase, List<int> actionTimes)
            : base(v2Location)
        {
            iVersion = version;

            int row;
            int first;
            int last;

            int frameWidth;
            int frameHeight;

            int collideWidth;
            int collideHeight;

            if (iVersion == 1)
            {
                iBstPage = 6;
                Exp = 3;
                iStartLife = 4;
                iElementType = 1;

                Power = 2;

                row = 9;
                first = 0;
                last = 4;

                frameWidth = 64;
                frameHeight = 64;

                collideWidth = 50;
                collideHeight = 50;
            }
            else
            {
                iBstPage = 7;
                Exp = 3;
                iStartLife = 6;
                iElementType = 2;

                Power = 2;

                row = 9;
                first = 5;
                last = 9;

                frameWidth = 64;
                frameHeight = 64;

                collideWidth = 50;
                collideHeight = 50;
            }

            Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, frameWidth, frameHeight, first, row, 0.0025f);

            Image.Collide = true;
            Image.CollideHeight = collideHeight;
            Image.CollideWidth = collideWidth;
            Image.Speed = new Vector2(0, 0);
            Image.FrameLast = last;

            Invincible = true;

            // The list is stored by reference, so the scaling below also changes the caller's
            // list.
            lstActionTime = actionTimes;
            iActionBase = (int)(actionBase * Global.fSpawnRate);
            for (int i = 0; i < lstActionTime.Count(); ++i)
            {
                lstActionTime[i] = (int)(lstActionTime[i] * Global.fSpawnRate);
            }
            TimeOffset = timeOffset;
            // For example, a period of 120, a first time of 20 and a timeOffset of 1 give (120 -
            // 20) * 0.5 = 50 frames of offset.
            iActionOffset = (int)((iActionBase - lstActionTime[0]) * (timeOffset / 2));
            iDirection = direction;

            if (iDirection == 1) { // right
                if (iVersion == 1)
                    Type = "toolYellowRight";
                else
                    Type = "toolBlueRight";
                
                Image.Effect = SpriteEffects.FlipHorizontally;
                Image.Origin = new Vector2(0f, 0f);
            }
            else if (iDirection == 2) { // down
                if (iVersion == 1)
                    Type = "toolYellowDown";
                else
                    Type = "toolBlueDown";
                
                // This is about a quarter turn (1.58 radians), and the origin moves to a corner of
                // the 64x64 frame to match the rotation.
                Image.Rotation = -1.58f;
                Image.Origin = new Vector2(64f, 0f);
            }
            else if (iDirection == 0) // up
            {
                if (iVersion == 1)
                    Type = "toolYellowUp";
                else
                    Type = "toolBlueUp";
                
                Image.Rotation = 1.58f;
                Image.Origin = new Vector2(0f, 64f);
            }
            else // left
            {
                if (iVersion == 1)
                    Type = "toolYellowLeft";
                else
                    Type = "toolBlueLeft";
                
                Image.Origin = new Vector2(0f, 0f);
            }

            iLife = iStartLife;

            SetRaveColor();
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            iHideCounter--;
            // Version 1 is drawn from frames 0 to 4 of its row, the other from 5 to 9.
            int iFirst = iVersion == 1 ? 0 : 5;

            foreach (int iTime in lstActionTime)
            {
                // With period 120, offset 50 and time 20, this matches when Game1.iCounter % 120
                // is 90. A time equal to or above the period never matches, and the scaled period
                // must be at least 1.
                if ((Game1.iCounter + iActionOffset) % iActionBase == iTime)
                {
                    iHideCounter = (int)(40 * Global.fSpawnRate);
                    // Version 1 fires bullet type 21 and any other version fires type 2, from the
                    // centre of the frame in iDirection.
                    if (iVersion == 1)
                        Game1.AddBullets(false, 21, iDirection, new Vector2(Image.Location.X + Image.Offset.X + (Image.FrameWidth / 2), Image.Location.Y + Image.Offset.Y + (Image.FrameHeight / 2)), Vector2.Zero, ElementType);
                    else
                        Game1.AddBullets(false, 2, iDirection, new Vector2(Image.Location.X + Image.Offset.X + (Image.FrameWidth / 2), Image.Location.Y + Image.Offset.Y + (Image.FrameHeight / 2)), Vector2.Zero, ElementType);
                    Image.FrameCounter = 0;
                    Image.FrameFirst = iFirst;
                    Image.CurrentFrame = iFirst + 2;
                    Image.FrameLast = iFirst + 1;
                    // The turret is vulnerable only while open.
                    Invincible = false;
                    SoundMan.PlaySound(1, "enemy_amamiroo");
                }
            }

            if (iHideCounter == 0)
            {
                Image.FrameFirst = iFirst + 3;
                Image.CurrentFrame = iFirst + 3;
                Image.FrameLast = iFirst + 4;
                Invincible = true;
            }
        }
    }
}
