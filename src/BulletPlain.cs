using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    /// <summary>
    /// Shot that flies straight at its speed, bent only by SpeedMod. Types 3 and 8 to 31 are the
    /// player's (t2BulletsUser, they hit enemies); 0, 1, 4 to 7 and 33 to 40 are enemy shots
    /// (t2Bullets, they hit the character). Each type animates two 64 by 64 frames; unknown types stand still.
    /// </summary>
    public class BulletPlain : Bullet
    {
        public BulletPlain(Vector2 v2Location, int iType, Vector2 v2Direction, int iElementType)
        {
            // Unknown types keep these zeros: frame 0 of row 0, a 0 by 0 collision box and no
            // speed.
            int iRow = 0, iFirst = 0;
            int iCollideWidth = 0, iCollideHeight = 0;
            float fSpeed = 0;
            Texture2D t2Texture = Game1.t2Bullets;

            if (iType == 3 || (iType >= 8 && iType <= 31))
            {
                t2Texture = Game1.t2BulletsUser;
                HitChar = false;
                HitEnemy = true;
            }
            else
            {
                HitChar = true;
                HitEnemy = false;
            }

            switch (iType)
            {
                // player
                case 3: //normal shot, bit missile level 1
                    iFirst = 0; iCollideWidth = 20; iCollideHeight = 20; fSpeed = 12; BulletPower = 2;
                    break;
                case 8: //steam laser
                    iFirst = 2; iCollideWidth = 40; iCollideHeight = 12; fSpeed = 16; BulletPower = 2;
                    break;
                case 9: //weak shot
                    iFirst = 4; iCollideWidth = 16; iCollideHeight = 16; fSpeed = 10; BulletPower = 1;
                    break;
                case 10: //clock cannon, levels 0 to 3
                case 24:
                case 30:
                case 31:
                    // Maps 10, 24, 30 and 31 to levels 0..3. Type 31 gives level 3: frame 12, a 48
                    // by 48 box, speed 13 and power 5.
                    int iClock = iType == 10 ? 0 : iType == 24 ? 1 : iType - 28;
                    iFirst = 6 + iClock * 2; iCollideWidth = 24 + iClock * 8; iCollideHeight = iCollideWidth;
                    fSpeed = 10 + iClock; BulletPower = 2 + iClock;
                    break;
                case 17: //pierce: goes through three enemies
                    iFirst = 14; iCollideWidth = 40; iCollideHeight = 16; fSpeed = 14; BulletPower = 2; BulletLife = 3;
                    break;
                case 18: //bit missile
                    iRow = 1; iCollideWidth = 30; iCollideHeight = 14; fSpeed = 9; BulletPower = 3;
                    break;
                case 19: //tank gun
                    iRow = 1; iFirst = 2; iCollideWidth = 12; iCollideHeight = 12; fSpeed = 14; BulletPower = 1;
                    break;
                case 20: //tank cannon
                    iRow = 1; iFirst = 4; iCollideWidth = 40; iCollideHeight = 40; fSpeed = 10; BulletPower = 5;
                    break;
                case 22: //tank shockwave
                case 23:
                    // Both shockwaves share a box and power, but type 22 moves at 8 and type 23 at
                    // 6.
                    iRow = 1; iFirst = iType == 22 ? 6 : 8; iCollideWidth = 50; iCollideHeight = 30; fSpeed = iType == 22 ? 8 : 6; BulletPower = 4; BulletLife = 3;
                    break;
                case 26: //bit special
                case 27: //bit super special
                    // Type 26 gets 1 life and type 27 gets 2.
                    iRow = 1; iFirst = iType == 26 ? 10 : 12; iCollideWidth = 40; iCollideHeight = 16; fSpeed = 12; BulletPower = iType == 26 ? 3 : 5; BulletLife = iType - 25;
                    break;
                case 28: //clock special
                case 29: //mime special
                    iRow = 1; iFirst = iType == 28 ? 14 : 0; iCollideWidth = 40; iCollideHeight = 40; fSpeed = 9; BulletPower = 5; BulletLife = 2;
                    break;

                // enemy: directions of length 1 or 2 scale these speeds
                case 0:
                case 1:
                case 4:
                case 34:
                case 35:
                case 36:
                case 38:
                case 39:
                case 40:
                    // Frames follow iType % 8: 0 and 40 use frame 0, 1 uses 2, 34 uses 4, 35 uses
                    // 6, 4 and 36 use 8, 38 uses 12, 39 uses 14. Types below 8 sit on row 0 with
                    // power 2, the rest on row 2 with power 3.
                    iFirst = (iType % 8) * 2; iRow = iType < 8 ? 0 : 2; iCollideWidth = 18; iCollideHeight = 18; fSpeed = 5; BulletPower = iType < 8 ? 2 : 3;
                    break;
                case 5: //shockwaves
                case 37:
                    iRow = iType == 5 ? 0 : 2; iFirst = 10; iCollideWidth = 40; iCollideHeight = 24; fSpeed = 7; BulletPower = 3;
                    break;
                case 6:
                case 7:
                    iFirst = 12; iCollideWidth = 24; iCollideHeight = 24; fSpeed = 4; BulletPower = 3;
                    break;
                case 33: //lobbed: falls back down
                    iFirst = 14; iCollideWidth = 24; iCollideHeight = 24; fSpeed = 5; BulletPower = 3;
                    // Only type 33 sets SpeedMod here. The tank gun's drift is set by the caller
                    // after construction.
                    SpeedMod = new Vector2(0, 0.15f);
                    break;
            }

            Image = new Sprite(t2Texture, v2Location, 64, 64, iFirst, iRow, .002511f);
            Image.FrameLast = iFirst + 1;
            Image.FrameDelay = 4;
            Image.CollideWidth = iCollideWidth;
            Image.CollideHeight = iCollideHeight;
            Image.DepthScroll = false;
            Image.Origin = Vector2.Zero;
            Image.ActiveDist = 0;
            // v2Direction is not normalized, so its length scales fSpeed: type 34 fired along (0,
            // 2) moves at 10.
            Image.Speed = fSpeed * v2Direction;
            ElementType = iElementType;
            Image.Collide = true;

            // The art faces left, so shots moving right are flipped.
            if (Image.Speed.X > 0)
                Image.Effect = SpriteEffects.FlipHorizontally;
            else
                Image.Effect = SpriteEffects.None;
        }

        /// <summary>
        /// SpeedMod (gravity for lobs, the tank shells' drift) bends the flight every update.
        /// </summary>
        public override void SpecialUpdate(Character chester)
        {
            // SpeedMod builds up each update: a type 33 lob launched at a Y speed of -7.5 with
            // 0.15 gravity stops rising after 50 updates.
            Image.Speed += SpeedMod;
        }
    }
}
