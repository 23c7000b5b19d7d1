using System;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    class MenuItemKeybind : MenuItem
    {
        #region Variables
        /// <summary>
        /// This counter is static, so holding space is counted once for every keybind item updated
        /// in a frame, and every such item counts toward the 90.
        /// </summary>
        protected static int iHoldCounter = 0;
        protected bool bWaiting; //is waiting for control input
        protected bool bReleased; //button has been released back up off of the select button
        #endregion

        #region Constructors
        //for adding a reference to a setting of type SettingKeyBind
        public MenuItemKeybind(StringBuilder sbName, StringBuilder sbDesc, int iSettingId, Keys keyBound)
            : base(iSettingId, sbName, new StringBuilder("Press ACCEPT or ENTER edit key\nHold SPACE to reset all to default"))
        {
            // A default key is written into the setting on each construction, so an existing value
            // for this id is replaced.
            Global.dictSettings[iSettingId].Set(new StringBuilder(keyBound.ToString()));
            bWaiting = false;
            bReleased = true;
        }
        public MenuItemKeybind(StringBuilder sbName, StringBuilder sbDesc, int iSettingId, Keys keyBound, float fScale)
            : base(iSettingId, sbName, new StringBuilder("Press ACCEPT or ENTER edit key\nHold SPACE to reset all to default"))
        {
            // An id of -1 marks the reset button, which has no setting of its own.
            if (iSettingId != -1)
                Global.dictSettings[iSettingId].Set(new StringBuilder(keyBound.ToString()));
            bWaiting = false;
            bReleased = true;
            this.fScale = fScale;
        }
        #endregion

        #region Methods
        //drawing
        public override void Draw(SpriteBatch spriteBatch, int iNumber, bool bSelected)
        {
            StringBuilder sb; //for the key name if the button is not waiting for input
            if (bWaiting)
                sb = new StringBuilder("PRESS NEW KEY");
            else if (iSettingId == -1)
                sb = new StringBuilder("");
            else
                sb = new StringBuilder(Global.dictSettings[iSettingId].GetValue().ToString());

            Color c = Color.White; //default color is white
            // StringBuilder.Equals compares contents, so this matches text cleared by a duplicate
            // bind.
            if (sb.Equals(new StringBuilder("None")))
                c = Color.Red; //but it is colored red when None is shown

            //draws the key name
            ContentMan.DrawString(spriteBatch, ContentMan.getFont(0), sb, new Vector2(750, 220 + iNumber * 50), c, Color.Black, 1f);

            base.Draw(spriteBatch, iNumber, bSelected);
        }

        //updates
        public override void Update(ContInput contInput)
        {
            if (contInput.KeyState.IsKeyDown(Keys.Space)) //holding down space will reset all inputs
            {
                iHoldCounter++;
                if (iHoldCounter >= 90)
                {
                    iHoldCounter = 0;
                    SoundMan.PlaySound(0);
                    contInput.Default();
                }
            }
            else
                iHoldCounter = 0;

            if (iSettingId == -1) //this key is the reset keys button
            {
                if (contInput.Press("A")) //this thing is actually reseting the controls
                {
                    SoundMan.PlaySound(2);
                    Game1.contInput.Default();
                }
            }
            else
            {
                // bReleased needs accept and enter released first, so the press that opened edit
                // mode is not read as the new key.
                if (bReleased) //if the buttons have been released since last selecting something
                {
                    if (bWaiting) //activiate button press process
                        Activate(contInput);
                    else if (contInput.Press("A") || contInput.KeyState.IsKeyDown(Keys.Enter)) //normal menu select button, starts the button waiting
                    {
                        bReleased = false;
                        Activate(contInput);
                    }
                }
                else
                {
                    if (!contInput.Press("A",true) && !contInput.KeyState.IsKeyDown(Keys.Enter))
                        bReleased = true;
                }
            }
            
        }

        //sets a control to the first key recived down, as long as that key was not previously bound
        public void SetCorrectKey(ContInput contInput)
        {
            SoundMan.PlaySound(1);
            // Assigns keyNewKey from the input object, unlike Activate, which scans the keyboard.
            Keys keyNewKey = contInput.GetKey(sbName.ToString());
            Global.dictSettings[iSettingId].Set(new StringBuilder(keyNewKey.ToString()));
        }

        public override void Activate(ContInput contInput)
        {
            if (!bWaiting) //set the waiting mode?
            {
                GameStateMenu.KeyBinding = true;
                bReleased = false;
                bWaiting = true;
            }
            else //otherwise bind a key
            {
                // The first held key in enum order wins, and no held key leaves the item waiting
                // until the next update.
                foreach (Keys k in Enum.GetValues(typeof(Keys))) //this loop parses list of every key and checks for any key down
                {
                    if (contInput.KeyState.IsKeyDown(k))
                    {
                        // A key can be bound to only one action, so any other bind that has it
                        // becomes "None" and is drawn in red.
                        foreach (var pair in Global.dictSettings) //clears for duplicate binds
                        {
                            if (pair.Value.GetType() == typeof(SettingKeyBind))
                                if (pair.Value.GetValue().ToString().Equals(k.ToString()))
                                {
                                    pair.Value.Set(new StringBuilder("None"));
                                }
                        }

                        Global.dictSettings[iSettingId].Set(new StringBuilder(k.ToString())); //sets the value
                        // Applies the new value to the input object, after the duplicates have
                        // been cleared.
                        Global.dictSettings[iSettingId].UpdateSetting(contInput); //updates those things
                        bWaiting = false;
                        bReleased = false;
                        GameStateMenu.KeyBinding = false;
                        break;
                    }
                }
            }
            
        }
        #endregion
    }
}
