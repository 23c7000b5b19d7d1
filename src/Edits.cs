using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

//used for editing within the game
namespace ChesterClean
{
    public class Edits
    {
        //lists for easy removal
        private static List<Bullet> bullets = Game1.bulletsUser;
        private static List<Platform> platforms = Game1.platforms;
        private static List<Sprite> sprites = Game1.sprites;
        private static List<Enemy> enemies = Game1.enemies;
        private static List<Item> items = Game1.items;
        private static List<EnemyTrigger> enemyTriggers = Game1.enemyTriggers;
        public static int iShadeXStart = 0;
        public static int iShadeXEnd = 0;
        public static int iShadeYStart = 0;
        public static int iShadeYEnd = 0;

        //adds shading in editor
        public static Rectangle AddShade()
        {
            Rectangle newRect;
            int temp;

            MouseState mouseState = Mouse.GetState();
            // Zero doubles as the "no start placed" marker, so a drag that begins exactly at
            // screen x 0 is read as unstarted and restarts on the next call.
            if (iShadeXStart != 0) //if the start of a rectangle was placed down
            {
                if (mouseState.LeftButton == ButtonState.Pressed) //if mouse is still being held down
                {
                    iShadeXEnd = mouseState.X;
                    iShadeYEnd = mouseState.Y;
                }
            }
            else //if this is the start of the rectangle
            {
                iShadeXStart = mouseState.X;
                iShadeYStart = mouseState.Y;
            }

            //if the end of a rectangle was placed down, autocreate a rectangle
            if (iShadeXEnd != 0)
            {
                //correcting negative rectangles
                if (iShadeXStart > iShadeXEnd)
                {
                    temp = iShadeXStart;
                    iShadeXStart = iShadeXEnd;
                    iShadeXEnd = temp;
                }
                if (iShadeYStart > iShadeYEnd)
                {
                    temp = iShadeYStart;
                    iShadeYStart = iShadeYEnd;
                    iShadeYEnd = temp;
                }
                //creation and reseting of temp shading rectangle variable
                newRect = new Rectangle(iShadeXStart, iShadeYStart, iShadeXEnd - iShadeXStart, iShadeYEnd - iShadeYStart);
                // All four values go back to zero so the next call begins a new rectangle.
                iShadeXStart = 0;
                iShadeXEnd = 0;
                iShadeYStart = 0;
                iShadeYEnd = 0;
                return newRect;
            }
            else
                return new Rectangle(0, 0, 0, 0); //an empty rectangle
        }

        //removes the selected objects; an index outside its list (-1 for none) removes nothing
        public static void RemoveSelected(int iPlat, int iSprite, int iItem, int iEnemy)
        {
            if (iPlat >= 0 && iPlat < platforms.Count)
            {
                platforms.RemoveAt(iPlat);
                //the platforms after it move down a place, and so do their sprites' numbers
                for (int i = iPlat; i < platforms.Count; i++)
                    platforms[i].UpdateSpritePlat();
            }
            if (iSprite >= 0 && iSprite < sprites.Count)
                sprites.RemoveAt(iSprite);
            if (iItem >= 0 && iItem < items.Count)
                items.RemoveAt(iItem);
            if (iEnemy >= 0 && iEnemy < enemies.Count)
                enemies.RemoveAt(iEnemy);
        }

        //makes buffer for editing
        public static void MouseBuffer(Character chester)
        {
            Vector2 mouse = Vector2.Zero;
            MouseState mouseState = Mouse.GetState();

            //gets mouse state
            mouse.X = mouseState.X;
            mouse.Y = mouseState.Y;
            //variables for the buffer size
            int speed = 5000;
            Vector2 newPos = new Vector2(0, 0);
            int bufferEffect;
            //checks the four edges for mouse near-ness
            if (1280 - mouse.X < 100)
            {
                speed = (int)((100 - (1280 - mouse.X)) / 5);
                bufferEffect = 100 - (1280 - (int)(mouse.X));
                // bufferEffect is the raw distance into the band, so the speed cap always wins,
                // giving at most 20 per call right at the edge.
                if (bufferEffect > speed)
                    bufferEffect = speed;
                Game1.scrollX -= bufferEffect;
                newPos.X = -bufferEffect;
            }
            else if (mouse.X < 100)
            {
                speed = (int)((100 - mouse.X) / 5);
                bufferEffect = 100 - (int)(mouse.X);
                if (bufferEffect > speed)
                    bufferEffect = speed;
                Game1.scrollX += bufferEffect;
                newPos.X = bufferEffect;
            }

            if (mouse.Y < 100)
            {
                speed = (int)((100 - mouse.Y) / 5);
                bufferEffect = 100 - (int)(mouse.Y);
                if (bufferEffect > speed)
                    bufferEffect = speed;
                Game1.scrollY -= bufferEffect;
                newPos.Y = bufferEffect;
            }
            else if (720 - mouse.Y < 100)
            {
                speed = (int)((100 - (720 - mouse.Y)) / 5);
                bufferEffect = 100 - (720 - (int)(mouse.Y));
                if (bufferEffect > speed)
                    bufferEffect = speed;
                Game1.scrollY += bufferEffect;
                newPos.Y = -bufferEffect;
            }

            // The character, a half-placed shade start and the level offset all move by the same
            // amount, so they stay in place relative to the scrolled level.
            chester.Image.Location += newPos;
            // An unplaced start stays at zero so it is not mistaken for a placed one.
            if (iShadeXStart != 0)
                iShadeXStart += (int)newPos.X;
            if (iShadeYStart != 0)
                iShadeYStart += (int)newPos.Y;
            mouse += newPos;

            Global.levelOffset += newPos;
        }
    }
}
