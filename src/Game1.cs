using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO.IsolatedStorage;
using EasyStorage;

namespace ChesterClean
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        public static RenderTarget2D renderTarget;
        public static Texture2D t2Items;

        public static List<Item> items;

        protected override void UnloadContent()
        {
            if (renderTarget != null)
            {
                // Nulling the field after Dispose keeps a second unload from disposing the same
                // target again; if Dispose throws, the catch swallows it and the field keeps the
                // old reference.
                try { renderTarget.Dispose(); renderTarget = null; }
                catch { }
            }
        }

        //items
        public static void AddItem(int iType, int iPlat, Vector2 v2Location)
        {
            // Every item shares the single t2Items texture, so it must be loaded before any item
            // is added.
            items.Add(new Item(v2Location, t2Items, iType, iPlat, "NA", true));
        }

        public static bool AddBullets(bool bUserBullet, int iType, int iDirection, Vector2 v2Location, Vector2 v2BulletDirection, int iElementType)
        {
            // Fires a count of one bullet; the other arguments pass through unchanged to the
            // overload that takes a count.
            return AddBullets(bUserBullet, iType, 1, iDirection, v2Location, v2BulletDirection, iElementType);
        }
    }
}
