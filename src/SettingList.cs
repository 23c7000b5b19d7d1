/*
 * A setting that holds one entry of a list, chosen by cycling an index. It saves and loads that
 * index rather than the entry itself.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ChesterClean
{
    class SettingList<E> : Setting
    {
        List<E> lstItems;
        int iIndex;

        public SettingList(StringBuilder sbName, List<E> lstItems)
        {
            this.sbName = sbName;
            this.lstItems = lstItems;
            iIndex = 0;
        }

        /// <summary>
        /// Saved as a position, so loading restores whatever entry sits at that position in the
        /// list given to the constructor.
        /// </summary>
        public override string SaveString()
        {
            return iIndex.ToString();
        }

        public override string ToString()
        {
            return lstItems[iIndex].ToString();
        }

        public override void UpdateSetting(ContInput contInput)
        {
            int iCount = lstItems.Count;
            // Right or A steps forward and Left steps back. The index wraps, so with three entries
            // 2 goes to 0 and 0 goes to 2.
            if (contInput.PressDir("Right",false) || contInput.Press("A"))
                iIndex++;
            else if (contInput.PressDir("Left",false))
                iIndex--;
            if (iIndex < 0)
                iIndex = iCount - 1;
            else if (iIndex > iCount - 1)
                iIndex = 0;

            base.UpdateSetting(contInput);
        }

        public override Object GetValue()
        {
            return lstItems[iIndex];
        }

        public override void Set(StringBuilder set)
        {
            iIndex = int.Parse(set.ToString());
        }

        /// <summary>
        /// Selects the entry equal to the given value. A value not in the list keeps the index.
        /// </summary>
        public void SetValue(E value)
        {
            int iFound = lstItems.IndexOf(value);
            if (iFound != -1)
                iIndex = iFound;
        }

    }
}
