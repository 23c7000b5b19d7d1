/*
 * Creates an orbiting object that does no damage and has a zero-size hit box, but slows enemies by
 * writing its slowdown value into the shared Game1.iEnemySlowdown on every update while alive. The
 * level picks the sprite frames, slowdown and lifetime. Each update counts life down, plays a
 * ticking sound and then defers to BulletOrbit, and Die plays a closing sound before the base
 * cleanup.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    public class BulletOrbitMime : BulletOrbit
    {

        private int iSlowdownValue;
        private int iCounter = 0;

        public BulletOrbitMime(Vector2 location, int level, int iElementType)
            : base(location)
        {
            int iRow, iFrame, iLastFrame;

            // Levels outside 1 to 4 take the last branch; BulletLife is counted in updates, so
            // level 1 lasts 120.
            if (level == 1) { iRow = 3; iFrame = 9; iLastFrame = 14; iSlowdownValue = 2;  BulletLife = 2 * 60;}
            else if (level == 2) { iRow = 2; iFrame = 15; iLastFrame = 15; iSlowdownValue = 2; BulletLife = 3*60; }
            else if (level == 3) { iRow = 4; iFrame = 0; iLastFrame = 5; iSlowdownValue = 2; BulletLife = 4 * 60; }
            else if (level == 4) { iRow = 3; iFrame = 15; iLastFrame = 15; iSlowdownValue = 3; BulletLife = 4 * 60; }
            else { iRow = 4; iFrame = 6;  iLastFrame = 11; iSlowdownValue = 3; BulletLife = 5 * 60; }
            ElementType = iElementType;
            
            Image = new Sprite(Game1.t2BulletsUser, location, 64, 64, iFrame, iRow, 0.002511f);
            Image.FrameLast = iLastFrame;
            Image.FrameDelay = 5;
            Image.CollideWidth = 0; Image.CollideHeight = 0;
            Image.DepthScroll = false;
            Image.Origin = Vector2.Zero;
            Image.Collide = true;
            Image.Speed = Vector2.Zero;

            BulletPower = 0;
            OrbitDelay = 1;

        }

        public override void SpecialUpdate(Character chester)
        {
            BulletLife -= 1;
            Game1.iEnemySlowdown = iSlowdownValue;

            iCounter++;
            // Ticks every 30 updates, and every 10 once fewer than 60 updates of life remain; at
            // level 1, the update where iCounter reaches 70 leaves BulletLife at 50, so it ticks.
            if (iCounter % 30 == 0 || (BulletLife < 1 * 60 && iCounter % 10 == 0))
                SoundMan.PlaySound(1, "chester_clockTick");

            base.SpecialUpdate(chester);
        }

        public override void Die(Vector2 v2Location)
        {
            SoundMan.PlaySound(1, "chester_clockOff");
            base.Die(v2Location);
        }
    }
}
