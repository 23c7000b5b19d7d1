/*
 * Polls gamepad, keyboard and mouse and turns their raw state into one-shot button and direction
 * presses. Update reads the devices and works out which button groups are held now. UpdateDisable
 * copies that into the disable flags that Press, PressDir and UpdateClick check. So a query placed
 * after Update and before UpdateDisable reports a button only if it was not held on the previous
 * poll. Keyboard checks go through a name-to-key dictionary that the constructor fills and Default
 * or SetKey can rebind. UpdateClick turns a fresh left click into a game action chosen by
 * MouseOnNumber and MouseOnValue.
 */
using System;
using System.IO.Compression;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace ChesterClean
{
    /// <summary>
    /// Holds one player's input state; the gamepad it polls is the one named by ContPlayer.
    /// </summary>
    public class ContInput
    {
        /// <summary>
        /// Maps logical button names to keyboard keys. Update and Press index it by fixed names
        /// such as "A", "LS" or "Quit", so every one of those names must stay present or those
        /// methods throw KeyNotFoundException.
        /// </summary>
        private Dictionary<string, Keys> dictKeys = new Dictionary<string,Keys>();
        /// <summary>
        /// This class never reads or writes this value except through MousePosLast.
        /// </summary>
        private Vector2 v2MousePosLast = Vector2.Zero;
        private GamePadState gpsGamepadState;
        private KeyboardState ksKeyState;
        private MouseState msMsState;
        /// <summary>
        /// Update passes this to GamePad.GetState, so a change takes effect on the next poll.
        /// </summary>
        private PlayerIndex piContPlayer = PlayerIndex.One;
        /// <summary>
        /// Each pair holds the flag that queries read and the pending value that Update computes
        /// and UpdateDisable copies. Starting at true means Press with Down false returns false for
        /// these buttons until the first UpdateDisable.
        /// </summary>
        private bool bInputDisable = true, bSetInputDisable = false;
        private bool bInputMapDisable = true, bSetInputMapDisable = false;
        /// <summary>
        /// MouseMove returns this field, but nothing in this class assigns it.
        /// </summary>
        public bool bMouseMoved = false;
        private bool bClickDisable = true, bSetClickDisable = false;
        /// <summary>
        /// Starts active, so a click can be handled before the first Update clears the pending
        /// value.
        /// </summary>
        private bool bMouseActive = true, bSetMouseActive = true;
        /// <summary>
        /// UpdateClick passes this to the chosen action, for example as a map target, a bestiary
        /// category or a page direction.
        /// </summary>
        private int iMouseOnValue = 0;
        /// <summary>
        /// UpdateClick switches on this to pick the action.
        /// </summary>
        private int iMouseOnNumber = 0;
        private bool bInputAttackDisable = true, bSetInputAttackDisable = false;
        /// <summary>
        /// Update and UpdateDisable keep this current, but Press and PressDir do not read it.
        /// </summary>
        private bool bThumbDisable = true, bSetThumbDisable = false;
        private bool bShoulderDisable = true, bSetShoulderDisable = false;
        private bool bDirDisable = true, bSetDirDisable = false;

        /// <summary>
        /// Assigning this, KeyState or MsState changes what Press and PressDir read until the next
        /// Update overwrites it with a fresh poll.
        /// </summary>
        public GamePadState GamepadState
        {
            get { return gpsGamepadState; }
            set { gpsGamepadState = value; }
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so callers that edit it change what
        /// Update and Press look up.
        /// </summary>
        public Dictionary<string, Keys> BoundKeys
        {
            get { return dictKeys; }
        }

        public Vector2 MousePosLast
        {
            get { return v2MousePosLast; }
            set { v2MousePosLast = value; }
        }

        public KeyboardState KeyState
        {
            get { return ksKeyState; }
            set { ksKeyState = value; }
        }

        public MouseState MsState
        {
            get { return msMsState; }
            set { msMsState = value; }
        }

        public PlayerIndex ContPlayer
        {
            get { return piContPlayer; }
            set { piContPlayer = value; }
        }

        public bool InputDisable
        {
            get { return bInputDisable; }
            // Any assignment sets the flag to true; the next UpdateDisable then overwrites it from
            // the polled state.
            set { bInputDisable = true; }
        }

        /// <summary>
        /// Like InputDisable, any assignment stores true, and UpdateDisable later replaces it with
        /// the map-button poll.
        /// </summary>
        public bool InputMapDisable
        {
            get { return bInputMapDisable; }
            set { bInputMapDisable = true; }
        }

        public bool ClickDisable
        {
            get { return bClickDisable; }
            set { bClickDisable = true; }
        }

        public bool MouseActive
        {
            get { return bMouseActive; }
            // Setting this marks the mouse active for the next UpdateDisable, whatever value is
            // assigned.
            set { bSetMouseActive = true; }
        }

        /// <summary>
        /// Only stored here; UpdateClick reads it when a click fires.
        /// </summary>
        public int MouseOnValue
        {
            get { return iMouseOnValue; }
            set { iMouseOnValue = value; }
        }

        /// <summary>
        /// A value that matches no case in UpdateClick still plays the click sound but runs no
        /// action.
        /// </summary>
        public int MouseOnNumber
        {
            get { return iMouseOnNumber; }
            set { iMouseOnNumber = value; }
        }

        public bool InputAttackDisable
        {
            get { return bInputAttackDisable; }
            set { bInputAttackDisable = true; }
        }

        /// <summary>
        /// Unlike the flags above, this setter stores the given value, but UpdateDisable overwrites
        /// it on its next run.
        /// </summary>
        public bool ThumbDisable
        {
            get { return bThumbDisable; }
            set { bThumbDisable = value; }
        }

        public bool ShoulderDisable
        {
            get { return bShoulderDisable; }
            set { bShoulderDisable = value; }
        }

        /// <summary>
        /// Assigning false after UpdateDisable lets a held direction report once more on the next
        /// PressDir before UpdateDisable runs again.
        /// </summary>
        public bool DirDisable
        {
            get { return bDirDisable; }
            set { bDirDisable = value; }
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated name, so each name is added once. These starting
        /// bindings differ from the ones Default writes.
        /// </summary>
        public ContInput()
        {
            // After Default, A moves to X while Select stays on D, so the D sharing noted below
            // lasts only until Default runs.
            dictKeys.Add("A", Keys.D);
            dictKeys.Add("B", Keys.W);
            dictKeys.Add("X", Keys.S);
            dictKeys.Add("Y", Keys.A);
            dictKeys.Add("Start", Keys.Enter);
            dictKeys.Add("Back", Keys.R);
            dictKeys.Add("LT", Keys.LeftShift);
            dictKeys.Add("RT", Keys.Space);
            dictKeys.Add("LS", Keys.Q);
            dictKeys.Add("RS", Keys.E);
            dictKeys.Add("Up", Keys.Up);
            dictKeys.Add("Down", Keys.Down);
            dictKeys.Add("Left", Keys.Left);
            dictKeys.Add("Right", Keys.Right);
            // Select shares D with A, and Shop shares S with X, so one key can drive both map and
            // in-level actions.
            dictKeys.Add("Select", Keys.D);
            dictKeys.Add("Shop", Keys.S);
            dictKeys.Add("Bestiary", Keys.B);
            dictKeys.Add("Options", Keys.O);
            dictKeys.Add("Credits", Keys.C);
            // Quit uses the Back key. After Default rebinds Back to that same key, one keypress
            // can satisfy both Press("Back") and Press("Quit").
            dictKeys.Add("Quit", Keys.Back);
        }

        /// <summary>
        /// Each binding is paired with its settings entry so the stored text matches the key; the
        /// settings indices are not in button order.
        /// </summary>
        public void Default()
        {
            // Default rewrites the fourteen gameplay bindings only. Select, Shop, Bestiary,
            // Options, Credits and Quit keep their current keys and have no settings entry written
            // here.
            dictKeys["A"] = Keys.X;
            // Each settings entry stores the key name as text, matching the Keys value bound on
            // the line above.
            Global.dictSettings[6].Set(new StringBuilder("X"));
            dictKeys["B"] = Keys.S;
            Global.dictSettings[9].Set(new StringBuilder("S"));
            dictKeys["X"] = Keys.Z;
            Global.dictSettings[7].Set(new StringBuilder("Z"));
            dictKeys["Y"] = Keys.A;
            Global.dictSettings[8].Set(new StringBuilder("A"));
            dictKeys["Start"] = Keys.Enter;
            Global.dictSettings[10].Set(new StringBuilder("Enter"));
            dictKeys["Back"] = Keys.Back;
            Global.dictSettings[11].Set(new StringBuilder("Back"));
            dictKeys["LT"] = Keys.LeftControl;
            Global.dictSettings[14].Set(new StringBuilder("LeftControl"));
            dictKeys["RT"] = Keys.RightControl;
            Global.dictSettings[15].Set(new StringBuilder("RightControl"));
            dictKeys["LS"] = Keys.LeftAlt;
            Global.dictSettings[12].Set(new StringBuilder("LeftAlt"));
            dictKeys["RS"] = Keys.RightAlt;
            Global.dictSettings[13].Set(new StringBuilder("RightAlt"));
            dictKeys["Up"] = Keys.Up;
            Global.dictSettings[16].Set(new StringBuilder("Up"));
            dictKeys["Down"] = Keys.Down;
            Global.dictSettings[17].Set(new StringBuilder("Down"));
            dictKeys["Left"] = Keys.Left;
            Global.dictSettings[18].Set(new StringBuilder("Left"));
            dictKeys["Right"] = Keys.Right;
            Global.dictSettings[19].Set(new StringBuilder("Right"));
            // Menus are refreshed after the defaults are written so they show the new bindings.
            GameStateMenu.ResetKeys(Game1.contInput);
        }

        /// <summary>
        /// Assigning an unknown name adds a new entry; GetKey with an unknown name throws.
        /// </summary>
        public void SetKey(string toSet, Keys newKey)
        {
            // Only the dictionary changes; unlike Default, no settings entry is written and the
            // menus are not refreshed.
            dictKeys[toSet] = newKey;
        }

        /// <summary>
        /// Does no check of its own, so an unknown name fails with KeyNotFoundException from the
        /// dictionary.
        /// </summary>
        public Keys GetKey(string strKey)
        {
            return dictKeys[strKey];
        }

        /// <summary>
        /// Reads this frame's raw state and computes the pending "held" flags; they take effect
        /// only when UpdateDisable copies them, so a button held across frames blocks repeat
        /// presses until released.
        /// </summary>
        public void Update() //Grabs control state.
        {
            // The three device states are read together so every check below and every later query
            // in the frame sees one consistent snapshot.
            gpsGamepadState = GamePad.GetState(piContPlayer);
            ksKeyState = Keyboard.GetState();
            // All pending flags below are computed from this snapshot. The live flags keep the
            // previous frame's values until UpdateDisable runs.
            msMsState = Mouse.GetState();

            // Mouse activity is reset every frame; only a MouseActive set after Update and before
            // UpdateDisable survives.
            bSetMouseActive = false;

            // The pending click flag follows the left button. A click held across frames is
            // therefore reported by Press("LeftClick") and UpdateClick only on its first frame.
            if (msMsState.LeftButton == ButtonState.Pressed)
                bSetClickDisable = true;
            else
                bSetClickDisable = false;

            // Any confirm or cancel button still held marks input as blocked for the next frame,
            // so one press fires once.
            if (gpsGamepadState.Buttons.A == ButtonState.Pressed || gpsGamepadState.Buttons.B == ButtonState.Pressed ||
                gpsGamepadState.Buttons.Start == ButtonState.Pressed || gpsGamepadState.Buttons.Back == ButtonState.Pressed ||
                ksKeyState.IsKeyDown(dictKeys["A"]) || ksKeyState.IsKeyDown(dictKeys["B"]) ||
                ksKeyState.IsKeyDown(dictKeys["Start"]) || ksKeyState.IsKeyDown(dictKeys["Back"]))
                bSetInputDisable = true;
            else
                bSetInputDisable = false;

            // Map input uses its own flag covering the map keys and all face buttons, so a press
            // that opened the map is not read again by it.
            if (ksKeyState.IsKeyDown(dictKeys["Select"]) || ksKeyState.IsKeyDown(dictKeys["Shop"]) ||
                ksKeyState.IsKeyDown(dictKeys["Bestiary"]) || ksKeyState.IsKeyDown(dictKeys["Options"]) ||
                ksKeyState.IsKeyDown(dictKeys["Credits"]) || ksKeyState.IsKeyDown(dictKeys["Quit"]) ||
                gpsGamepadState.Buttons.A == ButtonState.Pressed || gpsGamepadState.Buttons.B == ButtonState.Pressed ||
                gpsGamepadState.Buttons.X == ButtonState.Pressed || gpsGamepadState.Buttons.Y == ButtonState.Pressed ||
                gpsGamepadState.Buttons.Start == ButtonState.Pressed || gpsGamepadState.Buttons.Back == ButtonState.Pressed)
                bSetInputMapDisable = true;
            else
                bSetInputMapDisable = false;

            // X and Y share the attack flag, kept apart from A, B, Start and Back. Holding X
            // blocks a fresh Y, but a held A does not block X.
            if (gpsGamepadState.Buttons.X == ButtonState.Pressed || gpsGamepadState.Buttons.Y == ButtonState.Pressed ||
                ksKeyState.IsKeyDown(dictKeys["X"]) || ksKeyState.IsKeyDown(dictKeys["Y"]))
                bSetInputAttackDisable = true;
            else
                bSetInputAttackDisable = false;

            // Triggers count as held from 0.2, matching the trigger threshold used in Press.
            if (gpsGamepadState.Buttons.LeftShoulder == ButtonState.Pressed || gpsGamepadState.Buttons.RightShoulder == ButtonState.Pressed ||
                gpsGamepadState.Triggers.Left >= 0.2f || gpsGamepadState.Triggers.Right >= 0.2f ||
                ksKeyState.IsKeyDown(dictKeys["LS"]) || ksKeyState.IsKeyDown(dictKeys["RS"]) ||
                ksKeyState.IsKeyDown(dictKeys["LT"]) || ksKeyState.IsKeyDown(dictKeys["RT"]))
                bSetShoulderDisable = true;
            else
                bSetShoulderDisable = false;

            // Any nonzero stick reading counts, with no dead zone, so slight stick drift keeps
            // this flag set.
            if (gpsGamepadState.ThumbSticks.Left.Y != 0 || gpsGamepadState.ThumbSticks.Left.X != 0)
                bSetThumbDisable = true;
            else
                bSetThumbDisable = false;

            // Any direction held (stick past the 0.15 dead zone, a pad direction or a key) blocks
            // directions for the next frame, so one press moves once.
            if (gpsGamepadState.ThumbSticks.Left.Y > -0.15f && gpsGamepadState.ThumbSticks.Left.Y < 0.15f &&
                gpsGamepadState.ThumbSticks.Left.X > -0.15f && gpsGamepadState.ThumbSticks.Left.X < 0.15f &&
                gpsGamepadState.DPad.Up == ButtonState.Released && gpsGamepadState.DPad.Down == ButtonState.Released &&
                gpsGamepadState.DPad.Left == ButtonState.Released && gpsGamepadState.DPad.Right == ButtonState.Released &&
                ksKeyState.IsKeyUp(dictKeys["Up"]) && ksKeyState.IsKeyUp(dictKeys["Down"]) &&
                ksKeyState.IsKeyUp(dictKeys["Left"]) && ksKeyState.IsKeyUp(dictKeys["Right"]))
                bSetDirDisable = false;
            else
                bSetDirDisable = true;
        }

        /// <summary>
        /// Reports the public bMouseMoved field as it stands; this method does no comparison of
        /// positions.
        /// </summary>
        public bool MouseMove()
        {
            return bMouseMoved; 
        }

        /// <summary>
        /// Fires on a held left button only when the click was not already held last frame and the
        /// mouse was marked active; iMouseOnNumber picks the action and iMouseOnValue its argument.
        /// </summary>
        public void UpdateClick() //Runs the Click options for mouse
        {
            // The click must be new (not held at the last UpdateDisable), pressed in the current
            // snapshot and in a frame marked active. For UpdateClick to fire, it must run after
            // Update and before UpdateDisable, as Press does.
            if (!bClickDisable && msMsState.LeftButton == ButtonState.Pressed && bMouseActive)
            {
                // The click sound plays before the switch for every accepted click, including one
                // whose action number matches no case.
                SoundMan.PlaySound((int)Global.Channel.UI, "sound_menuClick");

                // The case labels mix named constants with the literals 9 and 14 to 17. So the
                // named values must be compile-time integers that differ from those literals, or
                // the switch will not compile.
                switch (iMouseOnNumber)
                {
                    // Sets the popup name and the loading flag; the popup itself is handled
                    // outside this class.
                    case Game1.MouseClickAction.QuitMap:
                        Game1.strPopup = "quitMap";
                        SoundMan.PlaySound((int)Global.Channel.UI, "sound_pauseOn");
                        Game1.bLoading = true;
                        break;
                    case Game1.MouseClickAction.Credits:
                        Game1.strPopup = "credits";
                        Game1.bLoading = true;
                        break;
                    // Unlike the popup cases, this changes the game state directly and starts the
                    // menu song instead of setting the loading flag.
                    case Game1.MouseClickAction.Options:
                        SoundMan.PlaySound((int)Global.Channel.Song, "song_chestersPad");
                        SoundMan.PlaySound((int)Global.Channel.UI, "sound_pauseOn");
                        Game1.currentState = Game1.GameState.MenuNew;
                        Game1.strActiveMenu = "Options";
                        Global.UpdateSettings();
                        break;
                    case Game1.MouseClickAction.Shop:
                        Game1.strPopup = "shop";
                        Game1.bLoading = true;
                        break;
                    case Game1.MouseClickAction.Bestiary:
                        Game1.strPopup = "bestiary";
                        Game1.bLoading = true;
                        break;
                    // Uses the map's current Selection, not MouseOnValue. The load text and level
                    // number are copied into Global before StartLevel is called with the
                    // selection's title.
                    case Game1.MouseClickAction.StartLevel:
                        Global.strLoadText = Game1.mapMain.Selection.LoadText;
                        Global.iLevel = Game1.mapMain.Selection.LevelNumber;
                        Game1.StartLevel(Game1.mapMain.Selection.Title);
                        break;
                    // MouseOnValue is passed straight through as the map target.
                    case Game1.MouseClickAction.MoveTo:
                        Game1.mapMain.MoveTo(iMouseOnValue);
                        break;
                    case Game1.MouseClickAction.Travel:
                        // As on the map's Select key, trial mode does not allow map travel; only
                        // the sound plays.
                        SoundMan.PlaySound((int)Global.Channel.UI, "sound_pauseOff");
                        if (Game1.bIsTrialMode)
                            break;
                        Game1.returnState = Game1.GameState.Map;
                        Game1.bDrawTransition = true;
                        Game1.mapMain.strNextMap = Game1.mapMain.Selection.Title;
                        break;
                    // Closes the popup and drops the comic texture. It also clears every
                    // registered click region, so stale regions cannot fire on the next click.
                    case 9:
                        Game1.strPopup = "";
                        Game1.t2Comic = null;
                        SoundMan.PlaySound((int)Global.Channel.UI, "sound_bstClose");
                        Game1.lstMouseClicks.Clear();
                        break;
                    case Game1.MouseClickAction.QuitGameCancel:
                        SoundMan.PlaySound((int)Global.Channel.UI, "sound_pauseOff");
                        Game1.strPopup = "";
                        // The prompt's regions go too, or a later click there would still quit.
                        Game1.lstMouseClicks.Clear();
                        break;
                    // Only raises the quit flag; the exit happens wherever that flag is read.
                    case Game1.MouseClickAction.QuitGame:
                        Game1.bQuit = true;
                        break;
                    case Game1.MouseClickAction.PressStart:
                        Game1.bStart = true;
                        break;
                    // Flips between 0 and 1. Any nonzero value counts as on, so 2 becomes 0.
                    case Game1.MouseClickAction.CreditsPage: //Toggle credits
                        if (Game1.iDisplayCredits == 0)
                            Game1.iDisplayCredits = 1;
                        else
                            Game1.iDisplayCredits = 0;
                        SoundMan.PlaySound((int)Global.Channel.UI, "sound_menuTick");
                        break;
                    // Saves before starting the transition back to the start screen. The quit
                    // popup, its texture and all click regions are then cleared.
                    case Game1.MouseClickAction.SaveQuit:
                        Game1.SaveData();
                        Game1.returnState = Game1.GameState.PressStart;
                        SoundMan.PlaySound((int)Global.Channel.UI, "sound_pauseOff");
                        Game1.bDrawTransition = true;
                        Game1.strPopup = "";
                        Game1.t2Quit = null;
                        Game1.lstMouseClicks.Clear();
                        break;
                    // MouseOnValue selects the bestiary category directly, so the region must
                    // carry a valid category number.
                    case Game1.MouseClickAction.ChangeBstCat:
                        SoundMan.PlaySound((int)Global.Channel.UI, "sound_bstCatChange");
                        Game1.bst.ActiveBst = iMouseOnValue;
                        break;
                    // A value of 0 calls ChangeEntry(true) and any other value calls
                    // ChangeEntry(false). For example, 1 and -1 both go the same way.
                    case Game1.MouseClickAction.ChangeBstPage:
                        if (iMouseOnValue == 0)
                            Game1.bst.ChangeEntry(true);
                        else
                            Game1.bst.ChangeEntry(false);
                        break;
                    // Mirrors the bestiary category change, but for the shop.
                    case 14: //Shop category change
                        SoundMan.PlaySound((int)Global.Channel.UI, "sound_bstCatChange");
                        Game1.shop.ActiveShop = iMouseOnValue;
                        break;
                    // Same rule as the bestiary page change: 0 means ChangeEntry(true) and
                    // anything else means false.
                    case 15: //Shop index change
                        if (iMouseOnValue == 0)
                            Game1.shop.ChangeEntry(true);
                        else
                            Game1.shop.ChangeEntry(false);
                        break;
                    // Any checks on the purchase happen inside TryPurchase.
                    case 16: //Purchase
                        Game1.shop.TryPurchase();
                        break;
                    case 17: //Message box, "OK"
                        Game1.shop.Message = "";
                        // Removes the newest click region; this throws if the list is empty.
                        Game1.lstMouseClicks.RemoveAt(Game1.lstMouseClicks.Count()-1);
                        break;
                }
            }
        }

        /// <summary>
        /// Call after Update each frame; the flags read by Press and PressDir lag the polled state
        /// by this step.
        /// </summary>
        public void UpdateDisable()
        {
            // Each pending value replaces the live flag outright, so a button released this frame
            // unblocks on the very next query.
            if (bSetInputDisable)
                bInputDisable = true;
            else
                bInputDisable = false;

            if (bSetInputAttackDisable)
                bInputAttackDisable = true;
            else
                bInputAttackDisable = false;

            if (bSetThumbDisable)
                bThumbDisable = true;
            else
                bThumbDisable = false;

            if (bSetShoulderDisable)
                bShoulderDisable = true;
            else
                bShoulderDisable = false;

            if (bSetDirDisable)
                bDirDisable = true;
            else
                bDirDisable = false;

            // Left holding the current button state, so the next UpdateClick and
            // Press("LeftClick") ignore a button that is still down.
            bClickDisable = bSetClickDisable;

            // Update clears the pending value each frame. The mouse is therefore active for the
            // next click check only if MouseActive was assigned during this frame.
            bMouseActive = bSetMouseActive;

            // Copied last, alongside the click flag, by direct assignment rather than the if/else
            // form above; the effect is the same.
            bInputMapDisable = bSetInputMapDisable;
        }

        /// <summary>
        /// Same as the two-argument form with ignoreDisable false, so a held direction reports only
        /// on its first frame.
        /// </summary>
        public bool PressDir(string strDir) //Checks a direction, honouring DirDisable
        {
            return PressDir(strDir, false);
        }

        /// <summary>
        /// With ignoreDisable false, this returns false while a direction was already held last
        /// frame.
        /// </summary>
        public bool PressDir(string strDir, bool ignoreDisable) //Checks if up/down/left/right were pressed
        {
            // An unknown direction name falls through to false, as does any name while directions
            // are blocked.
            if (bDirDisable && !ignoreDisable)
                return false;
            else if (strDir == "Up")
            {
                // Example: the stick moves to Y 0.3 from rest. The first PressDir("Up") returns
                // true. On later frames the dir flag is set, so it returns false until the stick
                // returns inside ±0.15 and nothing else is held.
                if (gpsGamepadState.ThumbSticks.Left.Y > 0.15f || gpsGamepadState.DPad.Up == ButtonState.Pressed)
                    return true;
                else if (ksKeyState.IsKeyDown(dictKeys["Up"]))
                    return true;
                else
                    return false;
            }
            else if (strDir == "Down")
            {
                // Down needs -0.2 on the stick while the other directions use 0.15.
                if (gpsGamepadState.ThumbSticks.Left.Y < -.2f || gpsGamepadState.DPad.Down == ButtonState.Pressed)
                    return true;
                else if (ksKeyState.IsKeyDown(dictKeys["Down"]))
                    return true;
                else
                    return false;
            }
            else if (strDir == "Left")
            {
                // The stick must pass -0.15 on X, the same dead zone Update uses for the held
                // check.
                if (gpsGamepadState.ThumbSticks.Left.X < -.15f || gpsGamepadState.DPad.Left == ButtonState.Pressed)
                    return true;
                else if (ksKeyState.IsKeyDown(dictKeys["Left"]))
                    return true;
                else
                    return false;
            }
            else if (strDir == "Right")
            {
                // A D-pad press, a stick reading above 0.15 or the bound Right key each count; any
                // one is enough.
                if (gpsGamepadState.ThumbSticks.Left.X > 0.15f || gpsGamepadState.DPad.Right == ButtonState.Pressed)
                    return true;
                else if (ksKeyState.IsKeyDown(dictKeys["Right"]))
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Same as the two-argument form with Down false, so it reports only the first frame of a
        /// press.
        /// </summary>
        public bool Press(string strButton) //Checks if a given button was pressed
        {
            return Press(strButton, false);
        }

        /// <summary>
        /// Down true skips the held check and reports the button while it is held; false reports it
        /// only on the first frame of a press.
        /// </summary>
        public bool Press(string strButton, bool Down)
        {
            // Unknown button names match no case and return false.
            bool bResult = false;

            switch (strButton)
            {
                // Shares the click flag with UpdateClick, so both see the same fresh click.
                case "LeftClick":
                    if ((Down || !bClickDisable) && msMsState.LeftButton == ButtonState.Pressed)
                        bResult = true;
                    break;
                // Pad A serves both Select and "A", each behind a different flag. A held A sets
                // both pending flags in Update, so neither repeats.
                case "Select":
                    if ((Down || !bInputMapDisable) && (gpsGamepadState.Buttons.A == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["Select"])))
                        bResult = true;
                    break;
                case "Shop":
                    if ((Down || !bInputMapDisable) && (gpsGamepadState.Buttons.Y == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["Shop"])))
                        bResult = true;
                    break;
                // On the pad, the map actions Bestiary, Credits, Shop, Options and Quit use B, X,
                // Y, Start and Back.
                case "Bestiary":
                    if ((Down || !bInputMapDisable) && (gpsGamepadState.Buttons.B == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["Bestiary"])))
                        bResult = true;
                    break;
                case "Credits":
                    if ((Down || !bInputMapDisable) && (gpsGamepadState.Buttons.X == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["Credits"])))
                        bResult = true;
                    break;
                case "Options":
                    if ((Down || !bInputMapDisable) && (gpsGamepadState.Buttons.Start == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["Options"])))
                        bResult = true;
                    break;
                case "Quit":
                    if ((Down || !bInputMapDisable) && (gpsGamepadState.Buttons.Back == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["Quit"])))
                        bResult = true;
                    break;
                // A, B, Start and Back share one flag. Holding any one blocks a fresh press of the
                // others until all are released.
                case "A":
                    if ((Down || !bInputDisable) && (gpsGamepadState.Buttons.A == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["A"])))
                        bResult = true;
                    break;
                case "B":
                    if ((Down || !bInputDisable) && (gpsGamepadState.Buttons.B == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["B"])))
                        bResult = true;
                    break;
                // Gated by the attack flag, so a held A or B does not stop a new X from
                // registering.
                case "X":
                    if ((Down || !bInputAttackDisable) && (gpsGamepadState.Buttons.X == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["X"])))
                        bResult = true;
                    break;
                case "Y":
                    if ((Down || !bInputAttackDisable) && (gpsGamepadState.Buttons.Y == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["Y"])))
                        bResult = true;
                    break;
                case "Start":
                    if ((Down || !bInputDisable) && (gpsGamepadState.Buttons.Start == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["Start"])))
                        bResult = true;
                    break;
                case "Back":
                    if ((Down || !bInputDisable) && (gpsGamepadState.Buttons.Back == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["Back"])))
                        bResult = true;
                    break;
                // All four shoulder and trigger inputs share one flag. For example, holding LT
                // blocks a fresh RS press until everything is released.
                case "LeftShoulder":
                    if ((Down || !bShoulderDisable) && (gpsGamepadState.Buttons.LeftShoulder == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["LS"])))
                        bResult = true;
                    break;
                case "RightShoulder":
                    if ((Down || !bShoulderDisable) && (gpsGamepadState.Buttons.RightShoulder == ButtonState.Pressed || ksKeyState.IsKeyDown(dictKeys["RS"])))
                        bResult = true;
                    break;
                case "LeftTrigger":
                    // Strictly above 0.2 here, while Update treats exactly 0.2 as held.
                    if ((Down || !bShoulderDisable) && (gpsGamepadState.Triggers.Left > 0.2f || ksKeyState.IsKeyDown(dictKeys["LT"])))
                        bResult = true;
                    break;
                case "RightTrigger":
                    // Example: a right trigger at 0.5 reports true on its first frame. Its reading
                    // is at least 0.2, so the shoulder flag then blocks it until it drops below
                    // 0.2.
                    if ((Down || !bShoulderDisable) && (gpsGamepadState.Triggers.Right > 0.2f || ksKeyState.IsKeyDown(dictKeys["RT"])))
                        bResult = true;
                    break;
            }
            // At most one case runs, so the result reflects only the named button.
            return bResult;
        }
    }
}
