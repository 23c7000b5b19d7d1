/*
 * Holds one selectable entry on a map screen: level and map numbers, title, load text, destination
 * state, links to neighbouring entries in four directions, and unlock data. Apart from the lock,
 * the members are plain stored values with no logic of their own. The animated lock sprite is
 * updated on every Update call. It is drawn only while the entry is locked and its level is not in
 * the global unlocked list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace ChesterClean
{
    public class MapItem
    {
        private int iIndex;
        private int iLevelNumber;
        private int iMapNumber;
        private string strTitle;
        private string strLoadText;
        private Vector2 v2Location;
        private Sprite spLock;
        private bool bLocked;

        /// <summary>
        /// Neighbour links for directional selection; each starts null until it is set through its
        /// Sel property.
        /// </summary>
        private MapItem miSelUp;
        private MapItem miSelDown;
        private MapItem miSelLeft;
        private MapItem miSelRight = null;
        private string strDestState;

        /// <summary>
        /// Each starts at 9999 and is only read and written through the Temp properties.
        /// </summary>
        private int iTempUp = 9999;
        private int iTempDown = 9999;
        private int iTempLeft = 9999;
        private int iTempRight = 9999;

        private int iStyleUnlock;

        /// <summary>
        /// Starts as an empty list. The Unlocks setter stores the list it is given, so later
        /// changes made through either reference are shared.
        /// </summary>
        private List<int> lstUnlocks = new List<int>();

        private int iComic = 0;

        public int Index
        {
            get { return iIndex; }
            set { iIndex = value; }
        }
        public int LevelNumber
        {
            get { return iLevelNumber; }
            set { iLevelNumber = value; }
        }
        public int MapNumber
        {
            get { return iMapNumber; }
            set { iMapNumber = value; }
        }
        public string Title
        {
            get { return strTitle; }
            set { strTitle = value; }
        }
        public string LoadText
        {
            get { return strLoadText; }
            set { strLoadText = value; }
        }
        public Vector2 Location
        {
            get { return v2Location; }
            set { v2Location = value; }
        }
        public bool Locked
        {
            get { return bLocked; }
            set { bLocked = value; }
        }
        public MapItem SelUp
        {
            get { return miSelUp; }
            set { miSelUp = value; }
        }
        public MapItem SelDown
        {
            get { return miSelDown; }
            set { miSelDown = value; }
        }
        public MapItem SelLeft
        {
            get { return miSelLeft; }
            set { miSelLeft = value; }
        }
        public MapItem SelRight
        {
            get { return miSelRight; }
            set { miSelRight = value; }
        }
        public string DestState
        {
            get { return strDestState; }
            set { strDestState = value; }
        }
        public int TempUp
        {
            get { return iTempUp; }
            set { iTempUp = value; }
        }
        public int TempDown
        {
            get { return iTempDown; }
            set { iTempDown = value; }
        }
        public int TempLeft
        {
            get { return iTempLeft; }
            set { iTempLeft = value; }
        }
        public int TempRight
        {
            get { return iTempRight; }
            set { iTempRight = value; }
        }
        public int StyleUnlock
        {
            get { return iStyleUnlock; }
            set { iStyleUnlock = value; }
        }
        public List<int> Unlocks
        {
            get { return lstUnlocks; }
            set { lstUnlocks = value; }
        }
        public int Comic
        {
            get { return iComic; }
            set { iComic = value; }
        }
        /// <summary>
        /// The title-only constructor creates no lock sprite, so Update, and Draw on a locked
        /// entry, need an item built with the full constructor.
        /// </summary>
        public MapItem(string title)
        {
            strTitle = title;
        }
        public MapItem(string title, string loadText, Vector2 location, Texture2D mapItems, string destState,
            int levelNumber, int mapNumber)
        {
            strTitle = title;
            strLoadText = loadText;
            v2Location = location;
            strDestState = destState;
            iLevelNumber = levelNumber;
            iMapNumber = mapNumber;

            // Lock sprite at the entry's position, using 128 by 192 frames that animate through
            // frames 0 to 3 with a delay of 8. Next(4) gives a random start frame from 0 to 3, so
            // separate locks do not animate in step.
            spLock = new Sprite(mapItems, v2Location, 128, 192, 0, 0, .0002f);
            spLock.FrameLast = 3;
            spLock.FrameDelay = 8;
            spLock.Scale = .5f;
            spLock.CurrentFrame = (Global.random.Next(4));
        }
        public void Draw(SpriteBatch spriteBatch, Color tint, Vector2 offset)
        {
            // Unlocking the level globally hides the lock even though bLocked stays true.
            if (bLocked && !Global.lstUnlockedLevels.Contains(iLevelNumber))
            {
                spLock.Draw(spriteBatch, Color.White);
            }
        }
        public void Update(int iActive, ContInput contInput)
        {
            // Advances the lock animation whether or not the lock is drawn.
            spLock.Update();
        }
    }
}
