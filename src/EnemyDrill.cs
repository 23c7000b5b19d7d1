using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Chester;

namespace ChesterClean
{
    public class EnemyDrill : Enemy
    {
        #region Variables
        private float fActionTime = 2;
        private float fTimeOffset = 0;
        private float fOnAt = 0;
        #endregion

        #region Constructors
        public EnemyDrill(Vector2 v2Location, float timeOffset)
            : base(v2Location)
        {
            iBstPage = 46;
            Type = "drill";
            ElementType = 1;
            Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 0, 8, 0.0025f);
            Image.Collide = true;
            Image.CollideHeight = 32;
            Image.CollideWidth = 32;
            Image.Origin = Vector2.Zero;
            Image.Speed = new Vector2(0, 0);
            iLife = 1;
            iStartLife = 1;
            Image.ActiveDist = 0;
            Power = 2;
            Invincible = true;
            fTimeOffset = timeOffset;

            SetRaveColor();
        }
        #endregion

        #region Methods
        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            // The modulo window is one frame long at each multiple of fActionTime * fSpawnRate,
            // and the offset lets drills sharing a period fire out of step.
            if (!Image.Collide && (gameTime.TotalGameTime.TotalSeconds + fTimeOffset) % (fActionTime * Global.fSpawnRate) < gameTime.ElapsedGameTime.TotalSeconds && Image.Active) //on the off cycle, turn on the drill and start the on delay
            {
                //turn on collisions and the drill animation
                Image.CurrentFrame = 0;
                Image.CurrentRow = 8;
                Image.FrameFirst = 2;
                Image.FrameLast = 5;
                Image.CollideHeight = 32;
                Image.CollideWidth = 32;
                Image.Collide = true;

                // The on phase lasts 0.75 seconds from this time, whatever the cycle length.
                fOnAt = (float)gameTime.TotalGameTime.TotalSeconds; //store the current time
            }
            else if (Image.Collide && gameTime.TotalGameTime.TotalSeconds > fOnAt + 0.75f) //on the on cycle, turn off the drill once the on delay has passed
            {
                //turn off collisions and drill animation
                Image.CurrentFrame = 6;
                Image.CurrentRow = 8;
                Image.FrameFirst = 8;
                Image.FrameLast = 8;
                // Zero-size collision boxes plus the Collide flag make the off drill harmless.
                Image.CollideHeight = 0;
                Image.CollideWidth = 0;
                Image.Collide = false;
            }
        }
        #endregion
    }
}
