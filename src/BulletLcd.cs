/*
 * Builds a user bullet whose sprite moves in jumps. The constructor sets NormalMove false so the
 * base update never calls Image.Update, and SpecialUpdate calls it only on every 20th frame, with
 * a blip sound. Only type 0 is configured; other types keep the zero defaults for size, frames and
 * speed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    public class BulletLcd : Bullet
    {
        int iDelay = 20;
        /// <summary>
        /// This counter is separate from the base class's private counter and paces the stepped
        /// updates.
        /// </summary>
        int iCounter = 0;

        public BulletLcd(Vector2 location, int type, Vector2 v2Direction, int iElementType)
        {
            // defaults
            int row = 0;
            int first = 0;
            int last = 0;
            int delay = 0;

            int width = 0;
            int height = 0;

            int collideWidth = 0;
            int collideHeight = 0;

            int speed = 0;

            // texture
            Texture2D texture = Game1.t2Bullets;

            // property defaults
            float rotation = 0f;
            Vector2 origin = Vector2.Zero;
            float activeDist = 0f;


            NormalMove = false;

            // Pulse Shot
            switch (type)
            {
                case 0: //Pulse Shot
                    BulletPower = 5;

                    first = 13;
                    last = 13;

                    row = 0;
                    delay = 4;

                    width = 64;
                    height = 64;

                    collideWidth = 45;
                    collideHeight = 30;

                    // This is multiplied by the direction vector, so a unit direction (1, 0) gives
                    // a speed of (80, 0).
                    speed = 80;

                    HitChar = false;
                    HitEnemy = true;

                    texture = Game1.t2BulletsUser;

                    // The rotation origin is the centre of the 64x64 frame, (32, 32).
                    origin = new Vector2(width / 2, height / 2);

                    break;
                default:
                    break;
            }


            Image = new Sprite(texture, location, width, height, first, row, 0.002511f);

            Image.FrameLast = last;
            Image.FrameDelay = delay;
            Image.CollideWidth = collideWidth;
            Image.CollideHeight = collideHeight;
            Image.DepthScroll = false;
            Image.Rotation = rotation;
            Image.Origin = origin;
            Image.ActiveDist = activeDist;
            Image.Collide = true;
            Image.Speed = speed * v2Direction;
            ElementType = iElementType;


            // Bullets moving right are mirrored; type 4 is excluded from the flip.
            if (Image.Speed.X > 0 && type != 4)
                Image.Effect = SpriteEffects.FlipHorizontally;
            else
                Image.Effect = SpriteEffects.None;
        }

        public override void SpecialUpdate(Character chester)
        {
            iCounter++;

            // With iDelay 20, the sprite updates on this bullet's frames 20, 40, 60 and so on.
            if (iCounter % iDelay == 0)
            {
                Image.Update();
                SoundMan.PlaySound(1, "chester_lcdBlip");
            }

            base.SpecialUpdate(chester);
        }
    }
}
