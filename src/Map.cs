/*
 * Runs the world-map screen: Load reads a map's XML file and builds the background, the walking
 * character, the selectable map points (MapItem) and their click boxes (MouseClick), then links
 * each point to its up, down, left and right neighbours. Update moves the character toward
 * CharTarget at 8 px per frame, and only once it has arrived does it accept Select, Options and
 * direction input; arrival also refreshes the difficulty and collectible icons under the
 * character. Unlock is called once the selected level is beaten; it records completion, unlocks
 * the listed levels and styles, and refreshes those icons. Draw renders the key legend, the items,
 * the overlays, the character and a pulsing caption for the selected point. Several fields are
 * static, so the last selection per map, the glow pulse and the planet tables persist across Map
 * instances and reloads.
 */
#region Using Statements

#region Using Statements
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

#endregion

namespace ChesterClean
{
    public class Map
    {

        /// <summary>
        /// Last selected item per map, indexed by map number, so map numbers must stay within 0 to
        /// 7. It is static, so a selection made on one map survives leaving and reloading that map.
        /// </summary>
        private static int[] lstSelected = new int[8];

        /// <summary>
        /// Returns the shared array itself, not a copy, so writes through it change the selection
        /// every Map restores.
        /// </summary>
        public int[] getLstSelected()
        {
            return lstSelected;
        }

        /// <summary>
        /// Replaces the shared array for every Map instance; Load reads it by map number, so it
        /// needs at least iMapNumber + 1 entries.
        /// </summary>
        public void setLstSelected(int[] setLst)
        {
            lstSelected = setLst;
        }


        /// <summary>
        /// Read from the MapNumber element in Load; it picks the slot in lstSelected and the
        /// per-map unlock list used by Unlock.
        /// </summary>
        public int MapNumber
        {
            get { return iMapNumber; }
        }

        /// <summary>
        /// Walk target in map coordinates without Offset; Vector2.Zero means no walk is pending,
        /// and Update accepts input only in that state.
        /// </summary>
        public Vector2 CharTarget {get {return v2CharTarget;} set{v2CharTarget = value;}}
        public MapItem Selection { get { return miSelection; } set { miSelection = value; } }
        public Vector2 Offset { get { return v2Offset; } set { v2Offset = value; } }
        public String Title { get { return strTitle; } set { strTitle = value; } }
        public Sprite Background { get { return spBackground; } set { spBackground = value; } }
        public Sprite DifficultyBar { get { return spDifficultyBar; } set { spDifficultyBar = value; } }
        /// <summary>
        /// Returns the live list, so callers that add or remove boxes change what Update tests each
        /// frame.
        /// </summary>
        public List<MouseClick> MouseClicks { get { return lstMouseClicks; } }
        public List<MapItem> Items { get { return lstItems; } }

        private int iSel = 0;

        private int iMapNumber = 1;
        private Vector2 v2Offset = Vector2.Zero;

        private bool bDrawEnd = false;

        /// <summary>
        /// Static flag set when a point is entered with Select; the next Update on any map
        /// refreshes the difficulty bar, so the icons match progress made in the level.
        /// </summary>
        private static bool bReloadBar = false;

        /// <summary>
        /// Shared pulse value for the caption: an even value means rising by 4, an odd value means
        /// falling by 4. Starting at 1 it goes to 2, climbs 2, 6 … 98, then 102 is clamped to odd
        /// 99 and it falls 99, 95 … 3, then -1 becomes 2 again.
        /// </summary>
        private static int iGlow = 1;

        /// <summary>
        /// Difficulty pip count per planet, indexed by the selected item's Index on map 1; for
        /// example, Index 3 gives 4 pips.
        /// </summary>
        private static int[] lstPlanetDifficulty = new int[]{0,1,2,4,5,3,6};

        /// <summary>
        /// Level numbers that belong to each planet, indexed like lstPlanetDifficulty and filled in
        /// by Load; DrawWorldInfo counts progress over these.
        /// </summary>
        private static int[][] lstPlanetLevels = new int[7][];
        
        /// <summary>
        /// v2DrawInfo places the caption (InfoX/InfoY) and v2KeyLoc is the origin of the key legend
        /// and menu click boxes (MenuX/MenuY).
        /// </summary>
        private Vector2 v2DrawInfo, v2KeyLoc;
        private Vector2 v2CharTarget;

        private Sprite spCharacter;

        /// <summary>
        /// Set to the selected item's Title when travel to another map is chosen, together with
        /// Game1.bDrawTransition.
        /// </summary>
        public String strNextMap = "";
        private MapItem miSelection;
        private String strTitle;
        private Sprite spBackground;
        private Sprite spDifficultyBar;
        /// <summary>
        /// Four markers drawn in a row under the character; UpdateDifficultyBar decides how many
        /// are visible.
        /// </summary>
        private Sprite[] spDifficultyBeaten = new Sprite[4];
        /// <summary>
        /// Three icons under a level point, shown when that level's frosting, spork or ship has not
        /// yet been counted.
        /// </summary>
        private Sprite[] spUnlocks = new Sprite[3];
        private Texture2D t2MapItems, t2Money;
        private SpriteFont fontBig;

        private List<MouseClick> lstMouseClicks = new List<MouseClick>();
        private List<MapItem> lstItems = new List<MapItem>();

        private int iSelectEdit = 0;
        private int iSelectSprite = 0;

        private Rectangle mousePos = new Rectangle(0, 0, 25, 25);


        /// <summary>
        /// Appends without checks; the item's list position is what the neighbour indices and
        /// SetSelection refer to.
        /// </summary>
        public void AddItem(MapItem item)
        {
            lstItems.Add(item);
        }

