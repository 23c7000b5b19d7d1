using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    /// <summary>
    /// Entry for a SettingSlider (0 to 10). The slider reads left, right, A and clicks itself, so
    /// it is updated every frame while selected instead of only on activation.
    /// </summary>
    class MenuItemSlider : MenuItem
    {
        public MenuItemSlider(StringBuilder sbName, StringBuilder sbDesc, int iSettingId)
            : base(iSettingId, sbName, sbDesc)
        {
        }

        public override void Draw(SpriteBatch spriteBatch, int iNumber, bool bSelected)
        {
            StringBuilder sb = new StringBuilder(Global.dictSettings[iSettingId].GetValue().ToString());
            ContentMan.DrawString(spriteBatch, ContentMan.getFont(0), sb, new Vector2(750, 220 + iNumber * 50), Color.White, Color.Black, 1f);

            base.Draw(spriteBatch, iNumber, bSelected);
        }

        public override void Update(ContInput contInput)
        {
            // base.Update is skipped: its Activate on A would raise the value a second time.
            Global.dictSettings[iSettingId].UpdateSetting(contInput);

            // SettingSlider only counts its hold delay up, so it is cleared here once left and
            // right are both released; the next hold then starts its repeat wait afresh.
            if (!contInput.PressDir("Left", true) && !contInput.PressDir("Right", true))
                SettingSlider.iSlideDelay = 0;
        }
    }
}
