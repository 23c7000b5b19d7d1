 
/*
 * Holds one bestiary entry as built by Bestiary.FillEntries: where its picture sits on the image
 * sheets, its name, its description lines and its locked hint. The constructor sets it once, and
 * it is only read afterwards.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
 
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
 
namespace ChesterClean
{
    public class BestiaryEntry
    {
        private int iImageSheet;
        private int iSheetRow;
        /// <summary>
        /// Frame is the column and row is the row of a 256-pixel cell on the sheet chosen by
        /// iImageSheet.
        /// </summary>
        private int iSheetFrame;

        private string strName;
        private string strUnlockDesc;
        /// <summary>
        /// One element per drawn line. The same array instance is stored and returned, so edits
        /// made through getDesc show up in later draws.
        /// </summary>
        private string[] strDesc;

        public int getImageSheet()
        {
            return iImageSheet;
        }
        public int getSheetRow()
        {
            return iSheetRow;
        }
        public int getSheetFrame()
        {
            return iSheetFrame;
        }
        public string getName()
        {
            return strName;
        }
        public string[] getDesc()
        {
            return strDesc;
        }
        public string getUnlockDesc()
        {
            return strUnlockDesc;
        }

        public BestiaryEntry(int iImageSheet, int iSheetRow, int iSheetFrame, string strName, string[] strDesc, string strUnlockDesc)
        {
            this.iImageSheet = iImageSheet;
            this.iSheetRow = iSheetRow;
            this.iSheetFrame = iSheetFrame;
            this.strName = strName;
            this.strDesc = strDesc;
            this.strUnlockDesc = strUnlockDesc;
        }
    }
}
