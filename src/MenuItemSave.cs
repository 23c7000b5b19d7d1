/*
 * A menu entry that saves and writes the settings, applies graphics and sound changes, and then
 * moves to its target menu as MenuItemMenu does.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;

namespace ChesterClean
{
  class MenuItemSave : MenuItemMenu
  {
    private bool bGraphics;

    public MenuItemSave(StringBuilder sbName, StringBuilder sbDesc, int iDestMenu, bool bGraphcs)
        : base(sbName, sbDesc, iDestMenu)
    {
      this.bGraphics = bGraphcs;
    }

    public MenuItemSave(StringBuilder sbName, StringBuilder sbDesc, int iDestMenu, bool bGraphics, float fScale)
        : base(sbName, sbDesc, iDestMenu, fScale)
    {
      this.bGraphics = bGraphics;
    }

    public override void Activate(ContInput contInput)
    {
        // Non-graphics saves are refused while any key-binding setting reads "None": the uncheck
        // sound plays and the return skips saving and navigation. The exact type test ignores
        // subclasses of SettingKeyBind.
        if (!bGraphics)
        {
            foreach (KeyValuePair<int, Setting> pair in Global.dictSettings)
            {
                if (pair.Value.GetType() == typeof(SettingKeyBind))
                {
                    if (pair.Value.GetValue().ToString().Equals("None"))
                    {
                        SoundMan.PlaySound(1, "sound_menuUncheck");
                        return;
                    }
                }
            }
        }

      Global.SaveSettings(contInput);
      Global.WriteSettings();
      if (bGraphics)
        GraphicsMan.UpdateGraphics();
      SoundMan.UpdateSoundLevels();
      base.Activate(contInput);
    }
  }
}