        /// <summary>
        /// Builds the map directly from its XML file; see Load for the file layout it expects.
        /// </summary>
        public Map(String file, ContentManager content)
        {
            Load(file, content);
        }

        public void Load(String file, ContentManager content)
        {
            // Clearing first lets the same Map be reloaded for another file without keeping the
            // old points or click boxes.
            lstItems.Clear();
            lstMouseClicks.Clear();

            // The static planet table is rewritten on every Load with the same values.
            lstPlanetLevels[0] = new int[] { 1, 2, };
            lstPlanetLevels[1] = new int[] { 4, 5, 6, 7, 8, 9 };
            lstPlanetLevels[2] = new int[] { 11, 12, 13, 14, 15, 16 };
            lstPlanetLevels[3] = new int[] { 25, 26, 27, 28, 29, 30 };
            lstPlanetLevels[4] = new int[] { 32, 33, 34, 35, 36, 37 };
            lstPlanetLevels[5] = new int[] { 18, 19, 20, 21, 22, 23 };
            lstPlanetLevels[6] = new int[] { 39, 40, 41, 42, 43, 44 };
            
            XDocument xMapData = XDocument.Load("Content/" + Game1.strDemo + "MapData/" + file + ".xml");

            strTitle = file;
            Texture2D mario = content.Load<Texture2D>("Map\\character");
            // The texture path carries the demo prefix but Name is set to the plain Bg value from
            // the XML.
            Texture2D bg = content.Load<Texture2D>("Map\\" + Game1.strDemo + xMapData.Root.Element("Bg").Value);
            bg.Name = xMapData.Root.Element("Bg").Value;
            t2MapItems = content.Load<Texture2D>("Map\\mapItems");
            t2Money = content.Load<Texture2D>("monIcon");
            fontBig = Game1.fontBig;

            t2MapItems.Name = "mapItems";

            int iSel = int.Parse(xMapData.Root.Element("Selected").Value);
            // Must be set before the items are built, since each MapItem gets it and lstSelected
            // is read with it.
            iMapNumber = int.Parse(xMapData.Root.Element("MapNumber").Value);

            // The start position here is provisional: SetSelection at the end of Load moves the
            // character onto the restored selection.
            spCharacter = new Sprite(mario, new Vector2(int.Parse(xMapData.Root.Element("StartX").Value),int.Parse(xMapData.Root.Element("StartY").Value)) + new Vector2(5,5), 128, 128, 0, 0, .0001f);
            // Animation settings for the walk cycle; Update plays the step sound on frames 2 and
            // 5.
            spCharacter.FrameLast = 5;
            spCharacter.FrameDelay = 6;
            spCharacter.Origin = new Vector2(70, 115);
            // The target equals the start, so the first Update finds the character already there
            // and refreshes the difficulty bar.
            v2CharTarget = new Vector2(int.Parse(xMapData.Root.Element("StartX").Value),int.Parse(xMapData.Root.Element("StartY").Value));
            
            v2DrawInfo = new Vector2(int.Parse(xMapData.Root.Element("InfoX").Value), int.Parse(xMapData.Root.Element("InfoY").Value));
            int menuX = int.Parse(xMapData.Root.Element("MenuX").Value);
            int menuY = int.Parse(xMapData.Root.Element("MenuY").Value);

            // Starts disabled and below the start point; UpdateDifficultyBar later places it 49 px
            // under the character.
            spDifficultyBar = new Sprite(content.Load<Texture2D>("Map\\mapItems"),new Vector2(int.Parse(xMapData.Root.Element("StartX").Value),int.Parse(xMapData.Root.Element("StartY").Value)+32), 192, 128, 0, 3, .00011f);
            spDifficultyBar.Disabled = true;
            spDifficultyBar.FrameDelay = 8;

            // Four identical marker sprites, all disabled until UpdateDifficultyBar shows the
            // right number of them.
            Sprite spBark = new Sprite(content.Load<Texture2D>("Map\\mapItems"), new Vector2(int.Parse(xMapData.Root.Element("StartX").Value), int.Parse(xMapData.Root.Element("StartY").Value) + 32), 64, 64, 6, 6, .00001f);
            spBark.Disabled = true;
            spDifficultyBeaten[0] = spBark;
            spBark = new Sprite(content.Load<Texture2D>("Map\\mapItems"), new Vector2(int.Parse(xMapData.Root.Element("StartX").Value), int.Parse(xMapData.Root.Element("StartY").Value) + 32), 64, 64, 6, 6, .00001f);
            spBark.Disabled = true;
            spDifficultyBeaten[1] = spBark;
            spBark = new Sprite(content.Load<Texture2D>("Map\\mapItems"), new Vector2(int.Parse(xMapData.Root.Element("StartX").Value), int.Parse(xMapData.Root.Element("StartY").Value) + 32), 64, 64, 6, 6, .00001f);
            spBark.Disabled = true;
            spDifficultyBeaten[2] = spBark;
            spBark = new Sprite(content.Load<Texture2D>("Map\\mapItems"), new Vector2(int.Parse(xMapData.Root.Element("StartX").Value), int.Parse(xMapData.Root.Element("StartY").Value) + 32), 64, 64, 6, 6, .00001f);
            spBark.Disabled = true;
            spDifficultyBeaten[3] = spBark;

            // The three collectible icons use different source frames and also start disabled.
            spBark = new Sprite(content.Load<Texture2D>("Map\\mapItems"), new Vector2(int.Parse(xMapData.Root.Element("StartX").Value), int.Parse(xMapData.Root.Element("StartY").Value) + 32), 64, 64, 3, 6, .00001f);
            spBark.Disabled = true;
            spUnlocks[0] = spBark;
            spBark = new Sprite(content.Load<Texture2D>("Map\\mapItems"), new Vector2(int.Parse(xMapData.Root.Element("StartX").Value), int.Parse(xMapData.Root.Element("StartY").Value) + 32), 64, 64, 4, 6, .00001f);
            spBark.Disabled = true;
            spUnlocks[1] = spBark;
            spBark = new Sprite(content.Load<Texture2D>("Map\\mapItems"), new Vector2(int.Parse(xMapData.Root.Element("StartX").Value), int.Parse(xMapData.Root.Element("StartY").Value) + 32), 64, 64, 5, 6, .00001f);
            spBark.Disabled = true;
            spUnlocks[2] = spBark;

            // Centred at 640,360 with a 1280x720 size, so the background fills a 1280x720 screen.
            spBackground = new Sprite(bg, new Vector2(640, 360), 1280, 720, 0, 0, .0009f);

            // Each Item element must contain all of these child elements; a missing one throws on
            // .Value when the query is enumerated in the loop below.
            var itemList = from item in xMapData.Descendants("Item")
                           select new
                           {
                               Title = item.Element("Title").Value,
                               Index = item.Element("Index").Value,
                               LevelNumber = item.Element("LevelNumber").Value,
                               LoadText = item.Element("LoadText").Value,
                               Locked = item.Element("Locked").Value,
                               DestState = item.Element("DestState").Value,
                               SelUp = item.Element("SelUp").Value,
                               SelDown = item.Element("SelDown").Value,
                               SelLeft = item.Element("SelLeft").Value,
                               SelRight = item.Element("SelRight").Value,
                               X = item.Element("X").Value,
                               Y = item.Element("Y").Value,
                               Unlocks = item.Element("Unlocks").Value,
                               Comics = item.Element("Comics").Value,
                               StyleUnlock = item.Element("StyleUnlock").Value
                           };
            
            int i = 0;
            foreach (var item in itemList)
            {
                // The item is added first, so the steps below reach it as the last list entry.
                AddItem(new MapItem(item.Title, item.LoadText, new Vector2(int.Parse(item.X), int.Parse(item.Y)), t2MapItems, item.DestState, int.Parse(item.LevelNumber), iMapNumber));
                // A click on a level point starts its level, and on any other point moves there.
                // Both use a 100x100 box centred on the item.
                if(item.DestState == "Level")
                    lstMouseClicks.Add(new MouseClick(new Rectangle(int.Parse(item.X) - 50, int.Parse(item.Y) - 50, 100, 100), Game1.MouseClickAction.StartLevel, int.Parse(item.Index)));
                else
                    lstMouseClicks.Add(new MouseClick(new Rectangle(int.Parse(item.X) - 50, int.Parse(item.Y) - 50, 100, 100), Game1.MouseClickAction.MoveTo, int.Parse(item.Index)));
                // In trial mode a point with level number -2 is always locked, whatever its Locked
                // element says.
                if (lstItems[lstItems.Count() - 1].LevelNumber == -2 && Game1.bIsTrialMode)
                    lstItems[lstItems.Count() - 1].Locked = true;
                else
                    lstItems[lstItems.Count() - 1].Locked = bool.Parse(item.Locked);

                // Index should match the item's position in the file, because lstSelected stores
                // Index but SetSelection and the neighbour pass index lstItems by position.
                lstItems[lstItems.Count() - 1].Index = int.Parse(item.Index);

                i++;

                // "NA" means no neighbour in that direction; the field then keeps its existing
                // value, which the linking pass treats as none when it is 9999.
                if (!item.SelUp.Equals("NA"))
                    lstItems[lstItems.Count() - 1].TempUp = int.Parse(item.SelUp);
                if (!item.SelDown.Equals("NA"))
                    lstItems[lstItems.Count() - 1].TempDown = int.Parse(item.SelDown);
                if (!item.SelLeft.Equals("NA"))
                    lstItems[lstItems.Count() - 1].TempLeft = int.Parse(item.SelLeft);
                if (!item.SelRight.Equals("NA"))
                    lstItems[lstItems.Count() - 1].TempRight = int.Parse(item.SelRight);

                // Unlock ids are separated by '|'; empty pieces are skipped, so "" gives none and
                // "3|5" adds 3 and 5.
                String[] xIDsUnlocks = item.Unlocks.Split('|');

                foreach (String strID in xIDsUnlocks)
                {
                    if (!strID.Equals(""))
                        lstItems[lstItems.Count() - 1].Unlocks.Add(int.Parse(strID));
                }

                lstItems[lstItems.Count() - 1].Comic = int.Parse(item.Comics);

                lstItems[lstItems.Count() - 1].StyleUnlock = int.Parse(item.StyleUnlock);
            }

            // Neighbours are linked in a second pass because an item can point at one that appears
            // later in the file; an index past the end of the list throws here.
            foreach (MapItem mi in lstItems)
            {
                if (mi.TempUp != 9999)
                    mi.SelUp = lstItems[mi.TempUp];
                if (mi.TempDown != 9999)
                    mi.SelDown = lstItems[mi.TempDown];
                if (mi.TempLeft != 9999)
                    mi.SelLeft = lstItems[mi.TempLeft];
                if (mi.TempRight != 9999)
                    mi.SelRight = lstItems[mi.TempRight];
            }


            // Legend text in Draw is drawn relative to this point, so the labels line up with the
            // click boxes.
            v2KeyLoc = new Vector2(menuX, menuY);
            // The five menu hit boxes are stacked 30 px apart below the key legend at MenuX/MenuY.
            lstMouseClicks.Add(new MouseClick(new Rectangle(menuX, menuY + 30, 154, 28), Game1.MouseClickAction.Shop, 0));
            lstMouseClicks.Add(new MouseClick(new Rectangle(menuX, menuY + 60, 154, 28), Game1.MouseClickAction.Bestiary, 0));
            lstMouseClicks.Add(new MouseClick(new Rectangle(menuX, menuY + 90, 154, 28), Game1.MouseClickAction.Credits, 0));
            lstMouseClicks.Add(new MouseClick(new Rectangle(menuX, menuY + 120, 154, 28), Game1.MouseClickAction.Options, 0));
            lstMouseClicks.Add(new MouseClick(new Rectangle(menuX, menuY + 150, 154, 28), Game1.MouseClickAction.QuitMap, 0));

            // Restores the last selection on this map; on a first visit the slot is 0, so the
            // first item is used.
            SetSelection(lstSelected[iMapNumber]);
            UpdateDifficultyBar();

            // Refreshes shop prices on each map load; Draw reads Game1.shop.iCurrentPrice for the
            // affordable banner.
            Game1.shop.SetCharacterPrices();
        }

