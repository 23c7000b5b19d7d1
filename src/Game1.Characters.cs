using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        //characters
        /// <summary>
        /// Frames the level stays still after a character switch (Global.iSwitchDelay * 5). The
        /// active character's Update counts it down; platforms, enemies and shots should not move
        /// while it is above 0.
        /// </summary>
        public static int iSwitchPause = 0;

        /// <summary>
        /// Builds lstCharacters in save order; the index is each character's CharId and bestiary
        /// page. Only Chester (0) starts unlocked.
        /// </summary>
        public static void CreateCharacters()
        {
            Character.t2Bar = new Texture2D(game.GraphicsDevice, 1, 1);
            Character.t2Bar.SetData(new Color[] { Color.White });

            lstCharacters.Clear();
            lstCharacters.Add(NewCharacter(0, "Chester", 0, 34, false));
            lstCharacters.Add(new CharacterSketch(CharacterSheet(1), 1));
            lstCharacters.Add(NewCharacter(2, "Bit", 1, 20, false));
            lstCharacters.Add(NewCharacter(3, "Lcd", 5, 15, false));
            lstCharacters.Add(new CharacterBlock(CharacterSheet(4), 4));
            lstCharacters.Add(new CharacterChegami(CharacterSheet(5), 5));
            lstCharacters.Add(new CharacterChesty(CharacterSheet(6), 6));
            lstCharacters.Add(NewCharacter(7, "Gent", 8, 32, false));
            lstCharacters.Add(NewCharacter(8, "Mime", 9, 14, false));
            lstCharacters.Add(NewCharacter(9, "Tank", 16, 17, true));
            lstCharacters.Add(new CharacterShip(CharacterSheet(10), 10));
            lstCharacters.Add(NewCharacter(11, "Chaguru", 10, 19, false));

            // The tank gun fires as long as the attack is held.
            lstCharacters[9].AttackLimit = 6;
            lstCharacters[0].Locked = false;
            charActive = lstCharacters[Global.iCharacter];
        }

        static Character NewCharacter(int iType, string strItemId, int iStandardBullet, int iSpecialBullet, bool bAttackLoop)
        {
            Character chNew = new Character(CharacterSheet(iType), iType);
            chNew.ItemId = strItemId;
            chNew.bstPage = iType;
            chNew.StandardBullet = iStandardBullet;
            chNew.SpecialBullet = iSpecialBullet;
            chNew.AttackLoop = bAttackLoop;
            return chNew;
        }

        static Texture2D CharacterSheet(int iType)
        {
            return game.Content.Load<Texture2D>("Characters/char" + iType);
        }

        /// <summary>
        /// Makes lstCharacters[iNewIndex] the active character in the old one's place; the old
        /// one becomes the last character (B). In a level the game then pauses for the switch
        /// delay.
        /// </summary>
        public static void SwitchCharacter(int iNewIndex, int iOldIndex)
        {
            Global.iLastChar = iOldIndex;
            Global.iCharacter = iNewIndex;
            LoadCharacterSheets();

            lstCharacters[iNewIndex].TakeOver(lstCharacters[iOldIndex]);
            charActive = lstCharacters[iNewIndex];
            charActive.UpdateExp(0);

            if (currentState == GameState.Level)
                iSwitchPause = Global.iSwitchDelay * 5;
        }

        /// <summary>
        /// Switches to the next unlocked character still standing, iStep 1 forwards (RT) or -1
        /// backwards (LT), wrapping round. Returns false when there is none.
        /// </summary>
        public static bool NextCharacter(int iStep)
        {
            int iIndex = Global.iCharacter;
            for (int i = 1; i < lstCharacters.Count; i++)
            {
                iIndex = (iIndex + iStep + lstCharacters.Count) % lstCharacters.Count;
                if (!lstCharacters[iIndex].Locked && !Global.iKnockedCharacters.Contains(iIndex))
                {
                    SwitchCharacter(iIndex, Global.iCharacter);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Switches back to the character used before this one (B), if it is still standing.
        /// </summary>
        public static void LastCharacter()
        {
            if (Global.iLastChar != Global.iCharacter && !lstCharacters[Global.iLastChar].Locked && !Global.iKnockedCharacters.Contains(Global.iLastChar))
                SwitchCharacter(Global.iLastChar, Global.iCharacter);
        }

        /// <summary>
        /// Rebuilds the sheet of every character whose SheetSet is false: its "Characters/charN"
        /// art tinted in its element's colour (as shots are), for Image and SelectPrev.
        /// </summary>
        public static void LoadCharacterSheets()
        {
            foreach (Character chCharacter in lstCharacters)
            {
                if (!chCharacter.SheetSet)
                {
                    Color cElement = Color.White;
                    if (chCharacter.ElementType == 1)
                        cElement = new Color(255, 100, 100);
                    else if (chCharacter.ElementType == 2)
                        cElement = new Color(100, 100, 255);
                    else if (chCharacter.ElementType == 3)
                        cElement = new Color(100, 255, 100);

                    Texture2D t2Base = CharacterSheet(chCharacter.CharId);
                    Color[] cPixels = new Color[t2Base.Width * t2Base.Height];
                    t2Base.GetData(cPixels);
                    for (int i = 0; i < cPixels.Length; i++)
                        cPixels[i] = new Color(cPixels[i].ToVector4() * cElement.ToVector4());

                    Texture2D t2Sheet = new Texture2D(game.GraphicsDevice, t2Base.Width, t2Base.Height);
                    t2Sheet.SetData(cPixels);
                    if (chCharacter.Image.Sheets.ContainsKey(0))
                        chCharacter.Image.Sheets[0].Dispose();

                    chCharacter.Image.Sheets[0] = t2Sheet;
                    chCharacter.Image.Texture = 0;
                    chCharacter.SelectPrev.Sheets[0] = t2Sheet;
                    chCharacter.SelectPrev.Texture = 0;
                    chCharacter.SheetSet = true;
                }
            }
        }
    }
}
