using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    /// <summary>
    /// The gent's spinning shot, types 0 to 4 by weapon level: it slows to a stop on its way
    /// out, then flies back to the character and is caught. It passes through platforms and
    /// hits several enemies (BulletLife).
    /// </summary>
    public class BulletBoomerang : Bullet
    {
        private float fSpeed;
        private bool bReturning = false;

        public BulletBoomerang(Vector2 v2Location, int iType, Vector2 v2Direction, int iElementType)
        {
            int iLevel = MathHelper.Clamp(iType, 0, 4);

            HitChar = false;
            HitEnemy = true;
            Collide = false;
            BulletPower = 2 + iLevel;
            BulletLife = 2 + iLevel / 2;
            fSpeed = 9 + iLevel;

            Image = new Sprite(Game1.t2BulletsUser, v2Location, 64, 64, 0, 5 + iLevel / 2, .002511f);
            Image.FrameLast = 1;
            Image.FrameDelay = 4;
            Image.CollideWidth = 30 + iLevel * 4;
            Image.CollideHeight = 30 + iLevel * 4;
            Image.DepthScroll = false;
            Image.Origin = new Vector2(32, 32);
            Image.ActiveDist = 1;
            Image.Speed = fSpeed * v2Direction;
            Image.Collide = true;
            ElementType = iElementType;

            // Slows to a stop after about 25 updates.
            SpeedMod = -Image.Speed / 25f;

            if (Image.Speed.X > 0)
                Image.Effect = SpriteEffects.FlipHorizontally;
            else
                Image.Effect = SpriteEffects.None;
        }

        /// <summary>
        /// Spins; once it has stopped it heads for the character's middle, level space, and is
        /// gone on reaching it.
        /// </summary>
        public override void SpecialUpdate(Character chester)
        {
            Image.Rotation += 0.4f;

            if (!bReturning)
            {
                Image.Speed += SpeedMod;
                if (Vector2.Dot(Image.Speed, SpeedMod) >= 0)
                    bReturning = true;
            }
            else
            {
                Vector2 v2Home = chester.Image.Location - Global.levelOffset + new Vector2(20, 20) - Image.Location;
                if (v2Home.Length() <= fSpeed)
                    Image.Active = false;
                else
                    Image.Speed = Vector2.Normalize(v2Home) * fSpeed;
            }
        }
    }
}