        /// <summary>
        /// Moves by list position, for example from a MouseClick's stored index; the same lock rule
        /// as keyboard movement applies.
        /// </summary>
        public void MoveTo(int iIndex)
        {
            MoveTo(lstItems[iIndex]);
        }

        /// <summary>
        /// A null neighbour or a locked point not in Global.lstUnlockedLevels is ignored, so the
        /// character stays where it is.
        /// </summary>
        private void MoveTo(MapItem miNew)
        {
            if (miNew != null && (!miNew.Locked || Global.lstUnlockedLevels.Contains(miNew.LevelNumber)))
            {
                miSelection = miNew;

                // Setting a non-zero target starts the walk in Update, which also blocks input
                // until arrival.
                v2CharTarget = miSelection.Location;
                // All overlays are hidden during the walk because they are positioned relative to
                // the character and would otherwise stay at the old point.
                spDifficultyBar.Disabled = true;
                spDifficultyBeaten[0].Disabled = true;
                spDifficultyBeaten[1].Disabled = true;
                spDifficultyBeaten[2].Disabled = true;
                spDifficultyBeaten[3].Disabled = true;
                spUnlocks[0].Disabled = true;
                spUnlocks[1].Disabled = true;
                spUnlocks[2].Disabled = true;

                // Saved immediately so a reload returns to this point even if the walk has not
                // finished.
                lstSelected[iMapNumber] = miSelection.Index;
            }
        }

