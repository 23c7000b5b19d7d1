/*
 * A scrolling list menu that shows up to seven items at a time. Update moves the cursor with
 * held-key auto-repeat, wraps at the ends on a fresh press, and scrolls the visible window. It
 * also selects an item under the moving mouse, then passes input to the selected item. Draw paints
 * the background, title, scroll arrows and visible rows. The cursor, window start, repeat counter
 * and arrow flags are static, so every Menu instance shares them, and the DisplayFirst and
 * ActiveItem setters can reset them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    class Menu
    {
        /// <summary>
        /// Counts consecutive updates with Up or Down held; it sets the auto-repeat rate.
        /// </summary>
        static int iMoveDelay = 0;
        /// <summary>
        /// Number of rows visible at once, and also the number of mouse hit boxes.
        /// </summary>
        static int iDisplayNumber = 7;

        static bool bHasUp = false;
        static bool bHasDown = false;

        List<MenuItem> lstItems; //all menu items
        MenuItem miBack; //what item to back out to (like lobby)
        static int iDisplayFirst = 0; //What item should be displayed on the first line
        static int iActiveItem;
        StringBuilder sbTitle;

        public static int DisplayFirst
        {
            set { iDisplayFirst = value; }
        }
        public static int ActiveItem
        {
            set { iActiveItem = value; }
        }

        public List<MenuItem> GetItems()
        {
            return lstItems;
        }

        public Menu(StringBuilder sbTitle)
        {
            this.sbTitle = sbTitle;
            lstItems = new List<MenuItem>();
        }

        public Menu(StringBuilder sbTitle, List<MenuItem> lstItems, MenuItem miBack)
        {
            this.sbTitle = sbTitle;
            this.lstItems = lstItems;
            this.miBack = miBack;
        }

        public void AddItem(MenuItem menuItem)
        {
            lstItems.Add(menuItem);
        }

        public void Update(ContInput contInput, bool bKeyBinding)
        {
            if (!bKeyBinding)
            {
                #region SELECT

                bool bDown = false;
                bool bUp = false;

                bool bCursorDown = contInput.PressDir("Down", true);
                bool bCursorUp = contInput.PressDir("Up", true);

                bool bChosen = false;

                // B activates the back item when one was given. The first constructor leaves it
                // null, so there B does nothing.
                if (contInput.Press("B") && miBack != null)
                    miBack.Activate(contInput);

                if (bCursorDown || bCursorUp)
                {
                    iMoveDelay++;
                }
                else
                {
                    iMoveDelay = 0;
                }

                // Repeat interval by hold length: every 5 updates, then every 4 past 30, every 3
                // past 60 and every 2 past 120.
                int iMoveEvery = 5;

                if (iMoveDelay > 120)
                {
                    iMoveEvery = 2;
                }
                else if (iMoveDelay > 60)
                {
                    iMoveEvery = 3;
                }
                else if (iMoveDelay > 30)
                {
                    iMoveEvery = 4;
                }

                // A fresh press steps once. A held direction steps only after 25 updates, then
                // whenever the counter divides by the interval. That gives a step at 30, then at
                // 32, 36 and so on.
                if (contInput.PressDir("Down",false) || 
                    (bCursorDown && iMoveDelay > 25 && iMoveDelay % iMoveEvery == 0))
                    bDown = true;
                else if (contInput.PressDir("Up",false) || 
                    (bCursorUp && iMoveDelay > 25 && iMoveDelay % iMoveEvery == 0))
                    bUp = true;

                if (bDown)
                {
                    iActiveItem++;
                    bChosen = true;
                }
                else if (bUp)
                {
                    iActiveItem--;
                    bChosen = true;
                }

                // Above the top, a fresh Up wraps to the last item and scrolls so it sits on the
                // bottom row; 10 items gives active 9 and first 3. A repeat instead stops at 0 and
                // drops the tick sound.
                if (iActiveItem < 0)
                {
                    if (contInput.PressDir("Up",false))
                    {
                        iActiveItem = lstItems.Count - 1;
                        if (lstItems.Count > iDisplayNumber)
                            iDisplayFirst = iActiveItem - (iDisplayNumber - 1);
                        else
                            iDisplayFirst = 0;
                    }
                    else
                    {
                        bChosen = false;
                        iActiveItem = 0;
                    }   
                }
                else if (iActiveItem >= lstItems.Count)
                {
                    if (contInput.PressDir("Down",false))
                    {
                        iDisplayFirst = 0;
                        iActiveItem = 0;
                    }
                    else
                    {
                        bChosen = false;
                        iActiveItem = lstItems.Count - 1;
                    }
                }

                // Moving down onto the row just under the window shifts the window so the cursor
                // is the bottom row; first 0 with active 7 gives first 1. Moving up above the
                // window makes the cursor the top row.
                if (iActiveItem >= iDisplayNumber && bDown && (iActiveItem == iDisplayNumber + iDisplayFirst))
                    iDisplayFirst = iActiveItem - (iDisplayNumber - 1);
                else if (iActiveItem < iDisplayFirst && bUp)
                    iDisplayFirst = iActiveItem;

                if (iDisplayFirst == 0)
                    bHasUp = false;
                else
                    bHasUp = true;

                if (lstItems.Count > iDisplayFirst + iDisplayNumber)
                    bHasDown = true;
                else
                    bHasDown = false;

                if (bChosen)
                    SoundMan.PlaySound(1, "sound_menuTick");

                #endregion
            }

            // Runs even while key binding. Each visible row has a 900 by 40 box starting at x 150
            // and y 220, spaced 50 apart, and a cursor touching one selects that item.
            if (contInput.bMouseMoved)
            {
                for (int y = 0; y < iDisplayNumber; y++)
                {
                    int iItemIndex = y + iDisplayFirst;
                    if (iItemIndex >= lstItems.Count) //make sure a menu item exists there
                        break;

                    if (Game1.spCursor.BoundBox().Intersects(new Rectangle(150, 220 + y * 50, 900, 40))
                        && iActiveItem != iItemIndex)
                    {
                        iActiveItem = iItemIndex;
                        SoundMan.PlaySound(1, "sound_menuTick");
                    }
                }
            }

            #region ALL
            // Runs in both modes, so iActiveItem must index an existing item, and an empty list
            // cannot be updated.
            lstItems[iActiveItem].Update(contInput);
            #endregion
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            #region BACKGROUND
            // Stretches a 910 by 512 area of sheet 1 over the full 1280 by 720 view at depth 1.
            spriteBatch.Draw(ContentMan.getSheet(1),
                new Rectangle(0, 0, 1280, 720),
                new Rectangle(0, 0, 910, 512),
                Color.White, 0f, Vector2.Zero, SpriteEffects.None, 1f);
            #endregion

            #region TITLE
            ContentMan.DrawString(spriteBatch, ContentMan.getFont(1),
                sbTitle,
                new Vector2(150, 80),//location
                Color.LightBlue,//front
                Color.Black,//back
                1f
                );
            #endregion

            #region UP DOWN ARROWS
            // Both arrows use the same 64 by 32 region, with the upper one flipped vertically.
            if (bHasUp)
            {
                spriteBatch.Draw(ContentMan.getSheet(0),
                new Vector2(250, 180),
                new Rectangle(0, 0, 64, 32),
                Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.FlipVertically, .5f);
            }
            if (bHasDown)
            {
                spriteBatch.Draw(ContentMan.getSheet(0),
                    new Vector2(250, 570),
                    new Rectangle(0, 0, 64, 32),
                    Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .5f);
            }
            #endregion

            #region ITEMS
            for (int y = 0; y < iDisplayNumber; y++)
            {
                int iItemIndex = y + iDisplayFirst;
                if (iItemIndex >= lstItems.Count) //make sure a menu item exists there
                    break;

                // Items get their row number (0 to 6) rather than their list index, plus whether
                // they are selected.
                lstItems[iItemIndex].Draw(spriteBatch, y, iItemIndex == iActiveItem);
            }
            #endregion
        }
    }
}
