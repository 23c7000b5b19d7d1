/*
 * A stationary, invincible fire enemy that faces one of four ways and, once per clock period,
 * calls Game1.AddBullets to spawn a flame bullet in front of its nozzle. The constructor turns the
 * direction code into a type name, a sprite flip or rotation and an origin. SpecialUpdate reads
 * the same code again to pick the flame's unit vector, so the two mappings must be changed
 * together.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Chester;

namespace ChesterClean
{
    public class EnemyFlamethrower : Enemy
    {
        #region Variables
        private int iDirection;
        private float fActionTime = 2;
        private float fTimeOffset = 0;
        #endregion
        #region Constructors
        public EnemyFlamethrower(Vector2 v2Location, int direction, float timeOffset)
            : base(v2Location)
        {
            iBstPage = 44;
            Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 4, 2, 0.0025f);
            Image.Collide = true;
            Image.CollideHeight = 64;
            Image.CollideWidth = 32;
            Image.CenterCol = false;
            Image.Origin = new Vector2(0, 32);
            Image.Speed = new Vector2(0, 0);
            Image.FrameLast = 6;
            iLife = 5;
            iStartLife = 5;
            fTimeOffset = timeOffset;
            ElementType = 1;
            Power = 1;
            Invincible = true;
            Image.ActiveDist = 0;

            iDirection = direction;
            // Direction codes: 1 faces right by mirroring the sprite, 2 and 0 rotate it about a
            // quarter turn (1.58 rad) down or up with the origin moved to the matching corner, and
            // any other value keeps the unflipped left-facing sprite.
            if (iDirection == 1) //sets direction and releveant variables
            {
                Type = "flamethrowerRight";
                Image.Effect = SpriteEffects.FlipHorizontally;
                Image.Origin = Vector2.Zero;
            }
            else if (iDirection == 2)
            {
                Type = "flamethrowerDown";
                Image.Rotation = -1.58f;
                Image.Origin = new Vector2(64, 0);
            }
            else if (iDirection == 0)
            {
                Type = "flamethrowerUp";
                Image.Rotation = 1.58f;
                Image.Origin = new Vector2(0, 64);
            }
            else
            {
                Type = "flamethrowerLeft";
                Image.Origin = Vector2.Zero;
            }

            SetRaveColor();
        }
        #endregion
        #region Methods
        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            // Uses the same one-frame clock window as the drill.
            if ((gameTime.TotalGameTime.TotalSeconds + fTimeOffset) % (fActionTime * Global.fSpawnRate) < gameTime.ElapsedGameTime.TotalSeconds) //shoots bullets at a stable clock
            {
                Vector2 v2DirFlame;
                // The flame's root sits 14 px into the nozzle, 8 px across from its middle, and
                // the column runs out along v2DirFlame.
                if (iDirection == 3) //generates the right flame direction
                    v2DirFlame = new Vector2(-1, 0);
                else if (iDirection == 1)
                    v2DirFlame = new Vector2(1, 0);
                else if (iDirection == 2)
                    v2DirFlame = new Vector2(0, 1);
                else
                    v2DirFlame = new Vector2(0, -1);
                // Worked example for a right-facing flamethrower at location L with zero offset:
                // the frame centre is L + (32,32), the run adds (146,0), and the perpendicular
                // (dir.Y, -dir.X) * 8 adds (0,-8), so the flame spawns at L + (178,24).
                Game1.AddBullets(false, 3, 0, Image.Location + Image.Offset + new Vector2(32, 32) + v2DirFlame * 146 + new Vector2(v2DirFlame.Y, -v2DirFlame.X) * 8, v2DirFlame, ElementType);
            }
        }
        #endregion
    }
}