        public void Update(ContInput contInput, ContentManager content)
        {
            // Vibration is cleared every frame on the map screen.
            GamePad.SetVibration(Global.contPlayer, 0f, 0f);

            if (iGlow % 2 == 0)
            {
                iGlow += 4;
                if (iGlow >= 100)
                    iGlow = 99;
            }
            else
            {
                iGlow -= 4;
                if (iGlow <= 0)
                    iGlow = 2;
            }

            // Handles a refresh requested when the player left for a level, so the bar reflects
            // results after returning.
            if (bReloadBar)
            {
                UpdateDifficultyBar();
                bReloadBar = false;
            }

            // Shown once, on map 1 only; the flag stops it repeating on later frames or visits.
            if (!Global.bSpaceExplained && iMapNumber == 1)
            {
                Game1.strPopup = "spaceExplain1";
                Global.bSpaceExplained = true;

                // The alert is raised only when the bestiary entry becomes newly unlocked; its
                // type, parameter and counter are read elsewhere.
                if (Game1.bst.UnlockEntry(2, 18))
                {
                    Game1.iDrawAlertParam = 18;
                    Game1.iDrawAlertType = 7;
                    Game1.iDrawAlertCounter = 355;
                }
            }

            spDifficultyBar.Update();
            spCharacter.Update();

            // Click boxes are updated every frame, even during a walk.
            foreach (MouseClick mc in lstMouseClicks)
            {
                mc.Update(contInput);
            }

            foreach (MapItem mapItem in lstItems)
            {
                // Each item gets the selected Index, so the selection must not be null by this
                // point; Load guarantees that through SetSelection.
                mapItem.Update(miSelection.Index, contInput);
            }

            if (v2CharTarget != Vector2.Zero)
            {
                // The target is stored without Offset, so Offset is added here to compare it with
                // the on-screen character position.
                Vector2 vDistanceToTarget = new Vector2((v2CharTarget.X + v2Offset.X) - spCharacter.Location.X, (v2CharTarget.Y + v2Offset.Y) - spCharacter.Location.Y);

                float fChesterMoveVelocity = 8f;

                // Steps are capped at 8 px: a gap of (30, 40) has length 50, so the move is (0.6,
                // 0.8) × 8 = (4.8, 6.4) this frame.
                if (vDistanceToTarget.Length() > fChesterMoveVelocity)
                {
                    vDistanceToTarget.Normalize();
                    vDistanceToTarget *= fChesterMoveVelocity;
                    spCharacter.Location += vDistanceToTarget;
                    // Faces left when moving left and right otherwise, including straight up or
                    // down.
                    if (vDistanceToTarget.X < 0)
                        spCharacter.Effect = SpriteEffects.FlipHorizontally;
                    else
                        spCharacter.Effect = SpriteEffects.None;

                    // Plays a footstep only on one tick of frames 2 and 5, so each step sounds
                    // once rather than every frame.
                    if (spCharacter.FrameCounter % spCharacter.FrameDelay == 1 && (spCharacter.CurrentFrame == 2 || spCharacter.CurrentFrame == 5))
                        SoundMan.PlaySound(1, "sound_mapSteps");
                }
                else
                {
                    // Within 8 px the character snaps onto the point and the target is cleared,
                    // which ends the walk and re-enables input next frame.
                    spCharacter.Location = v2CharTarget + v2Offset;
                    v2CharTarget = Vector2.Zero;

                    // Overlays are placed only now, because their positions are relative to the
                    // character's final location.
                    UpdateDifficultyBar();
                }
            }
            else if (!Game1.bDrawTransition)
            {
                // Opens the options menu over the map and applies the current settings.
                if (contInput.Press("Options"))
                {
                    SoundMan.PlaySound(0, "song_chestersPad");
                    SoundMan.PlaySound(1, "sound_pauseOn");
                    Game1.currentState = Game1.GameState.MenuNew;
                    Game1.strActiveMenu = "Options";
                    Global.UpdateSettings();
                }

                // Publishes the selected point's text and level number globally before starting,
                // so the level or next map can read them.
                if (contInput.Press("Select", false))
                {
                    Global.strLoadText = miSelection.LoadText;
                    Global.iLevel = miSelection.LevelNumber;

                    // Makes the difficulty bar refresh on the next map Update after the player
                    // comes back.
                    bReloadBar = true;

                    if (miSelection.DestState == "Level")
                    {
                        Game1.StartLevel(miSelection.Title);
                    }
                    else if (miSelection.DestState == "Map")
                    {
                        // In trial mode travel to another map only plays a sound and changes
                        // nothing.
                        if (Game1.bIsTrialMode)
                        {
                            SoundMan.PlaySound(1, "sound_pauseOff");
                        }
                        else
                        {
                            // The map change itself happens elsewhere: this only starts the
                            // transition, marks a return to the map state and names the target
                            // map.
                            Game1.returnState = Game1.GameState.Map;
                            SoundMan.PlaySound(1, "sound_pauseOff");
                            Game1.bDrawTransition = true;
                            strNextMap = miSelection.Title;
                        }
                    }
                }

                // Only one direction is taken per frame, checked in the order up, down, left,
                // right.
                if (contInput.PressDir("Up", false))
                {
                    MoveTo(miSelection.SelUp);
                }
                else if (contInput.PressDir("Down", false))
                {
                    MoveTo(miSelection.SelDown);
                }
                else if (contInput.PressDir("Left", false))
                {
                    MoveTo(miSelection.SelLeft);
                }
                else if (contInput.PressDir("Right", false))
                {
                    MoveTo(miSelection.SelRight);
                }
            }
        }

