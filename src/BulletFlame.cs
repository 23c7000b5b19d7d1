/*
 * A flame column bullet that lasts a fixed number of updates. It is turned to face its launch
 * direction, uses a tall or wide collision box to match, and is marked not destroyable. While
 * alive it spawns effect 14 near the column's tip every third update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    public class BulletFlame : Bullet
    {
        /// <summary>
        /// Counts down once per SpecialUpdate, so starting from 60 the column stays active for 60
        /// updates.
        /// </summary>
        int iFlameLife = 60;

        public BulletFlame(Vector2 location, Vector2 v2Direction, int iElementType)
        {
            Image = new Sprite(Game1.t2Bullets, location, 128, 256, 0, 1, .002511f);
            Image.FrameLast = 3;
            Image.FrameDelay = 5;
            Image.CollideWidth = 30;
            Image.CollideHeight = 240;
            Image.DepthScroll = false;
            // The column stands upright about its centre and is turned to point along
            // v2Direction; lying across, its box lies across too.
            Image.Rotation = (float)System.Math.Atan2(v2Direction.X, -v2Direction.Y);
            // Any nonzero X in the direction swaps the box to 240 by 30. A sideways or diagonal
            // flame therefore collides as a wide strip.
            if (v2Direction.X != 0)
            {
                Image.CollideWidth = 240;
                Image.CollideHeight = 30;
            }

            ElementType = iElementType;
            Destroyable = false;
            BulletPower = 3;
            Collide = false;

            if (Image.Speed.X > 0)
                Image.Effect = SpriteEffects.FlipHorizontally;
            else
                Image.Effect = SpriteEffects.None;

            HitEnemy = false;

            Image.Collide = true;
        }
        public override void SpecialUpdate(Character chester)
        {
            iFlameLife--;
            if (iFlameLife <= 0)
                Image.Active = false;

            // This fires on lives 57, 54 and so on down to 0, giving 20 effects in all. The (10,
            // -83) offset is turned by the sprite's rotation, so the effects follow the column's
            // direction.
            if (iFlameLife % 3 == 0)
            {
                Game1.AddEffect(14, Image.Location + Vector2.Transform(new Vector2(10, -83), Matrix.CreateRotationZ(Image.Rotation)));
            }
        }

    }
}
