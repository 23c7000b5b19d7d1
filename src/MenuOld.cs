/*
 * Drives the older string-keyed menus: each MenuOld holds a list of MenuItemOld entries and a
 * selected index, reads input, and draws itself. Update moves the selection by mouse or direction
 * keys, and on Back or Accept picks a destination string that it maps to a change of
 * Game1.currentState, Game1.strActiveMenu and Global flags. A menu's title switches on extra
 * behavior, such as the sound test counter, resolution stepping on Display and the difficulty
 * mapping. The drawn resolution and its index are static, so all MenuOld instances share them, and
 * SaveSettings writes them with the key bindings to the settings file.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ChesterClean
{
    public class MenuOld
    {
        /// <summary>
        /// iCounter is the sound test's current sound index, wrapped to the other end when it
        /// passes either end of the sound list; iSelection indexes lstOptions and wraps at both
        /// ends.
        /// </summary>
        int iCounter = 0, iSelection = 0;
        Vector2 v2Offset = Vector2.Zero;
        /// <summary>
        /// Tints the background and, on the Pause menu, the unselected items.
        /// </summary>
        Color colOffColor = Color.SlateGray;

        //list of drawresolutions.
        static List<int> lstResX =
            new List<int> { 768, 800, 1024, 1024, 1024, 1093, 1152, 1152, 1280, 1280, 1280, 1280, 1280, 1360, 1366, 1440, 1600, 1680, 1920, 1920 };
        /// <summary>
        /// Parallel to lstResX: index i pairs lstResX[i] with lstResY[i], e.g. 3 gives 1024 x 768,
        /// so both lists must keep the same length and order. The statics below hold the chosen
        /// width, height and index, shared by every MenuOld.
        /// </summary>
        static List<int> lstResY =
            new List<int> { 1024, 600, 600, 768, 640, 614, 864, 720, 800, 1024, 720, 768, 960, 768, 768, 900, 900, 1050, 1080, 1200 };

        //public static things
        public static int iDrawResX, iDrawResY, iResSelected = 0;

        /// <summary>
        /// strPrevMenu is the destination used when Back or B is pressed; strTitle picks the
        /// per-menu behavior in Update and Draw.
        /// </summary>
        string strTitle, strPrevMenu;

        Sprite spBackground;
        Sprite spHeader;

        // for full menu and pause menu
        Sprite spHeaderMain;
        /// <summary>
        /// Drawn beside the selected item on every menu except Pause, with no null check, so only
        /// Pause may omit it.
        /// </summary>
        Sprite spRedCircle;

        List<MenuItemOld> lstOptions = new List<MenuItemOld>();

        /// <summary>
        /// Screen position of text descriptions before the menu offset is added.
        /// </summary>
        Vector2 v2DescLocation = new Vector2(175, 590);

        //public variable usages
        #region" Usages"
        public int Selection { get { return iSelection; } set { iSelection = value; } }
        /// <summary>
        /// Added to every item, header and description position in Draw.
        /// </summary>
        public Vector2 Offset { get { return v2Offset; } set { v2Offset = value; } }
        public string Title { get { return strTitle; } set { strTitle = value; } }
        public string PrevMenu { get { return strPrevMenu; } set { strPrevMenu = value; } }

        public Sprite Background { get { return spBackground; } set { spBackground = value; } }

        public Sprite Header { get { return spHeader; } set { spHeader = value; } }
        public Sprite HeaderMain { get { return spHeaderMain; } set { spHeaderMain = value; } }

        public Color OffColor { get { return colOffColor; } set { colOffColor = value; } }

        /// <summary>
        /// Returns the live list, so callers such as the Display code in Update can change items
        /// directly.
        /// </summary>
        public List<MenuItemOld> Options { get { return lstOptions; } }
        public Vector2 DescLocation { get { return v2DescLocation; } set { v2DescLocation = value; } }
        #endregion
        //Initialize
        #region"Initialize Functions"

        /// <param name="background">Menu Background</param>
        /// <param name="title">Title of Menu</param>
        /// <param name="prevMenu">next menu to return to</param>
        /// <param name="offColor">Color of items not highlighted</param>
        /// <param name="header">(Optional) set to null if not used</param>
        /// <param name="headerMain">(Optional) set to null if not used</param>
        /// <param name="redCircle">(Optional) set to null if not used</param>
        public MenuOld(Sprite background, string title, string prevMenu, Color offColor, Sprite header, Sprite headerMain, Sprite redCircle)
        {
            // Unlike the optional sprites, background is required: it is dereferenced below and in
            // Draw.
            spBackground = background;
            strTitle = title;
            strPrevMenu = prevMenu;
            colOffColor = offColor;

            spHeader = header;
            spHeaderMain = headerMain;
            spRedCircle = redCircle;
            spBackground.Scale = 1.41f;
        }

        public void AddOption(string newOption, Sprite image, string destState)
        {
            // The single-space description makes Draw take the text branch, so this item needs no
            // description sprite.
            lstOptions.Add(new MenuItemOld(newOption, image, destState, " "));
        }

        public void AddOption(string newOption, Sprite image, string destState, Sprite desc)
        {
            // Leaves the text description empty, so Draw shows the desc sprite, which therefore
            // must not be null.
            lstOptions.Add(new MenuItemOld(newOption, image, destState, desc, 0));
        }

        public void AddOption(string newOption, Sprite image, string destState, Sprite desc, int unlock)
        {
            lstOptions.Add(new MenuItemOld(newOption, image, destState, desc, unlock));
        }

        public void AddOption(string newOption, Sprite image, string destState, Sprite desc, int unlock, bool demoLock)
        {
            // demoLock blocks the item only while Game1.bIsTrialMode is set.
            lstOptions.Add(new MenuItemOld(newOption, image, destState, desc, unlock, demoLock));
        }

        #endregion

        // Update
        public void Update(ContInput contInput)
        {
            // Empty means stay on this menu; Back and Accept below may fill it, and the later
            // assignment in the same frame wins, so Accept overrides Back.
            string strMenuToOpen = "";

            if (spHeader != null) spHeader.Update();
            if (spHeaderMain != null) spHeaderMain.Update();
            if (spRedCircle != null) spRedCircle.Update();

            // Every item is checked, so if the cursor overlaps several the highest index is
            // selected; the tick plays only when the selection changes.
            if (contInput.MouseMove())
            {
                for (int i = 0; i < lstOptions.Count(); i++)
                {
                    if (Game1.spCursor.BoundBox().Intersects(lstOptions[i].Image.BoundBox()))
                    {
                        contInput.MouseActive = true;
                        if (iSelection != i)
                        {
                            iSelection = i;
                            SoundMan.PlaySound(1, "sound_menuTick");
                        }
                    }
                }
            }

            // Only the selected item's image animates; this also requires a non-empty list, since
            // iSelection indexes it directly.
            lstOptions[iSelection].Image.Update();

            // Sound Test Menu
            #region"Sound Code"
            if (strTitle.Equals("SoundTest"))
            {
                // On the sound test, shoulders and triggers step the sound regardless of which
                // item is selected.
                if (contInput.Press("LeftShoulder") || contInput.Press("LeftTrigger"))
                {
                    iCounter--;
                }
                else if (contInput.Press("RightShoulder") || contInput.Press("RightTrigger"))
                {
                    iCounter++;
                }

                // Read every update, so a changed sound count is picked up before wrapping.
                int iLength = SoundMan.NumberSounds();


                // Wraps at both ends: with 10 sounds, 0 minus one becomes 9 and 10 becomes 0.
                if (iCounter < 0)
                    iCounter = iLength - 1;
                else if (iCounter >= iLength)
                    iCounter = 0;

            }
            #endregion

            // Back to previous menu
            #region"Back to prev menu"
            if (contInput.Press("Back") || contInput.Press("B"))
            {
                SoundMan.PlaySound(1, "sound_pauseOff");
                strMenuToOpen = strPrevMenu;
            }
            #endregion

            // Accept, check which thing is being handled
            #region"Accept "
            if (contInput.Press("A") || contInput.Press("Start") || contInput.Press("LeftClick"))
            {
                // An item opens only if iCash reaches its Unlock price and it is not demo-locked
                // during trial mode; e.g. Unlock 100 with iCash 99 plays the refusal sound and
                // leaves strMenuToOpen unchanged.
                if (Global.iCash >= lstOptions[iSelection].Unlock && (!lstOptions[iSelection].DemoLock || !Game1.bIsTrialMode))
                {
                    // Difficulty select
                    if (strTitle.Equals("DifficultySelect"))
                    {
                        // Matched by item name, with any name other than D, Normal or Hard falling
                        // through to difficulty 0.
                        if (lstOptions[iSelection].Name.Equals("D"))
                        {
                            SoundMan.PlaySound(1, "sound_difD");
                            Global.SetDifficulty(3);
                        }
                        else if (lstOptions[iSelection].Name.Equals("Normal"))
                        {
                            SoundMan.PlaySound(1, "sound_difMedium");
                            Global.SetDifficulty(1);
                        }
                        else if (lstOptions[iSelection].Name.Equals("Hard"))
                        {
                            SoundMan.PlaySound(1, "sound_difHard");
                            Global.SetDifficulty(2);
                        }
                        else
                        {
                            SoundMan.PlaySound(1, "sound_difEasy");
                            Global.SetDifficulty(0);
                        }
                    }
                    else if (lstOptions[iSelection].Name.Equals("PlaySound"))
                    {
                        // play sound selected
                        if (Global.bSoundTestUnlocked)
                            SoundMan.PlaySound(iCounter);
                        else
                            SoundMan.PlaySound(1, "sound_pauseOff");
                    }
                    // Set for every accepted item, including difficulty and sound test ones, so
                    // their DestState also takes effect.
                    strMenuToOpen = lstOptions[iSelection].DestState;
                }
                else
                {
                    // Refused press; the closing sound below still plays after this one, except on
                    // a PlaySound item.
                    SoundMan.PlaySound(1, "invincible");
                }
                //No matter what else is happening, play a sound
                if (lstOptions[iSelection].Name.Equals("Back"))
                    SoundMan.PlaySound(1, "sound_pauseOff");
                else if (!lstOptions[iSelection].Name.Equals("PlaySound"))
                    SoundMan.PlaySound(1, "sound_pauseOn");
            }
            #endregion

            // OPEN MENU
            #region"Open Menu"
            if (!strMenuToOpen.Equals(""))
            {
                // The destination strings are not all Game1.menus keys: DifficultySelect opens
                // Difficulty and SoundTest opens Sound.
                if (strMenuToOpen.Equals("Display"))
                {
                    // The screen opens on the saved resolution and full screen flag.
                    KeyValuePair<int, int> resolution = (KeyValuePair<int, int>)Global.dictSettings[3].GetValue();
                    iDrawResX = resolution.Key;
                    iDrawResY = resolution.Value;
                    // If the saved size is not in the lists, iResSelected keeps its old value
                    // while the drawn size is the saved one, so the first Left or Right steps from
                    // the old index.
                    for (int i = 0; i < lstResX.Count(); i++)
                    {
                        if (lstResX[i] == iDrawResX && lstResY[i] == iDrawResY)
                            iResSelected = i;
                    }
                    // Assumes the fullscreen toggle is option 1 of the Display menu; rows 8 and 9
                    // match those ToggleFullscreen sets for on and off.
                    Game1.menus["Display"].Options[1].Image.CurrentRow = Global.bFullscreen ? 8 : 9;
                    Game1.currentState = Game1.GameState.Menu;
                    Game1.strActiveMenu = "Display";
                    // Every menu opened here zeroes levelOffset; ResumeLevel and LastCheckpoint
                    // restore it from levelTempOffset.
                    Global.levelOffset = Vector2.Zero;
                }

                else if (strMenuToOpen.Equals("DifficultySelect"))
                {
                    Game1.currentState = Game1.GameState.Menu;
                    Game1.strActiveMenu = "Difficulty";
                    Global.levelOffset = Vector2.Zero;
                }
                else if (strMenuToOpen.Equals("SoundTest"))
                {
                    Game1.currentState = Game1.GameState.Menu;
                    Game1.strActiveMenu = "Sound";
                    Global.levelOffset = Vector2.Zero;
                }
                else if (strMenuToOpen.Equals("Controls"))
                {
                    Game1.currentState = Game1.GameState.Menu;
                    Game1.strActiveMenu = "Controls";
                    Global.levelOffset = Vector2.Zero;
                }
                else if (strMenuToOpen.Equals("OptionsSave"))
                {
                    // Only this destination writes settings; the plain Options destination below
                    // returns without saving.
                    SaveSettings(contInput);
                    Game1.currentState = Game1.GameState.Menu;
                    Game1.strActiveMenu = "Options";
                    Global.levelOffset = Vector2.Zero;
                }
                else if (strMenuToOpen.Equals("Options"))
                {
                    Game1.currentState = Game1.GameState.Menu;
                    Game1.strActiveMenu = "Options";
                    Global.levelOffset = Vector2.Zero;
                }

                else if (strMenuToOpen.Equals("LevelSelect"))
                {
                    // Map number 7 picks a different song than every other map.
                    if (Game1.mapMain.MapNumber == 7)
                        SoundMan.PlaySound(0, "song_HellOverworldMelancholia");
                    else
                        SoundMan.PlaySound(0, "song_rites");
                    
                    Game1.bloom.Settings = BloomSettings.PresetSettings[6];

                    Game1.currentState = Game1.GameState.Map;
                    Global.levelOffset = Vector2.Zero;
                    // Clears the pitch change and stops the underwater sound and the one named by
                    // Game1.strAmb so none carry over to the map, then saves game data.
                    SoundMan.fPitchMod = 0;
                    SoundMan.SetSongVolume();
                    SoundMan.StopSound("sound_waterUnder");
                    SoundMan.StopSound(Game1.strAmb);
                    Game1.SaveData();
                }

                // Pause Settings
                else if (strMenuToOpen.Equals("ResumeLevel"))
                {
                    Game1.currentState = Game1.GameState.Level;
                    // Restores the offset kept in levelTempOffset, which menus zero on entry.
                    Global.levelOffset = Global.levelTempOffset;
                    Global.bPause = false;
                    SoundMan.PlaySound(1, "sound_pauseOff");
                }

                else if (strMenuToOpen.Equals("LastCheckpoint"))
                {
                    Game1.currentState = Game1.GameState.Level;
                    Global.levelOffset = Global.levelTempOffset;
                    // The offset is restored before ResetLevel runs, then the pause is lifted.
                    Game1.ResetLevel();
                    Global.bPause = false;
                    SoundMan.PlaySound(1, "sound_pauseOff");
                }
                else if (strMenuToOpen.Equals("ToggleAuto"))
                {
                    // Toggles act on the current menu without leaving it; the Global flag changes
                    // at once, and in this class it reaches the settings file when OptionsSave
                    // runs SaveSettings.
                    Global.bAutoWalljump = !Global.bAutoWalljump;
                    if (Global.bAutoWalljump)
                    {
                        SoundMan.PlaySound(2, "sound_menuCheck");
                        lstOptions[iSelection].Image.CurrentRow = 8;
                    }
                    else
                    {
                        SoundMan.PlaySound(2, "sound_menuUncheck");
                        lstOptions[iSelection].Image.CurrentRow = 9;
                    }
                }
                else if (strMenuToOpen.Equals("ToggleSensitive"))
                {
                    Global.bSensitiveWalljump = !Global.bSensitiveWalljump;
                    if (Global.bSensitiveWalljump)
                    {
                        SoundMan.PlaySound(2, "sound_menuCheck");
                        // This toggle's sprite rows are 6 and 7, where the other toggles use 8 and
                        // 9.
                        lstOptions[iSelection].Image.CurrentRow = 6;
                    }
                    else
                    {
                        SoundMan.PlaySound(2, "sound_menuUncheck");
                        lstOptions[iSelection].Image.CurrentRow = 7;
                    }
                }
                else if (strMenuToOpen.Equals("ToggleFullscreen"))
                {
                    Global.bFullscreen = !Global.bFullscreen;
                    if (Global.bFullscreen)
                    {
                        SoundMan.PlaySound(2, "sound_menuCheck");
                        lstOptions[iSelection].Image.CurrentRow = 8;
                    }
                    else
                    {
                        SoundMan.PlaySound(2, "sound_menuUncheck");
                        lstOptions[iSelection].Image.CurrentRow = 9;
                    }
                }
            }
            #endregion
            #region"Move menu option/change selector"
            // Repeat movements
            if (contInput.PressDir("Up") || contInput.PressDir("Left"))
            {
                // In SoundTest and Display, Left adjusts the selected item instead of moving; Up
                // always moves the selection. In Display, Left on an item other than Resolution
                // does nothing.
                if (contInput.PressDir("Left") && strTitle.Equals("SoundTest"))
                {
                    // Change the volume depending on the option currently selected.
                    if (lstOptions[iSelection].Name.Equals("SoundLevel"))
                        SoundMan.AdjustVolume("Sound", 0);
                    else if (lstOptions[iSelection].Name.Equals("MusicLevel"))
                        SoundMan.AdjustVolume("Music", 0);
                    else if (lstOptions[iSelection].Name.Equals("PlaySound"))
                    {
                        iCounter--;
                        int iLength = SoundMan.NumberSounds();
                        // Same wrap as the shoulder buttons: below 0 goes to the last sound.
                        if (iCounter < 0)
                            iCounter = iLength - 1;
                    }

                    SoundMan.PlaySound(1, "sound_menuTick");
                }
                else if (contInput.PressDir("Left") && strTitle.Equals("Display"))
                {
                    if (lstOptions[iSelection].Name.Equals("Resolution"))
                    {
                        // Steps through the parallel lists and wraps: from index 0, Left goes to
                        // 19, 1920 x 1200.
                        iResSelected--;
                        if (iResSelected < 0)
                            iResSelected = lstResX.Count() - 1;
                        iDrawResX = lstResX[iResSelected];
                        iDrawResY = lstResY[iResSelected];
                    }
                }
                else
                {
                    SoundMan.PlaySound(1, "sound_pauseMove");
                    // Moving up from the first item wraps to the last.
                    if (iSelection > 0)
                        iSelection--;
                    else
                        iSelection = lstOptions.Count() - 1;
                }
            }
            else if (contInput.PressDir("Down") || contInput.PressDir("Right"))
            {
                // Mirror of the Up/Left branch: Right adjusts in SoundTest and Display, and Down
                // always moves.
                if (contInput.PressDir("Right") && strTitle.Equals("SoundTest"))
                {
                    if (lstOptions[iSelection].Name.Equals("SoundLevel"))
                        SoundMan.AdjustVolume("Sound", 1);
                    else if (lstOptions[iSelection].Name.Equals("MusicLevel"))
                        SoundMan.AdjustVolume("Music", 1);
                    else if (lstOptions[iSelection].Name.Equals("PlaySound"))
                    {
                        iCounter++;
                        int iLength = SoundMan.NumberSounds();
                        if (iCounter >= iLength)
                            iCounter = 0;
                    }

                    SoundMan.PlaySound(1, "sound_menuTick");
                }
                else if (contInput.PressDir("Right") && strTitle.Equals("Display"))
                {
                    if (lstOptions[iSelection].Name.Equals("Resolution"))
                    {
                        // From index 19 Right wraps to 0, 768 x 1024; only the drawn size changes
                        // until SaveSettings stores it.
                        iResSelected++;
                        if (iResSelected >= lstResX.Count())
                            iResSelected = 0;
                        iDrawResX = lstResX[iResSelected];
                        iDrawResY = lstResY[iResSelected];
                    }
                }
                else
                {
                    SoundMan.PlaySound(2, "sound_pauseMove");
                    if (iSelection < lstOptions.Count() - 1)
                        iSelection++;
                    else
                        iSelection = 0;
                }
            }

        #endregion
        }

        // Draw
        public void Draw(SpriteBatch spriteBatch)
        {
            // Draw requires a non-empty options list and a non-null background; the background is
            // tinted with OffColor rather than white.
            spBackground.Draw(spriteBatch, colOffColor, v2Offset);
            if (spHeader != null)
            {
                spHeader.Draw(spriteBatch, Color.White, v2Offset);
            }
            if (spHeaderMain != null)
            {
                spHeaderMain.Draw(spriteBatch, Color.White, v2Offset);
            }


            // Draw the Menu
            for (int i = 0; i < lstOptions.Count(); i++)
            {
                // Pause shows the selection by colour and size: the selected item white at scale
                // 1, others OffColor at 0.8. Other menus draw every item white and mark the
                // selection with the red circle.
                if (strTitle.Equals("Pause"))
                {
                    if (i == iSelection)
                        lstOptions[i].Draw(spriteBatch, Color.White, v2Offset, 1);
                    else
                        lstOptions[i].Draw(spriteBatch, colOffColor, v2Offset, 0.8f);
                }
                else
                {
                    lstOptions[i].Draw(spriteBatch, Color.White, v2Offset, 1);
                    // draw selector
                    if (i == iSelection)
                    {
                        // Places the circle half a frame width left of the item's location.
                        Vector2 redPos = lstOptions[i].Image.Location - new Vector2(lstOptions[i].Image.FrameWidth / 2, 0);

                        if (lstOptions[i].Name.Equals("SoundLevel"))
                        {
                            // Slides the circle right with volume: at fSoundVolume 1 it sits 228 +
                            // 35 = 263 pixels right of the start.
                            redPos.X = redPos.X + (228 + (SoundMan.fSoundVolume*35));
                        }
                        else if (lstOptions[i].Name.Equals("MusicLevel"))
                        {
                            redPos.X = redPos.X + (228 + (SoundMan.fMusicVolume * 35));
                        }
                        spRedCircle.Draw(spriteBatch, Color.White, redPos);
                    }
                }
            }


            // Draw the description
            if (lstOptions[iSelection].Desc.Equals(""))
                lstOptions[iSelection].DescSprite.Draw(spriteBatch, Color.White, v2Offset);
            else
                spriteBatch.DrawString(Game1.font, lstOptions[iSelection].Desc, v2DescLocation + v2Offset, Color.Black);

            // Draw sound selection
            if (strTitle.Equals("SoundTest"))
            {
                // Shows the name of the sound iCounter selects, or the locked message; the same
                // unlock flag is checked on Accept before a sound plays.
                if (Global.bSoundTestUnlocked)
                    spriteBatch.DrawString(Game1.fontSound, SoundMan.SoundName(iCounter), new Vector2(570, 440), Color.Black);
                else
                {
                    spriteBatch.DrawString(Game1.fontSound, "-SOUNDTEST LOCKED-", new Vector2(570, 430), Color.Black);
                    spriteBatch.DrawString(Game1.fontSound, "You can unlock the soundtest in the shop", new Vector2(570, 460), Color.Black);
                }

            }
            else if (strTitle.Equals("Display"))
            {
                // Shows the size SaveSettings would store, e.g. 1280 x 720 at index 10.
                spriteBatch.DrawString(Game1.fontSound,
                    iDrawResX + " x " + iDrawResY,
                    new Vector2(700, 435), Color.Red);
            }
        }

        //Save settings
        private void SaveSettings(ContInput contInput)
        {
            // Sets Game1's alert fields before saving; this class does not read them back.
            Game1.iDrawAlertType = 12;
            Game1.iDrawAlertCounter = 255;
            //save fullscreen. Every setting is written, so the Controls and Sound Test values go too.
            Global.UpdateSettings();

            // w/h. A size the Res setting does not list keeps the saved one.
            ((SettingList<KeyValuePair<int, int>>)Global.dictSettings[3]).SetValue(new KeyValuePair<int, int>(iDrawResX, iDrawResY));

            // These 14 names are the ContInput names GameStateMenu reads bindings with; each must
            // also be a setting name for SettingIndex to find it.
            string[] strKeys = { "A", "B", "X", "Y", "Start", "Back", "LT", "RT", "LS", "RS",
                                "Up","Down","Left","Right"};
            foreach (string s in strKeys)
            {
                // Each binding is stored as a Keys enum name, so GetKey must return a valid Keys
                // value for the file to reload. Setting names match the ContInput key names.
                Global.dictSettings[Global.SettingIndex(new StringBuilder(s))].Set(new StringBuilder(contInput.GetKey(s).ToString()));
            }

            // This overwrites Content\Settings.xml relative to the working directory, with every
            // setting, as the map's options menus save it.
            Global.WriteSettings();
        }

        internal void Clear()
        {
            // After Clear, Update and Draw index an empty list and throw until options are added
            // again.
            lstOptions.Clear();
        }
    }

    public class MenuItemOld
    {
        string strName;
        Sprite spImage;
        Sprite spDesc;
        string strDestState;
        /// <summary>
        /// Cash needed before the item can be accepted or drawn normally; every constructor sets
        /// it.
        /// </summary>
        int iUnlock = 50;

        /// <summary>
        /// When set, the item is locked while Game1.bIsTrialMode is true.
        /// </summary>
        bool bDemoLock = false;
        /// <summary>
        /// Empty selects the description sprite in MenuOld.Draw; non-empty text is drawn instead.
        /// </summary>
        string strDesc = "";

        public string Name { get { return strName; } set { strName = value; } }
        public bool DemoLock { get { return bDemoLock; } }
        public Sprite Image { get { return spImage; } set { spImage = value; } }
        public string Desc { get { return strDesc; } set { strDesc = value; } }
        public Sprite DescSprite { get { return spDesc; } set { spDesc = value; } }
        public int Unlock { get { return iUnlock; } set { iUnlock = value; } }
        public string DestState { get { return strDestState; } set { strDestState = value; } }


        public MenuItemOld(string name, Sprite image, string destState, string desc)
        {
            // Text description with no cash threshold; the sprite description stays null.
            spImage = image;
            strName = name;
            strDestState = destState;
            strDesc = desc;
            iUnlock = 0;
        }

        public MenuItemOld(string name, Sprite image, string destState, Sprite desc)
        {
            spImage = image;
            strName = name;
            strDestState = destState;
            spDesc = desc;
            iUnlock = 0;
        }

        public MenuItemOld(string name, Sprite image, string destState, Sprite desc, int unlock)
        {
            spImage = image;
            strName = name;
            strDestState = destState;
            spDesc = desc;
            iUnlock = unlock;
        }

        public MenuItemOld(string name, Sprite image, string destState, Sprite desc, int unlock, bool demoLock)
        {
            spImage = image;
            strName = name;
            strDestState = destState;
            spDesc = desc;
            bDemoLock = demoLock;
            iUnlock = unlock;
        }

        public void Draw(SpriteBatch spriteBatch, Color tint, Vector2 offset, float scale)
        {
            // Blackens locked items with the same test MenuOld uses to refuse Accept, e.g. iUnlock
            // 100 with iCash 99.
            if (Global.iCash < iUnlock || (bDemoLock && Game1.bIsTrialMode))
            {
                tint = Color.Black;
            }

            // Scale is forced back to 1 afterwards, so the 0.8 used for unselected Pause items
            // never stays on the sprite.
            spImage.Scale = scale;
            spImage.Draw(spriteBatch, tint, offset);
            spImage.Scale = 1;

        }

    }
}
