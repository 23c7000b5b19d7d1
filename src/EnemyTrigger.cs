/*
 * A rectangle placed in level coordinates that spawns fly-by enemies while the character overlaps
 * it, at most once per SpawnDelay seconds. Update runs the overlap and timing test and calls
 * SpawnEnemy, and Draw shows the area as a tinted marker. Level positions become screen positions
 * by adding Global.levelOffset, and go back by subtracting it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ChesterClean;


namespace ChesterClean
{
    public class EnemyTrigger
    {
        private Rectangle rectLocation;
        public Rectangle Location
        {
            get { return rectLocation; }
            set { rectLocation = value; }
        }

        private int iEnemyType;
        public int EnemyType
        {
            get { return iEnemyType; }
            set { iEnemyType = value; }
        }

        private float fSpawnDelay;
        public float SpawnDelay
        {
            get { return fSpawnDelay; }
            set { fSpawnDelay = value; }
        }

        int iSpawnLoc = 0;
        public int SpawnLoc
        {
            get { return iSpawnLoc; }
            set { iSpawnLoc = value; }
        }

        /// <summary>
        /// Read from Game1.t2Enemies when each trigger is constructed, before the constructor body
        /// runs.
        /// </summary>
        Texture2D t2Enemy = Game1.t2Enemies["enemy"];

        public EnemyTrigger(Rectangle location, int enemyType, float spawnDelay, int spawnLoc)
        {
            rectLocation = location;
            iEnemyType = enemyType;
            fSpawnDelay = spawnDelay;
            iSpawnLoc = spawnLoc;
        }

        void SpawnEnemy()
        {
            Vector2 v2Spawn = Vector2.Zero;
            // Spawn location 0 picks a random height from 20 to 699 and a random side. The right
            // side gives a "flybyLeft" enemy at x 1290 and the left side a "flybyRight" enemy at x
            // -10, both moved into level coordinates by subtracting levelOffset.
            if (iSpawnLoc == 0)
            {
                System.Random r = new System.Random();
                v2Spawn.Y = r.Next(20, 700);
                if (r.Next(2) == 1)
                {
                    v2Spawn.X = 1280 + 10;
                    Game1.AddEnemy("flybyLeft", v2Spawn - Global.levelOffset, 0, false);
                }
                else
                {
                    v2Spawn.X = 0 - 10;
                    Game1.AddEnemy("flybyRight", v2Spawn - Global.levelOffset, 0, false);
                }
            }
            else if (iSpawnLoc == 5)
            {
                System.Random r = new System.Random();
                v2Spawn.Y = 0 - 128;
                v2Spawn.X = r.Next(0, 1280);
            }
        }

        public void Update(Character chester, GameTime gameTime)
        {
            // The stored rectangle is shifted by levelOffset into screen space before the test.
            // The modulo test holds only on the frame in which total time crosses a multiple of
            // the delay: with a delay of 2 and a 1/60 s frame, 4.01 % 2 = 0.01 is under 0.0167, so
            // it fires, while the next frame's 0.027 does not. A delay of 0 gives NaN, which never
            // compares less, so nothing spawns.
            if (new Rectangle(rectLocation.X + (int)Global.levelOffset.X, rectLocation.Y + (int)Global.levelOffset.Y, rectLocation.Width, rectLocation.Height).Intersects(chester.Image.BoundBox())
                && gameTime.TotalGameTime.TotalSeconds % fSpawnDelay < gameTime.ElapsedGameTime.TotalSeconds)
            {
                SpawnEnemy();
            }
        }

        public void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            // An ArgumentNullException from the draw call is swallowed, so the marker is just left
            // out that frame.
            try
            {
              spriteBatch.Draw(Game1.t2Lock, new Rectangle((int)(rectLocation.X + Global.levelOffset.X), (int)(rectLocation.Y + Global.levelOffset.Y), rectLocation.Width, rectLocation.Height), new Rectangle(0, 0, 5, 5), cOverlay, 0, Vector2.Zero, SpriteEffects.None, 0.5f);
            }
            catch (System.ArgumentNullException)
            {
            }
        }
    }
}
