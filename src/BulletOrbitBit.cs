/*
 * Adds an orbiting shield bit that also fires shots of its own. Each time the character's Attacked
 * flag turns on, it spends one ammo to spawn a bullet through Game1.AddBullets, and ammo refills
 * by one every iAmmoDelay frames. A small bar sprite under the bit shows the ammo by its width.
 * The bullet level picks the frame, ammo capacity, refill delay, fired bullet type and BulletLife.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    public class BulletOrbitBit : BulletOrbit
    {
        int iAmmo;
        int iAmmoMax;
        int iAmmoDelay;
        int iCounter = 0;
        int iBulletType;
        /// <summary>
        /// Latches after a shot so that one held attack fires once; it is cleared when Attacked
        /// goes false.
        /// </summary>
        bool bDisable = false;
        Sprite spAmmo = null;

        public BulletOrbitBit(Vector2 location, int bulletLevel, int iElementType)
            : base(location)
        {
            int y;
            int x;

            if (bulletLevel == 1)
            {
                y = 1; x = 13;
                iAmmo = 1; iAmmoMax = 1; iAmmoDelay = 180; iBulletType = 3; BulletLife = 1;
            }
            else if (bulletLevel == 2)
            {
                y = 1; x = 14;
                iAmmo = 3; iAmmoMax = 3; iAmmoDelay = 180; iBulletType = 21; BulletLife = 2;
            }
            else if (bulletLevel == 3)
            {
                y = 1; x = 15;
                iAmmo = 3; iAmmoMax = 3; iAmmoDelay = 120; iBulletType = 22; BulletLife = 2;
            }
            else if (bulletLevel == 4)
            {
                y = 2; x = 14;
                iAmmo = 4; iAmmoMax = 4; iAmmoDelay = 120; iBulletType = 23; BulletLife = 3;
            }
            else
            {
                y = 2; x = 13;
                iAmmo = 3; iAmmoMax = 3; iAmmoDelay = 30; iBulletType = 24; BulletLife = 4;
            }

            Image = new Sprite(Game1.t2BulletsUser, location, 64, 64, x, y, 0.002512f);
            Image.FrameLast = 2;
            Image.FrameDelay = 5;
            Image.CollideWidth = 20;
            Image.CollideHeight = 20;
            Image.DepthScroll = false;
            Image.Origin = Vector2.Zero;
            Image.Collide = true;

            ElementType = iElementType;
            Image.Speed = Vector2.Zero;
            OrbitDelay = 1;

            spAmmo = new Sprite(Game1.t2BulletsUser, location, 64, 32, 0, 14, 0.002511f);
            spAmmo.DepthScroll = false;
            spAmmo.FrameWidth = 47;

            // Shield makes the base collision logic absorb enemy bullets at the cost of
            // BulletLife. So a level 4 bit, with life 3, survives two such hits and dies on the
            // third.
            Shield = true;
        }

        public override void SpecialUpdate(Character chester)
        {
            iCounter++;
            if (chester.Attacked && iAmmo > 0 && !bDisable)
            {
                bDisable = true;
                SoundMan.PlaySound(1, "chester_bitLazer");

                int iDir;
                // An unflipped bit fires in direction 1; a mirrored bit fires in direction 3.
                if (Image.Effect == SpriteEffects.None)
                    iDir = 1;
                else
                    iDir = 3;

                Game1.AddBullets(true, iBulletType, iDir, Image.Location + Image.Offset, Vector2.Zero, ElementType);
            
                iAmmo--;
                // Bar width is 20 plus 27 times the ammo fraction. With a maximum of 3, two rounds
                // give 38 and none gives 20, while a full load gives the 47 set in the
                // constructor.
                spAmmo.FrameWidth = (int)(((float)iAmmo / iAmmoMax) * 27f + 20);
            }
            else if (!chester.Attacked)
                bDisable = false;

            if (iCounter % iAmmoDelay == 0 && iAmmo < iAmmoMax)
            {
                iAmmo++;
                SoundMan.PlaySound(1, "ammoUp");
                spAmmo.FrameWidth = (int)(((float)iAmmo / iAmmoMax) * 27f + 20);
            }

            base.SpecialUpdate(chester);
            // This is set after base.SpecialUpdate has moved the bit, so the bar follows this
            // frame's position.
            spAmmo.Location = Image.Location + new Vector2(32, 57);
        }

        public override void Die(Vector2 v2Location)
        {
            SoundMan.PlaySound(1, "chester_bitDie");
            base.Die(v2Location);
        }

        public override void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {
            spAmmo.Draw(spriteBatch, Color.White);

            base.Draw(spriteBatch);
        }

    }
}
