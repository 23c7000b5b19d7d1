using System.Text;

namespace ChesterClean
{
    /// <summary>
    /// Entry that leaves the options screens for the world map. It changes no setting, and as a
    /// back item it is never drawn, so null names are fine.
    /// </summary>
    class MenuItemQuit : MenuItem
    {
        public MenuItemQuit(StringBuilder sbName, StringBuilder sbDesc, float fScale)
            : base(-1, sbName, sbDesc, fScale)
        {
        }

        public override void Activate(ContInput contInput)
        {
            SoundMan.PlaySound((int)Global.Channel.UI, "sound_pauseOff");
            Game1.currentState = Game1.GameState.Map;

            // The options screen opens again at the top of the Options menu.
            GameStateMenu.ActiveMenu = 1;
            Menu.DisplayFirst = 0;
            Menu.ActiveItem = 0;
            base.Activate(contInput);
        }
    }
}
