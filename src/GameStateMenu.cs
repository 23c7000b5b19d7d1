/*
 * Runs the option screens as one static set of Menu objects indexed by position, and only the
 * active one gets each Update and Draw. Initialize must run once before anything else, after
 * Game1.contInput exists, since it reads the current key bindings and both Update and Draw index
 * lstMenus. Items point between screens by integer position, so the order in which menus are added
 * fixes those numbers: 0 base, 1 Options, 2 Display, 3 Controls, 4 Audio, 5 Bind Keys, 6 Select
 * Difficulty. All state is static, so every GameStateMenu instance shows the same menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;
using System.Text;



namespace ChesterClean
{
    class GameStateMenu : GameState
    {
        /// <summary>
        /// Passed through to the active menu's Update every frame; set from outside through
        /// KeyBinding.
        /// </summary>
        protected static bool bKeyBinding = false;

        static List<Menu> lstMenus;
        /// <summary>
        /// Index into lstMenus of the only menu that is updated and drawn; Initialize starts it at
        /// 1, the Options menu.
        /// </summary>
        static int iActiveMenu;

        public static bool KeyBinding { set { bKeyBinding = value; } }
        /// <summary>
        /// No range check: a value outside 0 to 6 makes the next Update or Draw throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static int ActiveMenu { set { iActiveMenu = value; } }

        public static void ResetKeys(ContInput contInput)
        {
            // Index 5 is the Bind Keys menu only because of its position in Initialize; reordering
            // menus there would point this at a different list.
            foreach (MenuItem item in lstMenus[5].GetItems())
            {
                // The cast throws for items that are not MenuItemKeybind, such as the closing
                // MenuItemSave, and the empty catch skips them; it also swallows any exception
                // SetCorrectKey raises.
                try { ((MenuItemKeybind)item).SetCorrectKey(contInput); }
                catch { }
            }
        }

        public static void Initialize() //sorry for the arcane & disorganized menus :|
        {
            // Rebuilt from scratch on each call, so calling Initialize again drops every earlier
            // Menu and resets the active menu to 1.
            lstMenus = new List<Menu>();
            List<MenuItem> lstOptions = new List<MenuItem>();

            // Base options menu before return to prev
            lstOptions.Add(new MenuItemMenu(new StringBuilder("Options"), new StringBuilder("Adjust dislay, audio, and controloptions"), 1));
            lstMenus.Add(new Menu(new StringBuilder("Clyde.0"), lstOptions, new MenuItemMenu(null, null, 3)));

            // Options Menu
            lstOptions = new List<MenuItem>();
            // Each integer lines up with the lstMenus positions below: 6 Select Difficulty, 4
            // Audio Options, 3 Controls, 2 Display.
            lstOptions.Add(new MenuItemMenu(new StringBuilder("Select Difficulty"), new StringBuilder("Select gameplay difficulty level."), 6));
            lstOptions.Add(new MenuItemMenu(new StringBuilder("Audio Options"), new StringBuilder("Adjust various audio options."), 4));
            lstOptions.Add(new MenuItemMenu(new StringBuilder("Gameplay Options"), new StringBuilder("Adjust various gameplay options."), 3));
            lstOptions.Add(new MenuItemMenu(new StringBuilder("Display/KeyBindings"), new StringBuilder("Adjust display options."), 2));

            lstOptions.Add(new MenuItemQuit(new StringBuilder("Return"), new StringBuilder("Return to Main Menu"), 0.6f));
            lstMenus.Add(new Menu(new StringBuilder("Options"), lstOptions, new MenuItemQuit(null, null, 1f)));

            // Display
            lstOptions = new List<MenuItem>();
            lstOptions.Add(new MenuItemToggle(new StringBuilder("Full Screen"), new StringBuilder("Display the game in full screen mode"), 0));
            lstOptions.Add(new MenuItemToggle(new StringBuilder("Screen Stretch"), new StringBuilder("Stretch game to fill screen"), 1));
            // 3 is the same index MenuOld reads the saved resolution from in Global.dictSettings.
            lstOptions.Add(new MenuItemList(new StringBuilder("Resolution"), new StringBuilder("Display resolution"), 3));
            // The 1 matches the Options menu's position, the same way the Bind Keys Return below
            // uses 3 for Controls.
            lstOptions.Add(new MenuItemSave(new StringBuilder("Return"), new StringBuilder("Return to Main Menu"), 1, true, 0.6f));
            lstMenus.Add(new Menu(new StringBuilder("Display"), lstOptions, new MenuItemSave(null, null, 1, true)));

            // Controls
            lstOptions = new List<MenuItem>();
            lstOptions.Add(new MenuItemToggle(new StringBuilder("Auto Wall-Jump"), new StringBuilder("Wall jump while holding button instead of pressing."), 20));
            lstOptions.Add(new MenuItemToggle(new StringBuilder("Sensitive Wall-Jump"), new StringBuilder("Wall jump even if pressing against the wall."), 21));
            lstOptions.Add(new MenuItemSlider(new StringBuilder("Switch Delay"), new StringBuilder("How long to pause game while switching characters/styles"), 22));
            // Bind Keys returns here (its Return goes to menu 3).
            lstOptions.Add(new MenuItemMenu(new StringBuilder("Bind Keys"), new StringBuilder("Choose the key for each action."), 5));
            lstOptions.Add(new MenuItemSave(new StringBuilder("Return"), new StringBuilder("Return to previous menu"), 1, false, 0.6f));
            lstMenus.Add(new Menu(new StringBuilder("Controls"), lstOptions, new MenuItemSave(null, null, 1, true)));

            // Audio
            lstOptions = new List<MenuItem>();
            lstOptions.Add(new MenuItemSlider(new StringBuilder("Music Volume"), new StringBuilder("Adjust volume of music"), 4));
            lstOptions.Add(new MenuItemSlider(new StringBuilder("Sound FX Volume"), new StringBuilder("Adjust volume of sound effects"), 5));
            lstOptions.Add(new MenuItemSave(new StringBuilder("Return"), new StringBuilder("Return to previous menu"), 1, false, 0.6f));
            lstMenus.Add(new Menu(new StringBuilder("Audio Options"), lstOptions, new MenuItemSave(null, null, 1, true)));

            // KeyBinding
            lstOptions = new List<MenuItem>();
            // The names given to GetKey are the ContInput names whose bindings
            // MenuOld.SaveSettings also writes back to the settings.
            lstOptions.Add(new MenuItemKeybind(new StringBuilder("Up"), new StringBuilder(""), 16, Game1.contInput.GetKey("Up")));
            lstOptions.Add(new MenuItemKeybind(new StringBuilder("Down"), new StringBuilder(""), 17, Game1.contInput.GetKey("Down")));
            lstOptions.Add(new MenuItemKeybind(new StringBuilder("Left"), new StringBuilder(""), 18, Game1.contInput.GetKey("Left")));
            lstOptions.Add(new MenuItemKeybind(new StringBuilder("Right"), new StringBuilder(""), 19, Game1.contInput.GetKey("Right")));
            lstOptions.Add(new MenuItemKeybind(new StringBuilder("Accept / Jump"), new StringBuilder(""), 6, Game1.contInput.GetKey("A")));
            lstOptions.Add(new MenuItemKeybind(new StringBuilder("Attack"), new StringBuilder(""), 7, Game1.contInput.GetKey("X")));
            lstOptions.Add(new MenuItemKeybind(new StringBuilder("Special Attack"), new StringBuilder(""), 8, Game1.contInput.GetKey("Y")));
            lstOptions.Add(new MenuItemKeybind(new StringBuilder("Back / Last Character"), new StringBuilder(""), 9, Game1.contInput.GetKey("B")));
            lstOptions.Add(new MenuItemKeybind(new StringBuilder("Start"), new StringBuilder(""), 10, Game1.contInput.GetKey("Start")));
            lstOptions.Add(new MenuItemKeybind(new StringBuilder("Switch Secret Mode"), new StringBuilder(""), 11, Game1.contInput.GetKey("Back")));
            lstOptions.Add(new MenuItemKeybind(new StringBuilder("Previous Style"), new StringBuilder(""), 12, Game1.contInput.GetKey("LS")));
            lstOptions.Add(new MenuItemKeybind(new StringBuilder("Next Style"), new StringBuilder(""), 13, Game1.contInput.GetKey("RS")));
            lstOptions.Add(new MenuItemKeybind(new StringBuilder("Previous Character"), new StringBuilder(""), 14, Game1.contInput.GetKey("LT")));
            lstOptions.Add(new MenuItemKeybind(new StringBuilder("Next Character"), new StringBuilder(""), 15, Game1.contInput.GetKey("RT")));
            lstOptions.Add(new MenuItemKeybind(new StringBuilder("Return to Default"), new StringBuilder(""), -1, Game1.contInput.GetKey("RT"), 0.6f));
            lstOptions.Add(new MenuItemSave(new StringBuilder("Return"), new StringBuilder("All keys must be bound to return."), 3, false, 0.6f));
            lstMenus.Add(new Menu(new StringBuilder("Bind Keys"), lstOptions, null));

            // Difficulty Setting
            lstOptions = new List<MenuItem>();
            // The integers run 0 to 3 from easiest to hardest, the same order MenuOld passes to
            // Global.SetDifficulty.
            lstOptions.Add(new MenuItemDifficulty(new StringBuilder("Easy"), 0));
            lstOptions.Add(new MenuItemDifficulty(new StringBuilder("Medium"), 1));
            lstOptions.Add(new MenuItemDifficulty(new StringBuilder("Hard"), 2));
            lstOptions.Add(new MenuItemDifficulty(new StringBuilder("D:"), 3));
            lstMenus.Add(new Menu(new StringBuilder("Select Difficulty"), lstOptions, null));

            // Starts on Options rather than the base menu at 0.
            iActiveMenu = 1;
        }

        public override void Update(ContInput contInput)
        {
            // Only the active menu sees input; the others keep their state until ActiveMenu
            // selects them again.
            lstMenus[iActiveMenu].Update(contInput, bKeyBinding);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Draws only the active menu, so the screen shows one menu at a time.
            lstMenus[iActiveMenu].Draw(spriteBatch);
        }


    }
}