        /// <summary>
        /// Places and shows the overlays for the selected point; it must run after the character
        /// has reached the point, since every position is an offset from the character.
        /// </summary>
        private void UpdateDifficultyBar()
        {
            if (miSelection.DestState.Equals("Level"))
            {
                // Each collectible icon is shown only while its level is missing from the matching
                // global list, so collected items disappear.
                if (!Global.lstFrosting.Contains(miSelection.LevelNumber)) 
                {
                    spUnlocks[0].Location = spCharacter.Location + new Vector2(-38, 67);
                    spUnlocks[0].Disabled = false;
                }
                else
                {
                    spUnlocks[0].Disabled = true;
                }

                if (!Global.lstSporks.Contains(miSelection.LevelNumber)) 
                {
                    spUnlocks[1].Location = spCharacter.Location + new Vector2(-7, 66);
                    spUnlocks[1].Disabled = false;
                }
                else
                {
                    spUnlocks[1].Disabled = true;
                }

                if (!Global.lstShips.Contains(miSelection.LevelNumber))
                {
                    spUnlocks[2].Location = spCharacter.Location + new Vector2(27, 66);
                    spUnlocks[2].Disabled = false;
                }
                else
                {
                    spUnlocks[2].Disabled = true;
                }

                // The lists are checked from lstD down to lstEasy, so the first match wins: lstD
                // shows no markers, lstHard one, lstMedium two, lstEasy three, and a level in none
                // of them shows all four.
                if (Global.lstD.Contains(miSelection.LevelNumber))
                {
                    spDifficultyBar.Location = spCharacter.Location + new Vector2(0,49);
                    spDifficultyBar.Disabled = false;
                    spDifficultyBeaten[3].Location = spCharacter.Location + new Vector2(44,39);
                    spDifficultyBeaten[3].Disabled = true;
                    spDifficultyBeaten[2].Location = spCharacter.Location + new Vector2(14, 39);
                    spDifficultyBeaten[2].Disabled = true;
                    spDifficultyBeaten[1].Location = spCharacter.Location + new Vector2(-16, 39);
                    spDifficultyBeaten[1].Disabled = true;
                    spDifficultyBeaten[0].Location = spCharacter.Location + new Vector2(-46, 39);
                    spDifficultyBeaten[0].Disabled = true;
                }
                else if (Global.lstHard.Contains(miSelection.LevelNumber))
                {
                    spDifficultyBar.Location = spCharacter.Location + new Vector2(0, 49);
                    spDifficultyBar.Disabled = false;
                    spDifficultyBeaten[3].Location = spCharacter.Location + new Vector2(44, 39);
                    spDifficultyBeaten[3].Disabled = false;
                    spDifficultyBeaten[2].Location = spCharacter.Location + new Vector2(14, 39);
                    spDifficultyBeaten[2].Disabled = true;
                    spDifficultyBeaten[1].Location = spCharacter.Location + new Vector2(-16, 39);
                    spDifficultyBeaten[1].Disabled = true;
                    spDifficultyBeaten[0].Location = spCharacter.Location + new Vector2(-46, 39);
                    spDifficultyBeaten[0].Disabled = true;
                }
                else if (Global.lstMedium.Contains(miSelection.LevelNumber))
                {
                    spDifficultyBar.Location = spCharacter.Location + new Vector2(0, 49);
                    spDifficultyBar.Disabled = false;
                    spDifficultyBeaten[3].Location = spCharacter.Location + new Vector2(44, 39);
                    spDifficultyBeaten[3].Disabled = false;
                    spDifficultyBeaten[2].Location = spCharacter.Location + new Vector2(14, 39);
                    spDifficultyBeaten[2].Disabled = false;
                    spDifficultyBeaten[1].Location = spCharacter.Location + new Vector2(-16, 39);
                    spDifficultyBeaten[1].Disabled = true;
                    spDifficultyBeaten[0].Location = spCharacter.Location + new Vector2(-46, 39);
                    spDifficultyBeaten[0].Disabled = true;
                }
                else if (Global.lstEasy.Contains(miSelection.LevelNumber))
                {
                    spDifficultyBar.Location = spCharacter.Location + new Vector2(0, 49);
                    spDifficultyBar.Disabled = false;
                    spDifficultyBeaten[3].Location = spCharacter.Location + new Vector2(44, 39);
                    spDifficultyBeaten[3].Disabled = false;
                    spDifficultyBeaten[2].Location = spCharacter.Location + new Vector2(14, 39);
                    spDifficultyBeaten[2].Disabled = false;
                    spDifficultyBeaten[1].Location = spCharacter.Location + new Vector2(-16, 39);
                    spDifficultyBeaten[1].Disabled = false;
                    spDifficultyBeaten[0].Location = spCharacter.Location + new Vector2(-46, 39);
                    spDifficultyBeaten[0].Disabled = true;
                }
                else
                {
                    spDifficultyBar.Location = spCharacter.Location + new Vector2(0, 49);
                    spDifficultyBar.Disabled = false;
                    spDifficultyBeaten[3].Location = spCharacter.Location + new Vector2(44, 39);
                    spDifficultyBeaten[3].Disabled = false;
                    spDifficultyBeaten[2].Location = spCharacter.Location + new Vector2(14, 39);
                    spDifficultyBeaten[2].Disabled = false;
                    spDifficultyBeaten[1].Location = spCharacter.Location + new Vector2(-16, 39);
                    spDifficultyBeaten[1].Disabled = false;
                    spDifficultyBeaten[0].Location = spCharacter.Location + new Vector2(-46, 39);
                    spDifficultyBeaten[0].Disabled = false;
                }
            }
            else
            {
                spDifficultyBar.Disabled = true;
                spDifficultyBeaten[0].Disabled = true;
                spDifficultyBeaten[1].Disabled = true;
                spDifficultyBeaten[2].Disabled = true;
                spDifficultyBeaten[3].Disabled = true;
            }
        }

