using System.Collections.Generic;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    /// <summary>
    /// Entry for a SettingList. The list steps on fresh left, right or A presses itself, so it is
    /// updated every frame while selected.
    /// </summary>
    class MenuItemList : MenuItem
    {
        public MenuItemList(StringBuilder sbName, StringBuilder sbDesc, int iSettingId)
            : base(iSettingId, sbName, sbDesc)
        {
        }

        public override void Draw(SpriteBatch spriteBatch, int iNumber, bool bSelected)
        {
            object oValue = Global.dictSettings[iSettingId].GetValue();
            StringBuilder sb;
            // A resolution pair is shown as "1280 x 720", like the old Display menu.
            if (oValue is KeyValuePair<int, int>)
            {
                KeyValuePair<int, int> resolution = (KeyValuePair<int, int>)oValue;
                sb = new StringBuilder(resolution.Key + " x " + resolution.Value);
            }
            else
                sb = new StringBuilder(oValue.ToString());

            ContentMan.DrawString(spriteBatch, ContentMan.getFont(0), sb, new Vector2(750, 220 + iNumber * 50), Color.White, Color.Black, 1f);

            base.Draw(spriteBatch, iNumber, bSelected);
        }

        public override void Update(ContInput contInput)
        {
            // base.Update is skipped: its Activate on A would step the list a second time.
            Global.dictSettings[iSettingId].UpdateSetting(contInput);
        }
    }
}
