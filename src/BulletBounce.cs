using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    /// <summary>
    /// Shot that bounces off platforms, losing one BulletLife per bounce; SpeedMod is its
    /// gravity. Types 0 to 17 are the player's, 18 to 25 enemy shots; BulletBomb builds on this
    /// with its own types and sprite. Unknown types stand still.
    /// </summary>
    public class BulletBounce : Bullet
    {
        /// <summary>
        /// Types that never set BounceForce (3, 10, 11, 23) keep this 0, so a floor or ceiling hit
        /// leaves them only the platform's vertical movement.
        /// </summary>
        protected float fBounceForce = 0f;

        public float BounceForce { get { return fBounceForce; } set { fBounceForce = value; } }

        public BulletBounce(Vector2 v2Location, int iType, Vector2 v2Direction, int iElementType)
        {
            int iRow = 3, iFirst = 0, iCollide = 20, iLevel;
            float fSpeed = 0;
            Texture2D t2Texture = Game1.t2BulletsUser;

            if (iType <= 17)
            {
                HitChar = false;
                HitEnemy = true;
            }
            else
            {
                t2Texture = Game1.t2Bullets;
                iRow = 4;
                HitChar = true;
                HitEnemy = false;
            }

            // Weapons with levels grow in power and bounces with iLevel 0 to 4.
            switch (iType)
            {
                // player
                case 0: //chesty bomb, levels 1 to 5
                case 12:
                case 13:
                case 14:
                case 15:
                    // Maps 0 to level 0 and 12..15 to 1..4. Type 14 gives level 3: collision 32,
                    // power 5 and life 3 + 3 / 2 = 4, since the division is on integers.
                    iLevel = iType == 0 ? 0 : iType - 11;
                    iCollide = 20 + iLevel * 4; fSpeed = 7; BulletPower = 2 + iLevel; BulletLife = 3 + iLevel / 2;
                    BounceForce = 6; SpeedMod = new Vector2(0, 0.3f);
                    break;
                case 1: //chegami shot
                    iFirst = 2; fSpeed = 8; BulletPower = 2; BulletLife = 2;
                    BounceForce = 5; SpeedMod = new Vector2(0, 0.3f);
                    break;
                case 2: //mime shot, levels 1 to 2, 3, 4 and up
                case 16:
                case 17:
                    iLevel = iType == 2 ? 0 : iType - 15;
                    iFirst = 4; fSpeed = 7; BulletPower = 2 + iLevel; BulletLife = 2 + iLevel;
                    BounceForce = 5; SpeedMod = new Vector2(0, 0.3f);
                    break;
                case 3: //lcd laser: flies level and bounces off walls
                case 10:
                case 11:
                    iLevel = iType == 3 ? 0 : iType - 9;
                    iFirst = 6; fSpeed = 12 + iLevel; BulletPower = 2 + iLevel; BulletLife = 2 + iLevel;
                    break;
                case 5: //aimed shots, levels 1 to 5
                case 6:
                case 7:
                case 8:
                case 9:
                    // Types 5..9 give levels 0..4, so the integer division makes life run 2, 2, 3,
                    // 3, 4.
                    iLevel = iType - 5;
                    iFirst = 8; fSpeed = 10 + iLevel; BulletPower = 2 + iLevel; BulletLife = 2 + iLevel / 2;
                    BounceForce = 6;
                    break;

                // enemy
                case 18: //cannon
                    fSpeed = 5; BulletPower = 2; BulletLife = 3;
                    BounceForce = 4; SpeedMod = new Vector2(0, 0.15f);
                    break;
                case 19: //aimed
                case 20:
                    iFirst = 2; fSpeed = 5; BulletPower = 2; BulletLife = 3;
                    BounceForce = 4;
                    if (iType == 20)
                        SpeedMod = new Vector2(0, 0.1f);
                    break;
                case 21: //belches
                case 24:
                case 25:
                    iFirst = 4; fSpeed = iType == 24 ? 6 : 4; BulletPower = 3; BulletLife = 3;
                    BounceForce = 5; SpeedMod = new Vector2(0, 0.2f);
                    break;
                case 23:
                    iFirst = 6; fSpeed = 5; BulletPower = 2; BulletLife = 4;
                    break;
            }

            Image = new Sprite(t2Texture, v2Location, 64, 64, iFirst, iRow, .002511f);
            Image.FrameLast = iFirst + 1;
            Image.FrameDelay = 4;
            Image.CollideWidth = iCollide;
            Image.CollideHeight = iCollide;
            Image.DepthScroll = false;
            Image.Origin = Vector2.Zero;
            Image.ActiveDist = 0;
            // v2Direction is not normalized, so its length scales fSpeed: (-1, 0.333) at speed 5
            // gives (-5, 1.67).
            Image.Speed = fSpeed * v2Direction;
            ElementType = iElementType;
            Image.Collide = true;

            if (Image.Speed.X > 0)
                Image.Effect = SpriteEffects.FlipHorizontally;
            else
                Image.Effect = SpriteEffects.None;
        }

        public override void SpecialUpdate(Character chester)
        {
            Image.Speed += SpeedMod;
        }

        /// <summary>
        /// Solid 1 platforms bounce it from any side, Solid 0 only when it falls onto the top:
        /// up off a floor and down off a ceiling with BounceForce (plus the platform's movement),
        /// back off a wall. Each bounce costs a BulletLife and hits the platform; the last one
        /// only leaves effect 0.
        /// </summary>
        public override void PlatCollision()
        {
            // Every active platform is checked in one pass, so a bullet touching two platforms at
            // once loses two lives and hits both. Checking goes on after BulletLife reaches 0, and
            // each further hit adds another effect 0.
            for (int i = 0; i < Game1.lstActivePlats.Count; i++)
            {
                Platform platTemp = Game1.lstActivePlats[i];
                if (platTemp.Image.Active && (platTemp.Solid == 1 || platTemp.Solid == 0))
                {
                    int iSide = Phys.Collide(Image.BoundBox(), platTemp.Image.BoundBox());
                    // As used below, side 4 pairs with falling, 3 with rising, 2 with moving right
                    // and 1 with moving left. Solid 0 platforms count only side 4 while falling,
                    // so the bullet passes up and sideways through them.
                    if ((iSide != 0 && platTemp.Solid == 1) || (iSide == 4 && platTemp.Solid == 0 && Image.Speed.Y > 0))
                    {
                        // The life is spent before the side checks. A hit that matches none of
                        // them, such as side 4 while rising, still costs a life and hits the
                        // platform but leaves the speed alone.
                        BulletLife--;
                        Vector2 v2Effect = Image.Location + Image.Offset + new Vector2(32, 42);
                        if (BulletLife <= 0)
                            Game1.AddEffect(0, v2Effect);
                        else if (iSide == 4 && Image.Speed.Y > 0)
                        {
                            // Y is replaced, not reflected, so every floor bounce reaches the same
                            // height. Falling at (7, 4) with BounceForce 6 onto a platform moving
                            // (1, 0) gives (8, -6).
                            Image.Speed = new Vector2(Image.Speed.X, -BounceForce) + platTemp.v2Movement;
                            Game1.AddEffect(7, v2Effect);
                        }
                        else if (iSide == 3 && Image.Speed.Y < 0)
                        {
                            Image.Speed = new Vector2(Image.Speed.X, BounceForce) + platTemp.v2Movement;
                            Game1.AddEffect(9, v2Effect);
                        }
                        else if ((iSide == 2 && Image.Speed.X > 0) || (iSide == 1 && Image.Speed.X < 0))
                        {
                            Image.Speed *= new Vector2(-1, 1);
                            Image.Effect = Image.Speed.X > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
                            Game1.AddEffect(iSide == 1 ? 6 : 8, v2Effect);
                        }
                        // The platform is hit even on the bounce that uses up the last life.
                        platTemp.Hit(BulletPower);
                    }
                }
            }
        }
    }
}
