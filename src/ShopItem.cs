/*
 * Holds one shop entry: where its icon lies on an image sheet, its name, its description lines,
 * its price, its id and whether it can still be bought. Everything is set in the constructor.
 * Afterwards only the price and the purchasable flag can change, and the other fields are
 * read-only through getters.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace ChesterClean
{
    public class ShopItem
    {
        private int iImageSheet;
        private int iSheetRow;
        private int iSheetFrame;
        private string strName;
        private string[] strDesc;
        private bool bPurchasable;
        private int iPrice;
        private int iId;

        public int getPrice()
        {
            return this.iPrice;
        }

        public void setPrice(int iPrice)
        {
            this.iPrice = iPrice;
        }

        public int getImageSheet()
        {
            return this.iImageSheet;
        }

        public int getSheetRow()
        {
            return this.iSheetRow;
        }

        public int getSheetFrame()
        {
            return this.iSheetFrame;
        }

        public string getName()
        {
            return this.strName;
        }

        /// <summary>
        /// Returns the stored array itself, so changing its entries changes this item's
        /// description.
        /// </summary>
        public string[] getDesc()
        {
            return this.strDesc;
        }

        public bool getPurchasable()
        {
            return this.bPurchasable;
        }

        public void setPurchasable(bool bTemp)
        {
            this.bPurchasable = bTemp;
        }

        public int getId()
        {
            return this.iId;
        }

        public ShopItem(int iImageSheet, int iSheetRow, int iSheetFrame, string strName, string[] strDesc, int iPrice, int iId)
        {
            this.iImageSheet = iImageSheet;
            this.iSheetRow = iSheetRow;
            this.iSheetFrame = iSheetFrame;
            this.strName = strName;
            this.strDesc = strDesc;
            // Every new item starts as purchasable, whatever the caller passed.
            this.bPurchasable = true;
            this.iPrice = iPrice;
            this.iId = iId;
        }
    }
}
