/*
 * A menu entry that, when activated, switches GameStateMenu to another menu and plays the select
 * sound.
 */
using System.Text;
using Microsoft.Xna.Framework;

namespace ChesterClean
{
  class MenuItemMenu : MenuItem
  {
    private int iDestMenu;

    public MenuItemMenu(StringBuilder sbName, StringBuilder sbDesc, int iDestMenu, float fScale)
        :base(-1, sbName, sbDesc, fScale)
    {
      this.iDestMenu = iDestMenu;
    }

    public MenuItemMenu(StringBuilder sbName, StringBuilder sbDesc, int iDestMenu)
        : base(-1, sbName, sbDesc)
    {
      this.iDestMenu = iDestMenu;
    }

    public override void Activate(ContInput contInput)
    {
      GameStateMenu.ActiveMenu = iDestMenu;
      SoundMan.PlaySound(1, "menuSelect");
      // Menu 6 opens with the cursor on the current Global.iDifficulty, and any other menu opens
      // scrolled to the top with the first item selected.
      if (iDestMenu == 6)
          Menu.ActiveItem = Global.iDifficulty;
      else
      {
          Menu.DisplayFirst = 0;
          Menu.ActiveItem = 0;
      }
      base.Activate(contInput);
    }
  }
}
