/*
 * Makes a bullet that circles the player character instead of flying. SpecialUpdate steps an index
 * through the shared Global.lstOrbits table and places the sprite at the character's position plus
 * that table entry scaled by the radius. The base update calls SpecialUpdate every frame, so the
 * position is rebuilt from the character each time.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;

namespace ChesterClean
{
    public class BulletOrbit : Bullet
    {
        private List<Vector2> lstOrbits;

        private int iOrbitCounter;
        private int iCurrentOrbit;
        private int iOrbitDelay; // delay between orbit slots
        private int iOrbitIncrease; // increase in orbit when orbiting
        private float fRadius; // radius of orbit

        #region Properties

        public int OrbitDelay { get { return iOrbitDelay; } set { iOrbitDelay = value; } }
        public int CurrentOrbit { get { return iCurrentOrbit; } set { iCurrentOrbit = value; } }
        public int OrbitIncrease { get { return iOrbitIncrease; } set { iOrbitIncrease = value; } }
        public float Radius { get { return fRadius; } set { fRadius = value; } }

        #endregion

        public BulletOrbit(Vector2 location)
        {
            // The shared table is referenced, not copied. The index reaches 335 when OrbitIncrease
            // is 1, so the table needs at least 336 entries.
            lstOrbits = Global.lstOrbits;

            iOrbitCounter = 0;
            iCurrentOrbit = 0;
            iOrbitDelay = 1;
            iOrbitIncrease = 1;
            fRadius = 100f;

            Image = new Sprite(Game1.t2Bullets, location, 64, 64, 0, 0, 0.002511f);
            Image.FrameLast = 3;
            Image.FrameDelay = 5;
            Image.CollideWidth = 20;
            Image.CollideHeight = 20;
            Image.DepthScroll = false;
            Image.Origin = Vector2.Zero;
            Collide = false;
            Image.Speed = Vector2.Zero;
            Image.Collide = true;
        }

        public override void SpecialUpdate(Character chester)
        {
            iOrbitCounter++;

            if (iOrbitCounter % iOrbitDelay == 0)
            {
                iCurrentOrbit += iOrbitIncrease;
                // The index wraps to 0 rather than by remainder. For example, with OrbitIncrease 5
                // the index goes 330, 335, and then 340 becomes 0.
                if (iCurrentOrbit >= 336)
                    iCurrentOrbit = 0;
            }

            Image.Effect = chester.Image.Effect;
            Image.Location = chester.Image.Location + new Vector2(20, 20) - Global.levelOffset + (lstOrbits[iCurrentOrbit] * fRadius);
        }


    }
}
