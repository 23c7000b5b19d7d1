/*
 * Defines menu entries that draw their name in a vertical list, show a description when selected,
 * and activate on confirm input. The base class sends activation to a setting in
 * Global.dictSettings chosen by id. MenuItemLevel instead switches GameStateMenu.ActiveMenu and
 * passes id -1, so no setting is touched.
 */
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChesterClean
{
    abstract class MenuItem
    {
        protected int iSettingId;
        protected StringBuilder sbName;
        protected StringBuilder sbDesc;
        protected float fScale;

        public MenuItem(int iSettingId, StringBuilder sbName, StringBuilder sbDesc, float fScale)
        {
            this.iSettingId = iSettingId;
            this.sbName = sbName;
            this.sbDesc = sbDesc;
            this.fScale = fScale;
        }
        /// <summary>
        /// Same as the other constructor but with a scale of 1.
        /// </summary>
        public MenuItem(int iSettingId, StringBuilder sbName, StringBuilder sbDesc)
        {
            this.iSettingId = iSettingId;
            this.sbName = sbName;
            this.sbDesc = sbDesc;
            this.fScale = 1f;
        }
        /// <summary>
        /// Rows are spaced 50 pixels apart from y = 220, so item 2 draws at (250, 320). Only the
        /// selected item shows its description, at (275, 125) with scale .8; unselected names are
        /// drawn in near-black.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch, int iNumber, bool bSelected)
        {
            if (bSelected)
            {
                ContentMan.DrawString(spriteBatch, ContentMan.getFont(0), sbName, new Vector2(250, 220 + iNumber * 50),
                    Color.White, Color.Black, fScale);
                ContentMan.DrawString(spriteBatch, ContentMan.getFont(0), sbDesc, new Vector2(275, 125),
                    Color.White, Color.Black, .8f);
            }
            else
                ContentMan.DrawString(spriteBatch, ContentMan.getFont(0), sbName, new Vector2(250, 220 + iNumber * 50),
                    new Color(15, 15, 15), Color.Black, fScale);
        }
        public virtual void Update(ContInput contInput)
        {
            // A press of A, Start or LeftClick activates the item.
            if (contInput.Press("A") || contInput.Press("Start") || contInput.Press("LeftClick"))Activate(contInput);
        }
        public virtual void Activate(ContInput contInput)
        {
            // -1 marks an item with no setting; any other id is looked up in Global.dictSettings.
            if (iSettingId != -1) Global.dictSettings[iSettingId].UpdateSetting(contInput);
        }
    }
    class MenuItemLevel : MenuItem
    {
        private int iDestMenu;
        public MenuItemLevel(StringBuilder sbName, StringBuilder sbDesc, int iDestMenu)
            : base(-1, sbName, sbDesc)
        {
            this.iDestMenu = iDestMenu;
        }
        public override void Activate(ContInput contInput)
        {
            // Switches menus first. The base call then does nothing, because the constructor
            // passed -1 as the setting id.
            GameStateMenu.ActiveMenu = iDestMenu;
            base.Activate(contInput);
        }
    }
}
