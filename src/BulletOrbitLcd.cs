/*
 * Configures an orbiting shield bullet whose bullet level sets its frames, BulletLife and
 * BulletPower, and which plays a gear sound every 40 frames while it circles. It never harms the
 * character, and it absorbs enemy bullets through the Shield flag. Because Destroyable is false, a
 * character hit would not switch it off.
 */
using Microsoft.Xna.Framework;

namespace ChesterClean
{
    public class BulletOrbitLcd : BulletOrbit
    {
        Vector2 v2ShotOffset = Vector2.Zero;
        int iCounter = 0;

        public BulletOrbitLcd(Vector2 location, int iCurrentOrbit, int iBulletLevel, int iElementType)
            : base(location)
        {
            int iRow;
            int iFirst;
            int iLast;

            // Levels above 4, and levels below 1, both fall through to the last branch.
            if (iBulletLevel == 1)
            {
                iRow = 5; iFirst = 0; iLast = 4; BulletLife = 1; BulletPower = 1;
            }
            else if (iBulletLevel == 2)
            {
                iRow = 5; iFirst = 5; iLast = 9; BulletLife = 1; BulletPower = 2;
            }
            else if (iBulletLevel == 3)
            {
                iRow = 6; iFirst = 0; iLast = 9; BulletLife = 1; BulletPower = 3;
            }
            else if (iBulletLevel == 4)
            {
                iRow = 5; iFirst = 10; iLast = 14; BulletLife = 1; BulletPower = 4;
            }
            else
            {
                iRow = 6; iFirst = 10; iLast = 14; BulletLife = 2; BulletPower = 6;
            }

            Image = new Sprite(Game1.t2BulletsUser, location, 64, 64, iFirst, iRow, 0.002511f);
            Image.FrameLast = iLast;
            Image.FrameDelay = 5;
            Image.CollideWidth = 35;
            Image.CollideHeight = 35;
            Image.DepthScroll = false;
            Image.Origin = Vector2.Zero;
            Image.Collide = true;

            ElementType = iElementType;
            Radius = 70;
            HitChar = false;
            HitEnemy = true;
            Shield = true;

            Image.Speed = Vector2.Zero;
            // The starting slot lets several of these bullets begin at different points of the
            // same circle.
            CurrentOrbit = iCurrentOrbit;
            OrbitDelay = 1;
            // The orbit advances three table slots per frame, so with the wrap at 336 one
            // revolution takes 112 frames.
            OrbitIncrease = 3;
            Destroyable = false;
        }

        public override void SpecialUpdate(Character chester)
        {
            iCounter++;
            if (iCounter % 40 == 0)
                SoundMan.PlaySound(1, "chester_lcdGear");

            base.SpecialUpdate(chester);
        }
    }
}
