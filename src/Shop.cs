/*
 * Runs an in-game store with three tabs: characters (shop 0), element changes for unlocked
 * characters (shop 1) and extras such as modes, bestiary pages and stat boosts (shop 2). Items are
 * read once from an XML file into three dictionaries keyed by StrId, and each tab keeps its own
 * cursor into its dictionary. Load must run before Draw, because it fetches the textures and fonts
 * and registers the mouse regions. Update then routes input to buying, moving around or closing,
 * and closing saves and calls Unload. A purchase checks cash and ThisPurchasable, takes the price,
 * and PurchaseItem applies the effect to shared Global and Game1 state, often leaving a modal
 * message.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using System.Xml.Linq;

namespace ChesterClean
{
    public class Shop
    {
        /// <summary>
        /// The cursor for each of the three tabs. Together with iActiveShop it picks the selected
        /// item everywhere below as lstItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]), so
        /// the cursor is a position in the dictionary's enumeration order.
        /// </summary>
        private int[] iActiveEntry = new int[3];
        private int iActiveShop = 0;
        private Texture2D t2Background, t2BstHeader, t2Popup;
        private Texture2D[] t2ImageSheets = new Texture2D[2];
        private SpriteFont fontName, fontDesc;

        /// <summary>
        /// Character price table, indexed by how many priced characters are still purchasable (see
        /// SetCharacterPrices). Index 0 is used when none remain.
        /// </summary>
        private static int[] iCharPrices = { 0, 2750, 2000, 1400, 1000, 650, 400, 250, 5 };
        /// <summary>
        /// One dictionary per tab, keyed by the StrId read from XML. Items are never removed, so
        /// the positions the cursors use stay the same between calls.
        /// </summary>
        private Dictionary<string, ShopItem>[] lstItems;
        /// <summary>
        /// Non-empty text makes the shop modal. Update then only accepts A to dismiss it, and Draw
        /// shows it in a popup over the item.
        /// </summary>
        private string strMessage;

        /// <summary>
        /// Write-only, so other code can raise a popup. Assigning an empty string hides it again.
        /// </summary>
        public string Message
        {
            set { strMessage = value; }
        }

        /// <summary>
        /// Not range-checked here. It indexes lstItems and iActiveEntry directly, so callers must
        /// stay within 0–2, the range ChangeShop wraps within.
        /// </summary>
        public int ActiveShop
        {
            get { return iActiveShop; }
            set { iActiveShop = value; }
        }

        /// <summary>
        /// Marks an item as no longer purchasable. An unknown shop index or StrId throws, and the
        /// empty catch swallows it, so the call then has no effect. The flag is what
        /// ThisPurchasable reads for ordinary characters and what SetCharacterPrices counts.
        /// </summary>
        public void SetPurchased(int iShop, string strId)
        {
            try
            {
                lstItems[iShop][strId].setPurchasable(false);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// The character price computed by the latest SetCharacterPrices call.
        /// </summary>
        public int iCurrentPrice = 0;

        /// <summary>
        /// The three dictionaries must exist before FillEntries adds to them, and
        /// SetCharacterPrices needs the filled data, so the order matters. Textures and fonts are
        /// only fetched later in Load.
        /// </summary>
        public Shop(ContentManager content)
        {
            strMessage = "";

            lstItems = new Dictionary<string, ShopItem>[] {new Dictionary<string, ShopItem>(), 
                                                               new Dictionary<string, ShopItem>(),
                                                               new Dictionary<string, ShopItem>()};
            FillEntries();
            SetCharacterPrices();

        }

        /// <summary>
        /// Decides whether the selected item can be bought now; any path that assigns nothing
        /// leaves false. Shop 0 uses the item's own flag, except for two characters gated by
        /// progress. Shop 1 needs the target character unlocked. Shop 2 matches on the display
        /// name, so a name with no case here is never offered.
        /// </summary>
        private bool ThisPurchasable()
        {
            bool bReturn = false;
            switch (iActiveShop)
            {
                case 0:
                    // Example: Chaguru is offered only once lstD holds at least as many entries as
                    // lstLevels and character slot 11 is still locked. Before that, or after the
                    // unlock, this returns false.
                    if (lstItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getName().Equals("Chaguru") == false
                        && lstItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getName().Equals("Ches' Cobra") == false)
                        bReturn = lstItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getPurchasable();
                    else
                    {
                        if (lstItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getName().Equals("Chaguru"))
                        {
                            if (Global.lstD.Count >= Global.lstLevels.Count)
                            {
                                if (Game1.lstCharacters[11].Locked == true)
                                    bReturn = true;
                                else
                                    bReturn = false;
                            }
                        }
                        else if (lstItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getName().Equals("Ches' Cobra"))
                        {
                            // An empty lstShips is the requirement, as with the other collectable
                            // lists below. Ches' Cobra is character slot 10.
                            if (Global.lstShips.Count == 0)
                            {
                                if (Game1.lstCharacters[10].Locked == true)
                                    bReturn = true;
                                else
                                    bReturn = false;
                            }
                        }
                    }
                    break;
                case 1:
                    // The item's Id is the character slot. The element change stays on offer for
                    // as long as that character is unlocked, so it can be bought again and again.
                    if (Game1.lstCharacters[lstItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getId()].Locked == true)
                        bReturn = false;
                    else
                        bReturn = true;
                    break;
                case 2:
                    // These cases match the item's Name, while PurchaseItem matches its StrId key,
                    // so both strings in the XML must agree with this code for an item to be both
                    // offered and applied.
                    switch (lstItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getName())
                    {
                        case "Spork-MANIA!":
                            if (Global.lstSporks.Count == 0)
                            {
                                if (Global.iUnlockedStyles.Contains(6) == false)
                                    bReturn = true;
                                else
                                    bReturn = false;
                            }
                            break;
                        case "Frosting-Rave Mode!":
                            if (Global.lstFrosting.Count == 0)
                            {
                                if (Global.bRaveUnlocked == false)
                                    bReturn = true;
                                else
                                    bReturn = false;
                            }
                            break;
                        case "Mystery Ship?!":
                            if (Global.lstShips.Count == 0)
                            {
                                if (Game1.lstCharacters[10].Locked == true)
                                    bReturn = true;
                                else
                                    bReturn = false;
                            }
                            break;
                        case "Collision Detection Mode!":
                            // Each mode below is offered only while its flag is unset and its
                            // difficulty list covers every level. Once bought, the flag hides it.
                            if (Global.bCollisionUnlocked == false)
                            {
                                if (Global.lstEasy.Count >= Global.lstLevels.Count)
                                    bReturn = true;
                                else
                                    bReturn = false;
                            }
                            break;
                        case "Drop Rate++":
                            if (Global.bDropRatePlus == false)
                            {
                                if (Global.lstHard.Count >= Global.lstLevels.Count)
                                    bReturn = true;
                                else
                                    bReturn = false;
                            }
                            break;
                        case "Cheap Specials!":
                            if (Global.bCheapSpecials == false)
                            {
                                if (Global.lstMedium.Count >= Global.lstLevels.Count)
                                    bReturn = true;
                                else
                                    bReturn = false;
                            }
                            break;
                        case "Guaranteed Brain-Drop!":
                            // Only the flag is tested; no progress is required.
                            if (Global.bBrainDrop == true)
                                bReturn = false;
                            else
                                bReturn = true;
                            break;
                        case "Chaguru":
                            if (Global.lstD.Count >= Global.lstLevels.Count)
                            {
                                if (Game1.lstCharacters[11].Locked == true)
                                    bReturn = true;
                                else
                                    bReturn = false;
                            }
                            break;
                        case "Deity Mode":
                            // Completion() must reach 100 before Deity Mode is offered.
                            if (Global.Completion() >= 100.0f)
                            {
                                if (Global.bDeityUnlocked == false)
                                    bReturn = true;
                                else
                                    bReturn = false;
                            }
                            break;

                        case "Sound Test":
                            bReturn = !Global.bSoundTestUnlocked;
                            break;
                        case "'Enemy' Bestiary Entry":
                        // Bestiary pages are always offered, even when every page is owned.
                        // PurchaseItem handles the repeat, and TryPurchase has already taken the
                        // price.
                        case "'Other' Bestiary Entry":
                            bReturn = true;
                            break;
                    }
                    break;

            }
            return bReturn;
        }

        /// <summary>
        /// Reads every Item element from the XML path, which is resolved against the working
        /// directory, not the ContentManager root. Each Item needs all nine child elements, with
        /// numeric fields where int.Parse is used; otherwise Element(...).Value or int.Parse
        /// throws. A Shop value outside 0–2, or a StrId repeated within one shop, also throws.
        /// </summary>
        private void FillEntries()
        {
            //read data from xml
            XDocument doc = XDocument.Load("Content/Story/Shop/Items.xml");
            // The query is deferred; it runs when the foreach below enumerates it.
            var vDims = from entry in doc.Descendants("Item")
                        select new
                        {
                            strId = entry.Element("StrId").Value,
                            id = entry.Element("Id").Value,
                            shop = entry.Element("Shop").Value,
                            price = entry.Element("Price").Value,
                            sheet = entry.Element("Sheet").Value,
                            row = entry.Element("Row").Value,
                            frame = entry.Element("Frame").Value,
                            name = entry.Element("Name").Value,
                            desc = entry.Element("Desc").Value
                        };

            foreach (var entry in vDims)
            {
                 // Desc uses '|' as a line break. Each piece becomes one line in DrawItem, drawn
                 // 45 pixels below the one before.
                 string[] entryDesc = entry.desc.Split('|');
                 lstItems[int.Parse(entry.shop)].Add(entry.strId, 
                                                    new ShopItem(int.Parse(entry.sheet),
                                                        int.Parse(entry.row), int.Parse(entry.frame),
                                                        entry.name, entryDesc,
                                                        int.Parse(entry.price),
                                                        int.Parse(entry.id)));
            }

        }

        /// <summary>
        /// Counts the character items still purchasable, leaving out those priced 1 or 15000, and
        /// gives every such item the same price, iCharPrices[count]. Example: with three counted,
        /// each costs 1400; if a later refresh counts two, each rises to 2000, and with one it is
        /// 2750. The count reads flags set through SetPurchased, so the price only moves once those
        /// change.
        /// </summary>
        public void SetCharacterPrices()
        {
            int i = 0;

            foreach (ShopItem si in lstItems[0].Values)
            {
                if (si.getPrice() != 1 && si.getPrice() != 15000 && si.getPurchasable())
                    i++;
            }

            foreach (ShopItem si in lstItems[0].Values)
            {
                // Items priced 1 or 15000 in the XML keep their price. The same test in the first
                // loop keeps them out of the count.
                if (si.getPrice() != 1 && si.getPrice() != 15000)
                    si.setPrice(iCharPrices[i]);
            }
            iCurrentPrice = iCharPrices[i];
        }

        /// <summary>
        /// Buys only if cash covers the listed price and ThisPurchasable agrees; a failed attempt
        /// only plays a different sound.
        /// </summary>
        public void TryPurchase()
        {
            if (Global.iCash >= lstItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getPrice()
                && ThisPurchasable())
            {
                // Cash is taken before the effect is applied. For characters, PurchaseItem then
                // reprices the ones left, so the new price affects only later buys.
                Global.iCash -= lstItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getPrice();
                SoundMan.PlaySound(1, "sound_shopPurchase");
                PurchaseItem();
            }
            else
            {
                SoundMan.PlaySound(1, "sound_pauseOff");
            }
        }

        /// <summary>
        /// Applies the selected item's effect to shared game state. Each shop-2 branch sets a
        /// message and adds one full-screen click region with it. Update removes that region when
        /// the message is dismissed.
        /// </summary>
        private void PurchaseItem()
        {
            int iElement;
            bool has;
            switch (iActiveShop)
            {
                case 0:
                    //characters
                    Global.UnlockCharacter(lstItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getId());
                    SetCharacterPrices();
                    break;
                case 1:
                    //element change
                    iElement = Global.SwitchElement(Game1.lstCharacters[lstItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getId()].ElementType);
                    Game1.lstCharacters[lstItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getId()].ElementType = iElement;
                    Global.strLastLevel = ""; // so it doesnt start at dialogue if on the map
                    Game1.lstCharacters[lstItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getId()].SheetSet = false;
                    break;
                case 2:
                    // Matched on the XML StrId key, not the display name checked in
                    // ThisPurchasable.
                    switch (lstItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Key)
                    {
                        case "SoundTest":
                            Global.bSoundTestUnlocked = true;
                            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(0, 0, 1280, 720), 17, 0));
                            strMessage = "Sound test has been unlocked!";
                            break;
                        case "EnemyBestiary":
                            // Random.Next excludes its upper bound, so the index runs from 0 to
                            // the entry count minus one. A page already owned can be picked, and
                            // then nothing is unlocked.
                            iElement = Global.random.Next(0, Game1.bst.getNumberEntries(1));
                            if (Game1.bst.getLstUnlocked()[1].Contains(iElement))
                            {
                                SoundMan.PlaySound(1, "chegami_death");
                                Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(0, 0, 1280, 720), 17, 0));
                                strMessage = "Nothing unlocked, a page you already had was picked. D:";
                            }
                            else
                            {
                                Game1.bst.UnlockEntry(1, iElement);
                                Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(0, 0, 1280, 720), 17, 0));
                                strMessage = "Unlocked Bestiary Entry: " + Game1.bst.getEntryName(1, iElement);
                            }
                            break;
                        case "OtherBestiary":
                            // The full-count check has to come first, because the loop below only
                            // ends once it finds a page not yet owned. With every page owned it
                            // would never end.
                            if (Game1.bst.getLstUnlocked()[2].Count() >= Game1.bst.getNumberEntries(2))
                            {
                                Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(0, 0, 1280, 720), 17, 0));
                                strMessage = "You have unlocked all of these pages!";
                            }
                            else
                            {
                                has = false;
                                do
                                {
                                    // Retries random indices until one is new. With few pages left
                                    // this can take many tries; for example, with 1 missing out of
                                    // 20 it averages 20 draws.
                                    iElement = Global.random.Next(0, Game1.bst.getNumberEntries(2));
                                    if (Game1.bst.getLstUnlocked()[2].Contains(iElement) == false)
                                    {
                                        Game1.bst.UnlockEntry(2, iElement);
                                        Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(0, 0, 1280, 720), 17, 0));
                                        strMessage = "Unlocked Other Entry: " + Game1.bst.getEntryName(2, iElement);
                                        has = true;
                                    }
                                } while (has == false);
                            }
                            break;
                        case "MysteryShip":
                            // Slot 10 is the same slot ThisPurchasable checks for Ches' Cobra.
                            Global.UnlockCharacter(10); //ship
                            strMessage = "Ches' Cobra has been unlocked!";
                            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(0, 0, 1280, 720), 17, 0));
                            break;
                        case "FrostingRave":
                            Global.bRaveUnlocked = true;
                            strMessage = "Press \\ while playing to RAVE HARD!";
                            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(0, 0, 1280, 720), 17, 0));
                            break;
                        case "CollisionMode":
                            Global.bCollisionUnlocked = true;
                            strMessage = "Press \\ while playing enter COLLISION DETECTION MODE!";
                            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(0, 0, 1280, 720), 17, 0));
                            break;
                        case "BrainDrop":
                            Global.bBrainDrop = true;
                            strMessage = "Make sure don't already have the brain of the first enemy you kill!";
                            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(0, 0, 1280, 720), 17, 0));
                            break;
                        case "Chogata":
                            // Slot 11 is the slot ThisPurchasable checks for Chaguru.
                            Global.UnlockCharacter(11); //chogata
                            strMessage = "Chogata has been unlocked!";
                            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(0, 0, 1280, 720), 17, 0));
                            break;
                        case "Cheap Specials!":
                            Global.bCheapSpecials = true;
                            // Integer division, so an odd cost rounds down (5 becomes 2). The flag
                            // set just above stops ThisPurchasable from offering this again.
                            Global.iStyleSpecialCost /= 2;
                            strMessage = "Special attacks now use 50% ammo!";
                            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(0, 0, 1280, 720), 17, 0));
                            break;
                        case "Drop Rate++":
                            Global.bDropRatePlus = true;
                            // Multiplying by 0.7 lowers the stored value by 30% (10 becomes 7).
                            // The message describes this as rare items dropping more often.
                            Global.fStyleDropRate *= 0.7f;
                            strMessage = "Rare items will drop more frequently!";
                            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(0, 0, 1280, 720), 17, 0));
                            break;
                        case "Deity Mode":
                            Global.bDeityUnlocked = true;
                            strMessage = "Press \\ while playing enter Deity Mode!";
                            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(0, 0, 1280, 720), 17, 0));
                            break;
                        case "SporkMania":
                            Global.UnlockStyle(6);
                            strMessage = "Secret SPORK STYLE Unlocked!";
                            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(0, 0, 1280, 720), 17, 0));
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// While a message is shown, only A is handled, and it clears the message. Otherwise A
        /// buys, any of six other buttons closes the shop, and directions move between tabs or
        /// entries. The else-if chain lets only one action run per call.
        /// </summary>
        public void Update(ContInput contInput)
        {
            if (strMessage.Equals("") == false)
            {
                if (contInput.Press("A"))
                {
                    strMessage = "";
                    // Removes the last registered click region: the full-screen one PurchaseItem
                    // added together with the message.
                    Game1.lstMouseClicks.RemoveAt(Game1.lstMouseClicks.Count() - 1);
                }
            }
            else
            {
                if (contInput.Press("A"))
                {
                    TryPurchase();
                }
                else if (contInput.Press("B") || contInput.Press("X") || contInput.Press("Start") || contInput.Press("Back") || contInput.Press("Y") || contInput.Press("Shop"))
                {
                    SoundMan.PlaySound(1, "sound_bstClose");
                    Game1.strPopup = "";
                    // Saves before Unload, which clears every mouse region, including the ones
                    // Load registered.
                    Game1.SaveData();
                    Unload();
                }
                else if (contInput.PressDir("Left"))
                {
                    ChangeShop(false);
                }
                else if (contInput.PressDir("Right"))
                {
                    ChangeShop(true);
                }
                else if (contInput.PressDir("Down"))
                {
                    // Down steps back and Up steps forward. This matches the previous and next
                    // numbers DrawItem prints by the lower and upper arrows.
                    ChangeEntry(false);
                }
                else if (contInput.PressDir("Up"))
                {
                    ChangeEntry(true);
                }
            }
        }

        /// <summary>
        /// Moves the current tab's cursor with wraparound. With 5 items, next from index 4 gives 0
        /// and previous from 0 gives 4. Only this tab's cursor changes, so switching tabs returns
        /// to where that tab was left.
        /// </summary>
        public void ChangeEntry(bool bNext)
        {
            SoundMan.PlaySound(1, "sound_bstPage");
            if (bNext)
            {
                if (iActiveEntry[iActiveShop] < lstItems[iActiveShop].Count() - 1)
                {
                    iActiveEntry[iActiveShop]++;
                }
                else
                    iActiveEntry[iActiveShop] = 0;
            }
            else
            {
                if (iActiveEntry[iActiveShop] > 0)
                {
                    iActiveEntry[iActiveShop]--;
                }
                else
                    iActiveEntry[iActiveShop] = lstItems[iActiveShop].Count() - 1;
            }
        }

        /// <summary>
        /// Cycles the tab index through 0, 1 and 2 in either direction, wrapping at both ends.
        /// </summary>
        private void ChangeShop(bool bNext)
        {
            SoundMan.PlaySound(1, "sound_bstCatChange");
            if (bNext)
            {
                if (iActiveShop < 2)
                {
                    iActiveShop++;
                }
                else
                    iActiveShop = 0;
            }
            else
            {
                if (iActiveShop > 0)
                {
                    iActiveShop--;
                }
                else
                    iActiveShop = 2;
            }
        }

        /// <summary>
        /// Draws the background, the header band for the current tab, the selected item, and the
        /// popup when a message is set. The textures come from Load and are null until it runs.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(t2Background, new Vector2(129, 145), new Rectangle(0, 0, 1024, 512), Color.White, 0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.000001f);
            // The header texture stacks one 128-pixel band per tab. Tab 2, for example, takes rows
            // 256–383.
            spriteBatch.Draw(t2BstHeader, new Vector2(129, 50), new Rectangle(0, 128 * iActiveShop, 1024, 128), Color.White, 0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000011f);

            DrawItem(spriteBatch);

            if (strMessage.Equals("") == false)
            {
                // The popup and its text use smaller layer depths than the item drawing.
                spriteBatch.Draw(t2Popup, new Vector2(129, 250), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.00000001f);
                spriteBatch.DrawString(fontDesc, strMessage, new Vector2(230, 345), Color.Black, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0.000000001f);
                spriteBatch.DrawString(fontDesc, "Press _", new Vector2(925, 410), Color.Black, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0.000000001f);
            }
        }

        /// <summary>
        /// Draws the selected item's art, name, and price (or '----'), then its description or
        /// unlock hint and at most one progress line. It also draws the player's cash, the position
        /// counter, and the wrapped neighbour numbers beside the arrows.
        /// </summary>
        private void DrawItem(SpriteBatch spriteBatch)
        {
            //show the item and its purchase requirements 
            ShopItem siItem = lstItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value;

            // -1 marks each progress value as unset. Only the first one set, checked in this order
            // at the end, is drawn.
            int iLevelsDone = -1;
            int iNumberGot = -1;
            float fFinishPercent = -1;
            if (iActiveShop == 2)
            {
                //show progress
                if (siItem.getId() == 7)
                        iLevelsDone = Global.lstEasy.Count;
                    else if (siItem.getId() == 8)
                        iLevelsDone = Global.lstHard.Count;
                    else if (siItem.getId() == 9)
                        iLevelsDone = Global.lstMedium.Count;
                    else if (siItem.getId() == 10)
                        iLevelsDone = Global.lstD.Count;
                    else if (siItem.getId() == 4)
                        iNumberGot = Global.lstLevels.Count - Global.lstSporks.Count;
                    else if (siItem.getId() == 5)
                        iNumberGot = Global.lstLevels.Count - Global.lstFrosting.Count;
                    else if (siItem.getId() == 6)
                        iNumberGot = Global.lstLevels.Count - Global.lstShips.Count;
                    else if (siItem.getId() == 11)
                        fFinishPercent = Global.Completion();
            }
            else if (iActiveShop == 0)
            {
                // For characters not yet offered, Ids 11 and 10 show progress toward their gates.
                if (ThisPurchasable() == false)
                {
                    if (siItem.getId() == 11)
                        iLevelsDone = Global.lstD.Count;
                    else if (siItem.getId() == 10)
                        iNumberGot = Global.lstLevels.Count - Global.lstShips.Count;
                }
            }

            int ix;
            if (ThisPurchasable())
            {
                // A character still for sale is drawn tinted black at alpha 150. Available items
                // in the other tabs draw in full colour.
                if (iActiveShop == 0)
                {
                    spriteBatch.Draw(t2ImageSheets[siItem.getImageSheet()],
                    new Vector2(180, 270),
                    new Rectangle(256 * siItem.getSheetFrame(), 256 * siItem.getSheetRow(), 256, 256),
                    new Color(0, 0, 0, 150), 0f, Vector2.Zero, 1.0f,
                        SpriteEffects.None, 0.0000001f);
                }
                else
                {
                    spriteBatch.Draw(t2ImageSheets[siItem.getImageSheet()],
                    new Vector2(180, 270),
                    new Rectangle(256 * siItem.getSheetFrame(), 256 * siItem.getSheetRow(), 256, 256),
                    Color.White, 0f, Vector2.Zero, 1.0f,
                        SpriteEffects.None, 0.0000001f);

                }
                // write name
                spriteBatch.DrawString(fontName, siItem.getName(),
                            new Vector2(390, 230), new Color(0, 0, 0, 235), 0,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);

                // write price
                spriteBatch.DrawString(fontName, siItem.getPrice().ToString(),
                            new Vector2(640, 450), new Color(0, 0, 0, 235), 0,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);

                // ix counts description rows. Each row sits 45 pixels below the last, starting at
                // y 315.
                ix = 0;
                // writes first desc + changes
                if (iActiveShop == 1)
                {
                    spriteBatch.DrawString(fontDesc, "Current Element: ",
                            new Vector2(430, 315), new Color(0, 0, 0, 235), 0,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);
                    // Element types 1–3 get a coloured label. Any other value leaves the label
                    // blank but still takes up the row.
                    int ie = Game1.lstCharacters[lstItems[iActiveShop].ElementAt(iActiveEntry[iActiveShop]).Value.getId()].ElementType;
                    if (ie == 1)
                        spriteBatch.DrawString(fontDesc, "FIRE",
                            new Vector2(660, 315), new Color(110, 0, 0, 200), 0,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);
                    else if (ie == 2)
                        spriteBatch.DrawString(fontDesc, "WATER",
                            new Vector2(660, 315), new Color(0, 0, 110, 200), 0,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);
                    else if (ie == 3)
                        spriteBatch.DrawString(fontDesc, "GRASS",
                            new Vector2(660, 315), new Color(0, 110, 0, 200), 0,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);

                    // Pushes the description down one row, so in shop 1 two description lines land
                    // at y 360 and 405.
                    ix++;
                }

                // writes desc for item  
                string[] szDesc = siItem.getDesc();
                for (int i = 0; i < szDesc.Length; i++)
                {
                    string szD = szDesc[i];
                    spriteBatch.DrawString(fontDesc, szD,
                            new Vector2(430, 315 + (ix * 45)), new Color(0, 0, 0, 235), 0,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);
                    ix++;
                }
            }
            else
            {
                // When unavailable, only ordinary characters, which are already bought, draw in
                // full colour. The two gated characters, and unavailable items in the other tabs,
                // are tinted.
                if (iActiveShop == 0 && siItem.getName().Equals("Chaguru") == false &&
                    siItem.getName().Equals("Ches' Cobra") == false)
                {
                    spriteBatch.Draw(t2ImageSheets[siItem.getImageSheet()],
                    new Vector2(180, 270),
                    new Rectangle(256 * siItem.getSheetFrame(), 256 * siItem.getSheetRow(), 256, 256),
                    Color.White, 0f, Vector2.Zero, 1.0f,
                        SpriteEffects.None, 0.0000001f);
                }
                else
                {
                    spriteBatch.Draw(t2ImageSheets[siItem.getImageSheet()],
                    new Vector2(180, 270),
                    new Rectangle(256 * siItem.getSheetFrame(), 256 * siItem.getSheetRow(), 256, 256),
                    new Color(0,0,0,150), 0f, Vector2.Zero, 1.0f,
                        SpriteEffects.None, 0.0000001f);

                }
                spriteBatch.DrawString(fontName, siItem.getName(),
                            new Vector2(390, 230), new Color(0, 0, 0, 235), 0,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);

                if (iActiveShop == 0)
                {
                    // Chaguru and Ches' Cobra show an unlock hint while their character slot is
                    // locked. Any other unavailable character, or these two once unlocked, reads
                    // as already purchased.
                    if (siItem.getName().Equals("Chaguru") && Game1.lstCharacters[11].Locked == true)
                    {
                        spriteBatch.DrawString(fontDesc, "-Defeat every level on D: to make this item",
                            new Vector2(430, 315), new Color(0, 0, 0, 235), 0,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);
                        spriteBatch.DrawString(fontDesc, " available for purchase",
                            new Vector2(430, 360), new Color(0, 0, 0, 235), 0,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);
                    }
                    else if (siItem.getName().Equals("Ches' Cobra") && Game1.lstCharacters[10].Locked == true)
                    {
                        spriteBatch.DrawString(fontDesc, "-Collect every Ship Piece to make this item",
                            new Vector2(430, 315), new Color(0, 0, 0, 235), 0,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);
                        spriteBatch.DrawString(fontDesc, " available for purchase",
                            new Vector2(430, 360), new Color(0, 0, 0, 235), 0,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);
                    }
                    else
                        spriteBatch.DrawString(fontDesc, "-You have already purchased this Character",
                            new Vector2(430, 315), new Color(0, 0, 0, 235), 0,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);
                }
                else if (iActiveShop == 1)
                    spriteBatch.DrawString(fontDesc, "-This character has not been unlocked",
                            new Vector2(430, 315), new Color(0, 0, 0, 235), 0,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);
                else
                {
                    // Unavailable shop-2 items still list their description; only the price is
                    // replaced by '----'.
                    ix = 0;
                    // writes desc for item  
                    string[] szDesc = siItem.getDesc();
                    for (int i = 0; i < szDesc.Length; i++)
                    {
                        string szD = szDesc[i];
                        spriteBatch.DrawString(fontDesc, szD,
                                new Vector2(430, 315 + (ix * 45)), new Color(0, 0, 0, 235), 0,
                                Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);
                        ix++;
                    }
                }
                // write price
                spriteBatch.DrawString(fontName, "----",
                            new Vector2(640, 450), new Color(0, 0, 0, 235), 0,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);
            }
            if (iLevelsDone != -1)
                spriteBatch.DrawString(fontDesc, "(Levels Completed: " + iLevelsDone + "/" + Global.lstLevels.Count + ")",
                                                new Vector2(550, 405), new Color(0, 0, 0, 235), 0,
                                                Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);
            else if (iNumberGot != -1)
                spriteBatch.DrawString(fontDesc, "(Number Collected: " + iNumberGot + "/" + Global.lstLevels.Count + ")",
                                                new Vector2(550, 405), new Color(0, 0, 0, 235), 0,
                                                Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);
            else if (fFinishPercent != -1)
                spriteBatch.DrawString(fontDesc, "(Game Completion: " + fFinishPercent + "% )",
                                                new Vector2(550, 405), new Color(0, 0, 0, 235), 0,
                                                Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);

            spriteBatch.Draw(Game1.t2Money,
                                new Vector2(410, 545),
                                new Rectangle(0, 0, 64, 64), Color.White, 0f, Vector2.Zero, 1.0f,
                                    SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(fontDesc, Global.iCash.ToString(),
                            new Vector2(470, 560), new Color(0, 0, 0, 235), 0,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);

            // write entry number (current/total)
            spriteBatch.DrawString(fontDesc, "Item " + (iActiveEntry[iActiveShop] + 1) + "/" + (lstItems[iActiveShop].Count()),
                            new Vector2(950, 560), new Color(0, 0, 0, 235), 0,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 0.00000001f);

            //arrows
            int iPlus;
            // iPlus and iNeg are the 1-based numbers of the next and previous entries, with
            // wraparound. With 5 items, index 0 gives next 2 and previous 5, and index 4 gives
            // next 1 and previous 4.
            if (iActiveEntry[iActiveShop] < lstItems[iActiveShop].Count() - 1)
            {
                iPlus = iActiveEntry[iActiveShop] + 2;
            }
            else
                iPlus = 1;

            int iNeg;
            if (iActiveEntry[iActiveShop] > 0)
            {
                iNeg = iActiveEntry[iActiveShop];
            }
            else
                iNeg = lstItems[iActiveShop].Count();

            // The previous number goes by the lower arrow and the next by the upper one, matching
            // Down and Up in Update.
            spriteBatch.DrawString(fontDesc, iNeg.ToString(),
                            new Vector2(224, 540), new Color(0,0,0,235), 0,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);
            spriteBatch.DrawString(fontDesc, iPlus.ToString(),
                            new Vector2(239, 225), new Color(0, 0, 0, 235), 0,
                            Vector2.Zero, 1.0f, SpriteEffects.None, 0.0000001f);
        }

        /// <summary>
        /// Loads the shop's textures and fonts, registers its click regions, and recomputes
        /// character prices so they reflect flags changed while the shop was closed. Must run
        /// before Draw; closing through Update undoes it with Unload.
        /// </summary>
        public void Load(ContentManager content)
        {
            t2Background = content.Load<Texture2D>("Story//Shop//shopBg");
            t2BstHeader = content.Load<Texture2D>("Story//Shop//shopHead");
            t2Popup = content.Load<Texture2D>("Story//Shop//shopPopup");

            // Loads bstSheet_0 and bstSheet_1. An item's Sheet value from the XML indexes this
            // array, so it must be 0 or 1.
            for (int i = 0; i < t2ImageSheets.Length; i++)
            {
                t2ImageSheets[i] = content.Load<Texture2D>("Story//Bestiary//bstSheet_" + i);
            }
            fontName = content.Load<SpriteFont>("fontBstName");
            fontDesc = content.Load<SpriteFont>("fontBstDesc");

            //mouse
            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(0, 0, 1280, 720), 9, 0)); //close
            // The three header regions carry 0, 1 and 2 as their last value, matching the tab
            // indices. The next two sit near the upper and lower arrow numbers, and the last
            // covers the area where the price is drawn.
            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(173, 63, 303, 124), 14, 0));
            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(493, 63, 300, 124), 14, 1));
            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(835, 63, 280, 124), 14, 2));
            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(184, 158, 88, 124), 15, 0));
            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(170, 492, 96, 144), 15, 1));
            Game1.lstMouseClicks.Add(new MouseClick(new Rectangle(462, 441, 396, 100), 16, 0));
            SetCharacterPrices();
        }

        /// <summary>
        /// Clears the whole mouse-region list, not only the shop's entries, and drops the
        /// references to the background, sheets and fonts. Load has to run again before the next
        /// Draw.
        /// </summary>
        private void Unload()
        {
            Game1.lstMouseClicks.Clear();
            t2Background = null;
            for (int i = 0; i < t2ImageSheets.Length; i++)
            {
                t2ImageSheets[i] = null;
            }
            fontName = null; fontDesc = null;
        }

    }
}
