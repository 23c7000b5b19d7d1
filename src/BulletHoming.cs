/*
 * Builds an enemy bullet in one of three setups chosen by type, then steers it toward the
 * character on every update by nudging its speed along one axis. The constructor fixes the sprite,
 * hit box, launch speed, nudge size and homing axis. SpecialUpdate reads only those fields and the
 * character's position, then adds the nudge to the sprite's speed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    public class BulletHoming : Bullet
    {
        /// <summary>
        /// Reused on each update; only the homing axis is ever written, so the other component
        /// stays zero and that axis keeps its launch speed.
        /// </summary>
        private Vector2 v2SpeedMod = Vector2.Zero;
        private bool bHomeX, bHomeY;
        private float fHomingPower;

        public BulletHoming(Vector2 location, int type, Vector2 v2Direction, int iElementType)
        {
            HitEnemy = false;

            // Type 1 homes vertically; type 2 and every other value home horizontally, with launch
            // speeds of 13, 5 and 10 times the direction.
            if (type == 1)
            {
                BulletPower = 3;
                Image = new Sprite(Game1.t2Bullets, location, 64, 32, 0, 3, 0.002511f);
                Image.CollideWidth = 35; Image.CollideHeight = 18;
                Image.FrameLast = 1;
                Image.DepthScroll = false;
                Image.Origin = Vector2.Zero;
                Image.Speed = 13 * v2Direction;

                fHomingPower = 0.10f;

                bHomeY = true;
                bHomeX = false;
            }
            else if (type == 2)
            {
                BulletPower = 3;
                Image = new Sprite(Game1.t2Bullets, location, 64, 64, 4, 2, 0.002511f);
                Image.CollideWidth = 18; Image.CollideHeight = 18;
                Image.FrameLast = 5;
                Image.DepthScroll = false;
                Image.Origin = Vector2.Zero;
                Image.Speed = 5 * v2Direction;

                fHomingPower = 0.15f;

                bHomeY = false;
                bHomeX = true;
            }
            else
            {
                BulletPower = 3;
                Image = new Sprite(Game1.t2Bullets, location, 64, 64, 5, 1, 0.002511f);
                Image.CollideWidth = 45; Image.CollideHeight = 45;
                Image.FrameLast = 6;
                Image.DepthScroll = false;
                Image.Origin = Vector2.Zero;
                Image.Speed = 10 * v2Direction;

                fHomingPower = 0.23f;

                bHomeY = false;
                bHomeX = true;
            }
            ElementType = iElementType;
            Image.Collide = true;

            // Facing is set once from the launch direction, and SpecialUpdate never changes it,
            // even if horizontal homing turns the bullet around.
            if (Image.Speed.X > 0) Image.Effect = SpriteEffects.FlipHorizontally;
            else Image.Effect = SpriteEffects.None;
        }

        public override void SpecialUpdate(Character chester)
        {
            if (bHomeY)
            {
                // Compares a point 32 px into the bullet, shifted by the level offset, with a
                // point 53 px into the character's sprite.
                if (Image.Location.Y + 32 + Global.levelOffset.Y < chester.Image.Location.Y + 53)
                    v2SpeedMod.Y = fHomingPower;
                else
                    v2SpeedMod.Y = -fHomingPower;
            }

            if (bHomeX)
            {
                if (Image.Location.X + 32 + Global.levelOffset.X < chester.Image.Location.X + 53)
                    v2SpeedMod.X = fHomingPower;
                else
                    v2SpeedMod.X = -fHomingPower;
            }

            // The nudge acts as acceleration, not velocity, so speed keeps building until the
            // bullet passes the target and the sign flips; with type 1, ten updates below the
            // target add 1.0 to the vertical speed.
            Image.Speed += v2SpeedMod;
        }
    }
}