        /// <summary>
        /// Called after the selected level is completed; it relies on miSelection still being the
        /// level just played.
        /// </summary>
        public void Unlock()
        {
            // Records completion first, so the counts checked below already include this level.
            Global.LevelComplete(miSelection.LevelNumber);

            // Once lstEasy holds 32 or more levels, level 1000 is unlocked as well; repeated calls
            // unlock it again.
            if (Global.lstEasy.Count() >= 32)
                Global.UnlockLevel(1000);

            foreach (int unlock in miSelection.Unlocks)
            {
                // Ids of 99 or more do not unlock a level; they only decide whether alert type 9
                // is shown.
                if (unlock >= 99)
                {
                    // The alert appears when any one pairing holds: lstEasy has reached the level
                    // count without bCollisionUnlocked, lstHard without bDropRatePlus, lstMedium
                    // without bCheapSpecials, or lstD has reached it while character 11 is still
                    // locked.
                    if (!((Global.bCollisionUnlocked || Global.lstEasy.Count() < Global.lstLevels.Count()) && (Global.bDropRatePlus || Global.lstHard.Count() < Global.lstLevels.Count()) && (Global.bCheapSpecials || Global.lstMedium.Count() < Global.lstLevels.Count()) && (Global.lstD.Count() < Global.lstLevels.Count() || !Game1.lstCharacters[11].Locked)))
                    {
                        Game1.iDrawAlertType = 9;
                        Game1.iDrawAlertCounter = 750;
                    }
                }
                else
                {
                    // Normal ids unlock that level number globally.
                    Global.UnlockLevel(unlock);

                    // Unlocks are also recorded per map for maps 1 to 3 only; other map numbers
                    // keep no such list.
                    if (iMapNumber == 1)
                        Global.lstUnlocksOne.Add(unlock);
                    else if (iMapNumber == 2)
                        Global.lstUnlocksTwo.Add(unlock);
                    else if (iMapNumber == 3)
                        Global.lstUnlocksThree.Add(unlock);
                }
            }

            // A StyleUnlock of 0 means the point unlocks no style.
            if (miSelection.StyleUnlock != 0)
            {
                Global.UnlockStyle(miSelection.StyleUnlock);
            }

            // Refreshes the overlays so newly met difficulties and collectibles show at once.
            UpdateDifficultyBar();
        }

