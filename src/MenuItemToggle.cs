using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    /// <summary>
    /// Entry for a SettingBool. Activating it toggles the setting through the base MenuItem; the
    /// entry only adds the ON/OFF display.
    /// </summary>
    class MenuItemToggle : MenuItem
    {
        public MenuItemToggle(StringBuilder sbName, StringBuilder sbDesc, int iSettingId)
            : base(iSettingId, sbName, sbDesc)
        {
        }

        public override void Draw(SpriteBatch spriteBatch, int iNumber, bool bSelected)
        {
            StringBuilder sb;
            if ((bool)Global.dictSettings[iSettingId].GetValue())
                sb = new StringBuilder("ON");
            else
                sb = new StringBuilder("OFF");

            // Drawn in the same column as the key names of the keybind entries.
            ContentMan.DrawString(spriteBatch, ContentMan.getFont(0), sb, new Vector2(750, 220 + iNumber * 50), Color.White, Color.Black, 1f);

            base.Draw(spriteBatch, iNumber, bSelected);
        }
    }
}
