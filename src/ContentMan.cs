/*
 * Loads two fonts and two menu textures into static arrays, hands them out by index, and draws
 * text with a one-pixel outline. Load must run before getFont, getSheet or random are used,
 * because the arrays and the Random are only created there and stay null until then.
 */
using System;
using System.Text;
 
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
 
namespace ChesterClean
{
    /// <summary>
    /// Used for content (fonts) in the unlock menu
    /// </summary>
    static class ContentMan
    {
        /// <summary>
        /// Index 0 is fontUnlockBody and index 1 is fontUnlockHead; any other index throws.
        /// </summary>
        private static SpriteFont[] arFonts;
        /// <summary>
        /// Index 0 is Menu/menu and index 1 is Menu/menuBg.
        /// </summary>
        private static Texture2D[] arSheets;

        public static void Load(ContentManager content)
        {
            arFonts = new SpriteFont[2];
            arFonts[0] = content.Load<SpriteFont>("fontUnlockBody");
            arFonts[1] = content.Load<SpriteFont>("fontUnlockHead");

            arSheets = new Texture2D[2];
            arSheets[0] = content.Load<Texture2D>("Menu//menu");
            arSheets[1] = content.Load<Texture2D>("Menu//menuBg");
            random = new Random();
        }

        public static SpriteFont getFont(int iIndex)
        {
            return arFonts[iIndex];
        }

        public static Texture2D getSheet(int iIndex)
        {
            return arSheets[iIndex];
        }



        //Used for drawing the check marks when the player has unlocked a level
        public static Random random;



        //Draw a string with an outline
        public static void DrawString(SpriteBatch spriteBatch, SpriteFont spriteFont, StringBuilder str, Vector2 v2Location, Color colText, Color colOutline, float fScale)
        {
            // The text is drawn at depth .5, and four outline copies, each shifted one pixel
            // diagonally, at .51, so a depth-sorted batch orders the outline apart from the text.
            spriteBatch.DrawString(spriteFont, str, v2Location, colText, 0f, Vector2.Zero, fScale, SpriteEffects.None, .5f);
            spriteBatch.DrawString(spriteFont, str, v2Location + new Vector2(1, -1), colOutline, 0f, Vector2.Zero, fScale, SpriteEffects.None, .51f);
            spriteBatch.DrawString(spriteFont, str, v2Location + new Vector2(-1, -1), colOutline, 0f, Vector2.Zero, fScale, SpriteEffects.None, .51f);
            spriteBatch.DrawString(spriteFont, str, v2Location + new Vector2(1, 1), colOutline, 0f, Vector2.Zero, fScale, SpriteEffects.None, .51f);
            spriteBatch.DrawString(spriteFont, str, v2Location + new Vector2(-1, 1), colOutline, 0f, Vector2.Zero, fScale, SpriteEffects.None, .51f);
            
        }
    }
}