        /// <summary>
        /// Places the character directly on the item at this list position, with no walk; the
        /// position must be in range or the indexer throws.
        /// </summary>
        public void SetSelection(int iSelection)
        {
            miSelection = lstItems[iSelection];

            spCharacter.Location = miSelection.Location;
            // Target equals location, so the next Update treats the character as arrived and
            // places the overlays.
            v2CharTarget = miSelection.Location;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            //draw controls
            spriteBatch.DrawString(Game1.fontBig, Game1.contInput.BoundKeys["Select"].ToString(), v2KeyLoc + new Vector2(18, 2), Color.Black, 0, Vector2.Zero, .55f, SpriteEffects.None, .000001f);
            // Each label shows the key bound to the action whose click box Load placed 30 px
            // lower; the Quit label is drawn smaller.
            spriteBatch.DrawString(Game1.fontBig, Game1.contInput.BoundKeys["Shop"].ToString(), v2KeyLoc + new Vector2(18, 32), Color.Black, 0, Vector2.Zero, .55f, SpriteEffects.None, .000001f);
            spriteBatch.DrawString(Game1.fontBig, Game1.contInput.BoundKeys["Bestiary"].ToString(), v2KeyLoc + new Vector2(20, 60), Color.Black, 0, Vector2.Zero, .55f, SpriteEffects.None, .000001f);
            spriteBatch.DrawString(Game1.fontBig, Game1.contInput.BoundKeys["Credits"].ToString(), v2KeyLoc + new Vector2(18, 88), Color.Black, 0, Vector2.Zero, .55f, SpriteEffects.None, .000001f);
            spriteBatch.DrawString(Game1.fontBig, Game1.contInput.BoundKeys["Options"].ToString(), v2KeyLoc + new Vector2(18, 118), Color.Black, 0, Vector2.Zero, .55f, SpriteEffects.None, .000001f);
            spriteBatch.DrawString(Game1.fontBig, Game1.contInput.BoundKeys["Quit"].ToString(), v2KeyLoc + new Vector2(10, 145), Color.Black, 0, Vector2.Zero, .45f, SpriteEffects.None, .000001f);

            // Items are drawn with the map Offset, matching the offset applied to the character's
            // walk target.
            foreach (MapItem mapItem in lstItems)
            {
                mapItem.Draw(spriteBatch, Color.White, v2Offset);
            }

            // The banner is drawn only when a price is set and the player can afford it; a price
            // of 0 means no banner.
            if (Global.iCash >= Game1.shop.iCurrentPrice && Game1.shop.iCurrentPrice != 0)
            {
                spriteBatch.Draw(t2MapItems, new Vector2(114, 50), new Rectangle(0, 192, 640, 64), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .0000001f);
            }

            // Overlays are drawn every frame; Disabled, set by MoveTo and UpdateDifficultyBar,
            // decides which of them appear.
            spDifficultyBar.Draw(spriteBatch, Color.White);

            spDifficultyBeaten[0].Draw(spriteBatch, Color.White);
            spDifficultyBeaten[1].Draw(spriteBatch, Color.White);
            spDifficultyBeaten[2].Draw(spriteBatch, Color.White);
            spDifficultyBeaten[3].Draw(spriteBatch, Color.White);

            spUnlocks[0].Draw(spriteBatch, Color.White);
            spUnlocks[1].Draw(spriteBatch, Color.White);
            spUnlocks[2].Draw(spriteBatch, Color.White);

            spBackground.Draw(spriteBatch, Color.White);

            spCharacter.Draw(spriteBatch, Color.White);

            // The planet summary panel is shown only on map 1 and only while no popup is open.
            if (iMapNumber == 1 && Game1.strPopup.Equals(""))
            {
                DrawWorldInfo(spriteBatch);
            }

            // The caption is hidden while a popup is open, and its prefix depends on whether the
            // point starts a level or travels to another map.
            if (Game1.strPopup.Equals(""))
            {
                String strLevelText;
                if (miSelection.DestState.Equals("Level"))
                    strLevelText = "LEVEL: ";
                else
                    strLevelText = "TRAVEL: ";
                strLevelText += miSelection.LoadText;
                float fScale = .9f;
                // The main text is grey 150 + iGlow with alpha 100 + iGlow, so over the 2 to 99
                // pulse it runs from 152 to 249 with alpha from 102 to 199.
                spriteBatch.DrawString(Game1.fontUnlockBody, strLevelText, v2DrawInfo, new Color(150 + iGlow, 150 + iGlow, 150 + iGlow, 100 + iGlow), 0f, Vector2.Zero,fScale, SpriteEffects.None, .000000001f);
                // The same text is drawn eight more times one pixel off in every direction, in a
                // darker shade that pulses with iGlow, giving an outline behind the main text.
                spriteBatch.DrawString(Game1.fontUnlockBody, strLevelText, v2DrawInfo + new Vector2(-1,0), new Color(iGlow, iGlow, iGlow, 100 + iGlow), 0f, Vector2.Zero,fScale, SpriteEffects.None, .00000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, strLevelText, v2DrawInfo + new Vector2(-1,-1), new Color(iGlow, iGlow, iGlow, 100 + iGlow), 0f, Vector2.Zero,fScale, SpriteEffects.None, .00000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, strLevelText, v2DrawInfo + new Vector2(-1,1), new Color(iGlow, iGlow, iGlow, 100 + iGlow), 0f, Vector2.Zero,fScale, SpriteEffects.None, .00000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, strLevelText, v2DrawInfo + new Vector2(1,0), new Color(iGlow, iGlow, iGlow, 100 + iGlow), 0f, Vector2.Zero,fScale, SpriteEffects.None, .00000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, strLevelText, v2DrawInfo + new Vector2(1,-1), new Color(iGlow, iGlow, iGlow, 100 + iGlow), 0f, Vector2.Zero,fScale, SpriteEffects.None, .00000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, strLevelText, v2DrawInfo + new Vector2(1,1), new Color(iGlow, iGlow, iGlow, 100 + iGlow), 0f, Vector2.Zero,fScale, SpriteEffects.None, .00000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, strLevelText, v2DrawInfo + new Vector2(0,-1), new Color(iGlow, iGlow, iGlow, 100 + iGlow), 0f, Vector2.Zero,fScale, SpriteEffects.None, .00000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, strLevelText, v2DrawInfo + new Vector2(0,1), new Color(iGlow, iGlow, iGlow, 100 + iGlow), 0f, Vector2.Zero,fScale, SpriteEffects.None, .00000001f);
            }
        }

