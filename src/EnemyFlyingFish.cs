/*
 * Spawns a fish enemy with fixed stats that flies straight in one of four directions at a speed of
 * 8, scaled by Global.fEnemySpeed. The constructor sets everything, including a rotation for
 * vertical flight. SpecialUpdate adds no behaviour, so motion comes only from the speed set here.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChesterClean
{
    public class EnemyFlyingFish : Enemy
    {
        private int iDirection = 0;

        public EnemyFlyingFish(Vector2 v2Location, int direction)
            : base(v2Location)
        {
            iBstPage = 12;
            Exp = 2;
            iStartLife = 3;
            iLife = 3;
            Power = 2;
            Type = "flyingfish";
            ElementType = 1;
            Save = false;

            Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 8, 0, 0.0025f);
            Image.Collide = true;
            Image.CollideHeight = 55;
            Image.CollideWidth = 45;
            Image.Origin = Vector2.Zero;
            Image.FrameLast = 11;
            Image.FrameDelay = 8;

            iDirection = direction;
            Image.ActiveDist = 0;

            // Direction 1 goes right, 2 down, 0 up, and any other value left; only rightward
            // flight mirrors the sprite.
            if (iDirection == 1)
            {
                Image.Speed = new Vector2(8, 0);
                Image.Effect = SpriteEffects.FlipHorizontally;
                Image.Origin = Vector2.Zero;
            }
            else if (iDirection == 2)
            {
                Image.Speed = new Vector2(0, 8);
                // 1.58 is close to π/2 radians, a quarter turn; each vertical case pairs its turn
                // with the opposite corner as origin, so the turned 64 by 64 frame covers the same
                // square at Location.
                Image.Rotation = -1.58f;
                Image.Origin = new Vector2(64, 0);
            }
            else if (iDirection == 0)
            {
                Image.Speed = new Vector2(0, -8);
                Image.Rotation = 1.58f;
                Image.Origin = new Vector2(0, 64);
            }
            else
            {
                Image.Speed = new Vector2(-8, 0);
                Image.Origin = Vector2.Zero;
            }

            // With an fEnemySpeed of 1.5, the speed becomes 12 on the moving axis.
            Image.Speed *= Global.fEnemySpeed;
            SetRaveColor();
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
        }
    }
}
