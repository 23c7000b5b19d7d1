/*
 * A rectangular hot spot on screen that reports what the mouse is over. Each frame, Update checks
 * whether the cursor sprite overlaps the box. If it does, Update writes an action number and value
 * into ContInput and sets the frame of the cursor description sprite, and GetClickValue gives the
 * same action number on demand. Actions 6 and 7 depend on whether the box's value matches the
 * index selected in Game1.mapMain, so both methods must keep that mapping in step.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ChesterClean;

namespace ChesterClean
{
    public class MouseClick
    {
        private Rectangle rectBoundBox;
        public Rectangle BoundBox
        {
            get { return rectBoundBox; }
            set { rectBoundBox = value; }
        }

        /// <summary>
        /// iDescFrame is the cursor description frame shown while hovering, fixed by the
        /// constructor from the action.
        /// </summary>
        private int iClickAction, iClickValue, iDescFrame = 0;
        public int ClickAction
        {
            get { return iClickAction; }
            set { iClickAction = value; }
        }
        public int ClickValue
        {
            get { return iClickValue; }
            set { iClickValue = value; }
        }

        public MouseClick(Rectangle rectBoundBox, int iClickAction, int iClickValue)
        {
            this.rectBoundBox = rectBoundBox;
            this.iClickAction = iClickAction;
            this.iClickValue = iClickValue;
            // Actions not listed here, such as 6 and 7, keep description frame 0; those two choose
            // their frame in Update instead.
            switch (iClickAction)
            {
                case 0://Focus
                    iDescFrame = 0; 
                    break; 
                case 1: //Unfocus
                    iDescFrame = 3;
                    break;
                case 2://LClick
                    iDescFrame = 4;
                    break;
                case 3://RClick
                    iDescFrame = 5;
                    break;
                case 4://Undo
                    iDescFrame = 6;
                    break;
                case 5://Redo
                    iDescFrame = 7;
                    break;
                case 9://Square
                    iDescFrame = 2;
                    break;
                case 10://Select
                    iDescFrame = 0;
                    break;
                case 11://Delete
                    iDescFrame = 7;
                    break;
                case 12://Drag
                    iDescFrame = 0;
                    break;
                case 13://ChangeValue
                    iDescFrame = 0;
                    break;
                case 14://Eraser
                    iDescFrame = 0;
                    break;
                case 15://Selected Tile
                    iDescFrame = 0;
                    break;
                case 16://Multi drag
                    iDescFrame = 9;
                    break;
                case 17://Mult value
                    iDescFrame = 2;
                    break;
                case 18://Duplicate
                    iDescFrame = 0;
                    break;
                case 19://ZoomClick 
                    iDescFrame = 2;
                    break;
                case 21://Delete Stage 
                    iDescFrame = 7;
                    break;
            }
        }

        /// <summary>
        /// Drawn as a translucent grey fill over the box.
        /// </summary>
        internal void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Game1.t2Collision, rectBoundBox, new Color(100, 100, 100, 100));
        }

        public int GetClickValue(ContInput contInput)
        {
            // Example: with click value 3 and selection index 3, action 6 reports 6 and action 7
            // reports 8; with any other index both report 7.
            if (iClickAction == 6)//Map spritesheet
            {
                if (iClickValue == Game1.mapMain.Selection.Index)
                {
                    return 6;
                }
                else
                {
                    return 7;
                }
            }
            else if (iClickAction == 7)//Map spritesheet
            {
                if (iClickValue == Game1.mapMain.Selection.Index)
                {
                    return 8;
                }
                else
                {
                    return 7;
                }
            }
            else
            {
                return iClickAction;
            }
        }

        public void Update(ContInput contInput)
        {
            // When the cursor is not over the box nothing in contInput changes, so values written
            // by an earlier box stay in place; with overlapping boxes the last one updated wins.
            if (Game1.spCursor.BoundBox().Intersects(rectBoundBox))
            {
                contInput.MouseActive = true;
                contInput.MouseOnValue = 4;
                // Matching boxes show description frame 0 and the others frame 1, alongside the
                // same numbers GetClickValue returns.
                if (iClickAction == 6)//Map spritesheet
                {
                    if(iClickValue == Game1.mapMain.Selection.Index)
                    {
                        contInput.MouseOnValue = iClickValue;
                        contInput.MouseOnNumber = 6;
                        Game1.spCursorDesc.CurrentFrame = 0;
                    }
                    else
                    {
                        contInput.MouseOnValue = iClickValue;
                        contInput.MouseOnNumber = 7;
                        Game1.spCursorDesc.CurrentFrame = 1;
                    }
                }
                else if (iClickAction == 7)//Map spritesheet
                {
                    if (iClickValue == Game1.mapMain.Selection.Index)
                    {
                        contInput.MouseOnValue = iClickValue;
                        contInput.MouseOnNumber = 8;
                        Game1.spCursorDesc.CurrentFrame = 0;
                    }
                    else
                    {
                        contInput.MouseOnValue = iClickValue;
                        contInput.MouseOnNumber = 7;
                        Game1.spCursorDesc.CurrentFrame = 1;
                    }
                }
                else
                {
                    // Other actions report their own number and value unchanged, with the frame
                    // picked in the constructor.
                    contInput.MouseOnNumber = iClickAction;
                    contInput.MouseOnValue = iClickValue;
                    Game1.spCursorDesc.CurrentFrame = iDescFrame;
                }
            }
            
        }
    }
}