        /// <summary>
        /// Counts progress for the selected planet on map 1, where the selected item's Index picks
        /// the row in both planet tables.
        /// </summary>
        private void DrawWorldInfo(SpriteBatch spriteBatch)
        {
            int iLocked = 0;
            int iFrosting = 0;
            int iSpork = 0;
            int iShip = 0;
            // An Index outside 0 to 6 throws when indexing the tables; the empty catch then drops
            // the rest of the panel for that frame instead of stopping the draw.
            try
            {
                // Planet 0 has two levels and the others six, so the totals shown are n/2 or n/6.
                int iTotal = lstPlanetLevels[miSelection.Index].Count();
                foreach (int level in lstPlanetLevels[miSelection.Index])
                {
                    // Only the list for the current difficulty counts; for planet 0 at difficulty
                    // 0 with level 1 in lstEasy and level 2 not, iLocked becomes 1 and the panel
                    // reads 1/2.
                    if (!Global.lstEasy.Contains(level) && Global.iDifficulty == 0)
                        iLocked++;
                    if (!Global.lstMedium.Contains(level) && Global.iDifficulty == 1)
                        iLocked++;
                    if (!Global.lstHard.Contains(level) && Global.iDifficulty == 2)
                        iLocked++;
                    if (!Global.lstD.Contains(level) && Global.iDifficulty == 3)
                        iLocked++;

                    // Collectibles are counted whatever the difficulty; the panel then shows how
                    // many of the planet's levels still lack each one.
                    if (Global.lstSporks.Contains(level))
                        iSpork++;
                    if (Global.lstFrosting.Contains(level))
                        iFrosting++;
                    if (Global.lstShips.Contains(level))
                        iShip++;
                }

                spriteBatch.DrawString(Game1.fontUnlockBody, miSelection.LoadText, new Vector2(492, 263), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .0000001f);

                // Shows levels cleared at the current difficulty out of the planet total.
                spriteBatch.DrawString(Game1.fontUnlockBody, (iTotal - iLocked) + "/" + iTotal, new Vector2(698, 335), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .0000001f);

                spriteBatch.DrawString(Game1.fontUnlockBody, (iTotal - iFrosting) + "/" + iTotal, new Vector2(514, 390), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .0000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, (iTotal - iSpork) + "/" + iTotal, new Vector2(608, 390), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .0000001f);
                spriteBatch.DrawString(Game1.fontUnlockBody, (iTotal - iShip) + "/" + iTotal, new Vector2(730, 390), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .0000001f);

                // Draws one pip per difficulty step, 20 px apart from x 661 up to x 741 for five
                // pips.
                if (lstPlanetDifficulty[miSelection.Index] >= 1)
                    spriteBatch.Draw(t2MapItems, new Vector2(661, 290), new Rectangle(448, 384, 64, 64), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .0000001f);
                if (lstPlanetDifficulty[miSelection.Index] >= 2)
                    spriteBatch.Draw(t2MapItems, new Vector2(681, 290), new Rectangle(448, 384, 64, 64), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .0000001f);
                if (lstPlanetDifficulty[miSelection.Index] >= 3)
                    spriteBatch.Draw(t2MapItems, new Vector2(701, 290), new Rectangle(448, 384, 64, 64), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .0000001f);
                if (lstPlanetDifficulty[miSelection.Index] >= 4)
                    spriteBatch.Draw(t2MapItems, new Vector2(721, 290), new Rectangle(448, 384, 64, 64), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .0000001f);
                if (lstPlanetDifficulty[miSelection.Index] >= 5)
                    spriteBatch.Draw(t2MapItems, new Vector2(741, 290), new Rectangle(448, 384, 64, 64), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .0000001f);
                // A difficulty of 6 or more adds five further pips offset by 10 px, at x 671 to
                // 751, at a slightly different layer depth.
                if (lstPlanetDifficulty[miSelection.Index] >= 6)
                {
                    spriteBatch.Draw(t2MapItems, new Vector2(671, 290), new Rectangle(448, 384, 64, 64), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .00000011f);
                    spriteBatch.Draw(t2MapItems, new Vector2(691, 290), new Rectangle(448, 384, 64, 64), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .00000011f);
                    spriteBatch.Draw(t2MapItems, new Vector2(711, 290), new Rectangle(448, 384, 64, 64), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .00000011f);
                    spriteBatch.Draw(t2MapItems, new Vector2(731, 290), new Rectangle(448, 384, 64, 64), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .00000011f);
                    spriteBatch.Draw(t2MapItems, new Vector2(751, 290), new Rectangle(448, 384, 64, 64), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .00000011f);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
