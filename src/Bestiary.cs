/*
 * Keeps the three bestiary categories. At construction it reads every entry from an XML file into
 * one dictionary per category, keyed by entry id, and it tracks the ids the player has unlocked in
 * three parallel lists. Load must run before Draw, because it fetches the textures and fonts and
 * registers the screen's mouse regions; Unload drops those references and clears the loaded flag.
 * While the screen is open, Update turns controller presses into category or page changes, or
 * closes the screen. The current category and a remembered page position per category are shared
 * by navigation and drawing, and DrawEntry turns the page position into a dictionary key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
 
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
 
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System.Xml.Linq;
 
namespace ChesterClean
{
    public class Bestiary
    {
        /// <summary>
        /// One list of unlocked entry ids per category, indexed 0 to 2 like lstEntries; DrawEntry
        /// shows an entry in full only when its key is in the matching list.
        /// </summary>
        List<int>[] lstUnlocked;
        /// <summary>
        /// Current category, 0 to 2. ChangeBestiary wraps it, but the ActiveBst setter stores any
        /// value, and the three-slot arrays need it in range.
        /// </summary>
        int iActiveBst;

        Texture2D t2Background;
        /// <summary>
        /// Holds one 1024 by 128 header strip per category, stacked vertically; Draw reads strip
        /// 128 * iActiveBst, so category 2 starts at y 256.
        /// </summary>
        Texture2D t2BstHeader;

        /// <summary>
        /// Two sheets, loaded as bstSheet_0 and bstSheet_1. An entry's sheet number must be 0 or 1,
        /// and its row and frame pick a 256 by 256 cell.
        /// </summary>
        Texture2D[] t2ImageSheets;

        Color[] colBg;

        /// <summary>
        /// Page position per category, counted in dictionary order rather than by entry id, so each
        /// category keeps its page when the player switches away and back.
        /// </summary>
        int[] iActiveEntry;

        SpriteFont fontName;
        SpriteFont fontDesc;

        /// <summary>
        /// One dictionary per category, mapping the XML Id to its entry; FillEntries adds entries
        /// in ascending Sort order.
        /// </summary>
        Dictionary<int, BestiaryEntry>[] lstEntries;

        bool bIsLoaded = false;

        public int ActiveBst
        {
            set
            {
                iActiveBst = value;
            }
            get
            {
                return iActiveBst;
            }
        }

        public List<int>[] getLstUnlocked()
        {
            return lstUnlocked;
        }

        public int getTotalEntries(int iBst)
        {
            return lstEntries[iBst].Count();
        }

        public bool isLoaded()
        {
            return bIsLoaded;
        }

        /// <summary>
        /// Appends iTemp to category iList as given; iList must be 0 to 2.
        /// </summary>
        public void addToLstUnlocked(int iList, int iTemp)
        {
            lstUnlocked[iList].Add(iTemp);
        }

        /// <summary>
        /// Creates empty unlock lists and page positions, then reads the entries from disk.
        /// Textures and fonts are not loaded here, so Load has to run before the first Draw.
        /// </summary>
        public Bestiary(ContentManager content)
        {

            lstUnlocked = new List<int>[] { new List<int>(), new List<int>(), new List<int>() };
            iActiveBst = 0;
            iActiveEntry = new int[3];
            
            colBg = new Color[] {new Color(255, 240, 200), new Color(255, 200, 200), new Color(234, 200, 255)};

            t2ImageSheets = new Texture2D[2];
                
            //Create the entries for the Bestiary
            lstEntries = new Dictionary<int, BestiaryEntry>[] {new Dictionary<int, BestiaryEntry>(), 
                                                            new Dictionary<int, BestiaryEntry>(), 
                                                            new Dictionary<int, BestiaryEntry>()};
            lstUnlocked[0] = new List<int>();
                lstUnlocked[1] = new List<int>();
                lstUnlocked[2] = new List<int>();

            // A missing file, a missing element or a non-integer number field throws out of the
            // constructor.
            FillEntries();
        }

        /// <summary>
        /// Unlock an entry if the entry isn't in that category's list already, and play the sound
        /// </summary>
        /// <param name="iBst">The bestiary category index</param>
        /// <param name="iId">The id of the entry to unlock</param>
        /// <returns></returns>
        public bool UnlockEntry(int iBst, int iId)
        {
            // Ids already present are ignored, so a list never holds duplicates through this path.
            // addToLstUnlocked skips that check.
            if (!lstUnlocked[iBst].Contains(iId))
            {
                // The sound plays only for a newly added id.
                SoundMan.PlaySound(SoundMan.Sound.Menu, "sound_bstUnlock");

                lstUnlocked[iBst].Add(iId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads the Bestiary entries from the xml file
        /// </summary>
        private void FillEntries()
        {
            //Open our file
            XDocument loaded = XDocument.Load("Content/Story/Bestiary/Entries.xml");

            //Get each individual entry and put the values into a list and sort it by the sort value
            //Just to access it like (entry.bst), (entry.id), etc
            var entries = loaded.Descendants("Entry").Select(entry => new { bst = entry.Element("Bst").Value, id = entry.Element("Id").Value,
                                                                            sort = int.Parse(entry.Element("Sort").Value), sheet = entry.Element("Sheet").Value,
                                                                            row = entry.Element("Row").Value, frame = entry.Element("Frame").Value,
                                                                            name = entry.Element("Name").Value, desc = entry.Element("Desc").Value });
            // OrderBy keeps file order among equal Sort values. This is the order pages follow,
            // since DrawEntry resolves a page position through ElementAt on the dictionary.
            var sortedEntries = entries.OrderBy(entry => entry.sort);

            string strUnlock = "";
            // An Id repeated within one category makes Dictionary.Add throw, while the same Id in
            // different categories is allowed. Desc is split on '#' into one piece per drawn line,
            // so "A#B" becomes two lines.
            foreach (var entry in sortedEntries)//index is not guaruanteed. 
            {
                // Bst must be 0 to 2 because it indexes the three dictionaries; any other value
                // makes the Add below throw.
                int bst = int.Parse(entry.bst);
                //get the unlock desc ready
                if (bst == 0)
                    strUnlock = "-This character has yet to be unlocked.";
                else if (bst == 1)
                    strUnlock = "-Collect brain from enemy to unlock.";
                else if (bst == 2)
                {
                    // Category 2 picks its hint from Sort: 999 gives the in-play hint and 1000 the
                    // shop hint.
                    if (entry.sort < 1000)
                        strUnlock = "-Unlock this entry while playing.";
                    else
                        strUnlock = "-Unlock this entry in the shop.";
                }

                //split the description so we can set the line numbers
                string[] desc = entry.desc.Split('#');

                //add the new entry by key
                lstEntries[bst].Add(int.Parse(entry.id), new BestiaryEntry(int.Parse(entry.sheet), int.Parse(entry.row), int.Parse(entry.frame), entry.name, desc, strUnlock));
            }
        }

        /// <summary>
        /// Change Bestiaries when using the left/right controls and pages with up/down
        /// </summary>
        /// <param name="contInput"></param>
        public void Update(ContInput contInput)
        {
            // The branches are else-if, so only one action happens per call, and closing wins over
            // navigation.
            if (contInput.Press("B", false) || contInput.Press("X", false) || contInput.Press("Start", false) || contInput.Press("A", false)
                || contInput.Press("Back", false) || contInput.Press("Y", false) || contInput.Press("Bestiary"))
            {
                Game1.strPopup = "";
                SoundMan.PlaySound(SoundMan.Sound.Menu, "sound_bstClose");
                // The mouse regions registered by Load are cleared and the save is written before
                // Unload drops the assets.
                Game1.lstMouseClicks.Clear(); Game1.SaveData();
                Unload();
            }
            else if (contInput.PressDir("Left", false))
            {
                // Left moves to the previous category and Right to the next; below, Down steps
                // back a page and Up steps forward.
                ChangeBestiary(false);
            }
            else if (contInput.PressDir("Right", false))
            {
                ChangeBestiary(true);
            }
            else if (contInput.PressDir("Down", false))
            {
                ChangeEntry(false);
            }
            else if (contInput.PressDir("Up", false))
            {
                ChangeEntry(true);
            }

        }

        /// <summary>
        /// Advance a page
        /// </summary>
        /// <param name="bNext"></param>
        public void ChangeEntry(bool bNext)
        {
            SoundMan.PlaySound(SoundMan.Sound.Menu, "sound_bstPage");
            if (bNext)
            {
                // Wraps at both ends: with five entries, forward from 4 gives 0 and backward from
                // 0 gives 4. Each category needs at least one entry, since DrawEntry must find an
                // element at the stored position.
                if (iActiveEntry[iActiveBst] < lstEntries[iActiveBst].Count() - 1)
                {
                    iActiveEntry[iActiveBst]++;//ChangeEntry
                }
                else
                {
                    iActiveEntry[iActiveBst] = 0;
                }
            }
            else
            {
                if (iActiveEntry[iActiveBst] > 0)
                {
                    iActiveEntry[iActiveBst]--;//ChangeEntry
                }
                else
                {
                    iActiveEntry[iActiveBst] = lstEntries[iActiveBst].Count() - 1;
                }
            }
        }

        /// <summary>
        /// Change bestiaries
        /// </summary>
        /// <param name="bNext"></param>
        private void ChangeBestiary(bool bNext)
        {
            SoundMan.PlaySound(SoundMan.Sound.Menu, "sound_bstCatChange");
            if (bNext)
            {
                // Wraps within 0 to 2: next from 2 gives 0, and previous from 0 gives 2. The page
                // position of each category is left as it was.
                if (iActiveBst < 2)
                {
                    iActiveBst++;
                }
                else
                {
                    iActiveBst = 0;
                }
            }
            else
            {
                if (iActiveBst > 0)
                {
                    iActiveBst--;
                }
                else
                {
                    iActiveBst = 2;
                }
            }
        }

        /// <summary>
        /// The background and header are drawn at depths .000001 and .0000011, and then the page
        /// art at depth 0.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            //Bg
            spriteBatch.Draw(t2Background, new Vector2(129, 145), new Rectangle(0, 0, 1024, 512), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .000001f);
            //Draw the title image on top of the Bg at a certain depth, with a slightly lesser depth than the Bg
            spriteBatch.Draw(t2BstHeader, new Vector2(129, 50), new Rectangle(0, 128 * iActiveBst, 1024, 128), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .0000011f);

            DrawEntry(spriteBatch);
        }

        public string getEntryName(int bst, int entryKey)
        {
            // entryKey is the XML Id, not a page position; an unknown key throws
            // KeyNotFoundException.
            return lstEntries[bst][entryKey].getName();
        }

        public int getNumberEntries(int bst)
        {
            return lstEntries[bst].Count();
        }

        /// <summary>
        /// Draw the enemy, its name, info, and some other bits
        /// </summary>
        /// <param name="spriteBatch"></param>
        private void DrawEntry(SpriteBatch spriteBatch)
        {
            // Maps the page position to a key by enumerating the dictionary, then looks up the
            // entry and checks that key against the unlock list. Locked entries are drawn as a
            // dark translucent silhouette with the unlock hint in place of the text.
            int k = lstEntries[iActiveBst].ElementAt(iActiveEntry[iActiveBst]).Key;
            BestiaryEntry curEntry = lstEntries[iActiveBst][k];

            //Display the image for the bestiary entry, as well as the name and description if unlocked
            if (lstUnlocked[iActiveBst].Contains(k))
            {
                //Bst entry image
                spriteBatch.Draw(t2ImageSheets[curEntry.getImageSheet()], new Vector2(180, 270), new Rectangle(256 * curEntry.getSheetFrame(), 256 * curEntry.getSheetRow(), 256, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);

                //Name
                spriteBatch.DrawString(fontName, curEntry.getName(), new Vector2(390, 230), new Color(0, 0, 0, 235));

                //Text
                int iNum = 0;
                // Each piece split from Desc goes on its own line, 45 pixels below the one before,
                // so the third line sits at y 395.
                foreach (string strLine in curEntry.getDesc())
                {
                    spriteBatch.DrawString(fontDesc, strLine, new Vector2(430, 305 + (iNum * 45)), new Color(0, 0, 0, 235));
                    iNum++;
                }
            }
            else
            {
                //Bst entry image
                spriteBatch.Draw(t2ImageSheets[curEntry.getImageSheet()], new Vector2(180, 270), new Rectangle(256 * curEntry.getSheetFrame(), 256 * curEntry.getSheetRow(), 256, 256), new Color(0, 0, 0, 150), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);

                //Name
                spriteBatch.DrawString(fontName, "-ENTRY LOCKED-", new Vector2(390, 230), new Color(0, 0, 0, 235));

                //Text
                spriteBatch.DrawString(fontDesc, curEntry.getUnlockDesc(), new Vector2(430, 350), new Color(0, 0, 0, 235));
            }

            //Page numbers
            spriteBatch.DrawString(fontDesc, "Page " + (iActiveEntry[iActiveBst] + 1) + "/" + lstEntries[iActiveBst].Count() + " (" + Math.Round((double)lstUnlocked[iActiveBst].Count() / lstEntries[iActiveBst].Count() * 100.0, 0) + "% complete)", new Vector2(735, 560), new Color(0, 0, 0, 235));

            // The completion figure is the unlocked count divided by the total, times 100, rounded
            // with Math.Round's default round-half-to-even rule: 1 of 8 gives 12.5, shown as 12.
            // The labels below are 1-based numbers of the neighbouring pages. With 5 entries at
            // position 0, the next label reads 2 and the previous label wraps to 5; at position 4,
            // the next label wraps to 1.
            int iNext;
            if (iActiveEntry[iActiveBst] < lstEntries[iActiveBst].Count() - 1)
                iNext = iActiveEntry[iActiveBst] + 2;
            else
                iNext = 1;

            // The previous label uses the position itself, because the previous page's 1-based
            // number is one less than the current page's.
            int iPrev;
            if (iActiveEntry[iActiveBst] > 0)
                iPrev = iActiveEntry[iActiveBst];
            else
                iPrev = lstEntries[iActiveBst].Count();

            // The previous label sits low, inside the lower page region from Load, and the next
            // label sits high, inside the upper one.
            spriteBatch.DrawString(fontDesc, (iPrev).ToString(), new Vector2(229, 540), new Color(0, 0, 0, 235));
            spriteBatch.DrawString(fontDesc, (iNext).ToString(), new Vector2(244, 224), new Color(0, 0, 0, 235));
        }


        /// <summary>
        /// Must run before Draw. It only appends to Game1.lstMouseClicks, so calling it twice
        /// without Unload in between registers the regions twice.
        /// </summary>
        public void Load(ContentManager content)
        {
            t2Background = content.Load<Texture2D>("Story//Bestiary//bstBg");
            t2BstHeader = content.Load<Texture2D>("Story//Bestiary//bstHead");

                //image sheet
                for (int i = 0; i < t2ImageSheets.Length; i++)
                    t2ImageSheets[i] = content.Load<Texture2D>("Story//Bestiary//bstSheet_" + i);
            //font
            fontName = content.Load<SpriteFont>("fontBstName");
            fontDesc = content.Load<SpriteFont>("fontBstDesc");

            //add mouse clicks
            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(0, 0, 1280, 720), Game1.MouseClickAction.CloseBestiary, 0));

            // After the full-screen close region come three tab regions for categories 0, 1 and 2,
            // left to right across the header.
            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(173, 63, 303, 124), Game1.MouseClickAction.ChangeBstCat, 0));
            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(493, 63, 300, 124), Game1.MouseClickAction.ChangeBstCat, 1));
            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(835, 63, 280, 124), Game1.MouseClickAction.ChangeBstCat, 2));
            // Page region 0 spans y 158 to 282 and holds the next label at (244, 224). Region 1
            // spans y 492 to 636 and holds the previous label at (229, 540).
            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(184, 158, 88, 124), Game1.MouseClickAction.ChangeBstPage, 0));
            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(170, 492, 96, 144), Game1.MouseClickAction.ChangeBstPage, 1));


            // Set last, so isLoaded reports true only after every asset above has loaded without
            // throwing.
            bIsLoaded = true;
        }

        /// <summary>
        /// Drops the background, image sheet and font references and clears the flag, so Load must
        /// run again before the next Draw; entry data and unlock lists stay in memory.
        /// </summary>
        private void Unload()
        {
            t2Background = null;
            for (int i = 0; i < t2ImageSheets.Length; i++)
                t2ImageSheets[i] = null;
            fontName = null;
            fontDesc = null;

            bIsLoaded = false;
        }
    }
}
