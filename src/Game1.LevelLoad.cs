/*
 * Builds a playable level from an XML map file in nine steps, one per call, with the step chosen
 * by `iLoadStage`. Step 0 resets the game state and loads the map `XDocument` into `doc`. Steps 1
 * to 5 read the map's shade, style, background, platforms and decorative sprites from `doc`. For
 * each visual style taking part, they fill per-style texture lookups so every sprite carries one
 * texture sheet per style id. Steps 6 to 8 create enemies, enemy triggers and items, then drop the
 * per-style lookups and raise `bLevelLoaded`. Later steps depend on state set by earlier ones:
 * `doc`, `strStyles`, `strLevelShade` and the three texture dictionaries, so the steps must run in
 * order, starting at 0.
 */
#region Using Statements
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
using Microsoft.Xna.Framework.Net;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using EasyStorage;
using System.IO;
#endregion

namespace ChesterClean
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {

        /// <summary>
        /// Each call runs only the step selected by `iLoadStage` and then records that step number
        /// in `iLoadStageCompleted`. `name` is the map file name without extension and is only read
        /// in step 0. Calling with `iLoadStage` outside 0 to 8 does nothing except clear the queued
        /// mouse clicks.
        /// </summary>
        public void Load(string name, GameTime gameTime)
        {
            // Runs on every call, whatever the step, so clicks made while the level is loading are
            // dropped.
            lstMouseClicks.Clear();
            // Declared outside the switch because several cases reuse it as a counter.
            int i;
            // The locals declared in the cases below (`platforms`, `sprites` and others) are
            // scoped to the whole switch block. That is why the static lists with the same names
            // are always written as `Game1.platforms` and `Game1.sprites`.
            switch (this.iLoadStage)
            {
                // Step 0 puts the game back to an empty level before any map data is read, so
                // nothing from the previous level survives into the new one.
                case 0:
                    this.iSelectedPlat = 0;
                    this.iSelectedSprite = 0;
                    this.iSelectedItem = 0;
                    this.iSelectedEnemy = 0;
                    this.iColChecks = 0;
                    // Resetting the offset and both scroll values puts the view back at the
                    // origin. The map's start position is applied later, from `v2LevelStart`.
                    Global.levelOffset = Vector2.Zero;
                    scrollX = 0;
                    scrollY = 0;
                    Game1.platforms.Clear();
                    Game1.sprites.Clear();
                    enemies.Clear();
                    enemyTriggers.Clear();
                    items.Clear();
                    bulletsEnemy.Clear();
                    bulletsUser.Clear();
                    bulletsUserSpecial.Clear();
                    // `Global.iCharacter` must be a valid index into `lstCharacters`, otherwise
                    // this throws `ArgumentOutOfRangeException`.
                    charActive = lstCharacters[Global.iCharacter];
                    // Every character is reset, not only the active one, so switching characters
                    // mid-level never brings back state from an earlier level.
                    foreach (Character items in lstCharacters)
                    {
                        items.Reset();
                    }
                    // These run after the reset so the active character's ammo, life bar and
                    // experience reflect its reset values; `UpdateExp` is given 0.
                    charActive.UpdateAmmo();
                    charActive.UpdateLifebar();
                    charActive.UpdateExp(0);
                    // Applies the bloom preset for the current style. Step 1 applies it again
                    // after the map's own style has been read.
                    bloom.Settings = BloomSettings.PresetSettings[Global.iStyle];
                    LoadCharacterSheets();
                    Global.strLastLevel = name;

                    // Only the first matching test applies, in this order: Candy, Cave or Forest,
                    // City, Des, Space. For example, a name containing both "City" and "Space"
                    // unlocks entry 14 only.
                    if (name.Contains("Candy"))
                    {
                        // The alert fields are set only when `UnlockEntry` returns true. The alert
                        // is set up with the entry number as its parameter, type 7 and counter
                        // 255.
                        if (bst.UnlockEntry(2, 16))
                        {
                            iDrawAlertParam = 16;
                            iDrawAlertType = 7;
                            iDrawAlertCounter = 255;
                        }
                    }
                    else if (name.Contains("Cave") || name.Contains("Forest"))
                    {
                        if (bst.UnlockEntry(2, 13))
                        {
                            iDrawAlertParam = 13;
                            iDrawAlertType = 7;
                            iDrawAlertCounter = 255;
                        }

                    }
                    else if (name.Contains("City"))
                    {
                        if (bst.UnlockEntry(2, 14))
                        {
                            iDrawAlertParam = 14;
                            iDrawAlertType = 7;
                            iDrawAlertCounter = 255;
                        }

                    }
                    else if (name.Contains("Des"))
                    {
                        if (bst.UnlockEntry(2, 15))
                        {
                            iDrawAlertParam = 15;
                            iDrawAlertType = 7;
                            iDrawAlertCounter = 255;
                        }

                    }
                    else if (name.Contains("Space"))
                    {
                        if (bst.UnlockEntry(2, 17))
                        {
                            iDrawAlertParam = 17;
                            iDrawAlertType = 7;
                            iDrawAlertCounter = 255;
                        }
                    }

                    // Reads the map synchronously. The path is "Content/" followed by `strDemo`,
                    // "MapData/", the level name and ".xml"; for example, name "City1" ends in
                    // "MapData/City1.xml". Every later step queries this `doc`.
                    this.doc = System.Xml.Linq.XDocument.Load("Content/" + strDemo + "MapData/" + name + ".xml");
                    // Records the finished step number so the caller can tell this step is done.
                    this.iLoadStageCompleted = 0;
                    break;

                // Step 1 settles the shade number, the start position, the style and the list of
                // style names that steps 2 to 5 load textures for.
                case 1:
                    // Holding all four shoulder and trigger inputs forces shade "5". Otherwise the
                    // first held input in the order LeftShoulder, RightShoulder, LeftTrigger,
                    // RightTrigger picks shade 1 to 4. With none of them held, the map's own
                    // `shade` element is used.
                    if (contInput.Press("LeftShoulder", true) && contInput.Press("RightShoulder", true) && contInput.Press("LeftTrigger", true) && contInput.Press("RightTrigger", true))
                    { this.strLevelShade = "5"; }
                    else if (contInput.Press("LeftShoulder", true))
                    { this.strLevelShade = "1"; }
                    else if (contInput.Press("RightShoulder", true))
                    { this.strLevelShade = "2"; }
                    else if (contInput.Press("LeftTrigger", true))
                    { this.strLevelShade = "3"; }
                    else if (contInput.Press("RightTrigger", true))
                    { this.strLevelShade = "4"; }
                    else
                    { this.strLevelShade = this.doc.Root.Element("shade").Value; }

                    // Both coordinates are negated. For example, startX 200 and startY 50 give
                    // (-200, -50).
                    this.v2LevelStart = new Vector2(-int.Parse(this.doc.Root.Element("startX").Value), -int.Parse(this.doc.Root.Element("startY").Value));

                    // The map's `style` element must parse as an int. It becomes both the override
                    // and the current style and indexes `BloomSettings.PresetSettings`.
                    this.strStyleOverride = this.doc.Root.Element("style").Value;
                    Global.iStyleOverride = int.Parse(this.strStyleOverride);
                    Global.iStyle = int.Parse(this.strStyleOverride);
                    this.UpdateStyle(Global.iStyle);
                    bloom.Settings = BloomSettings.PresetSettings[Global.iStyle];
                    this.strStyles = new List<string>();
                    // Styles are added in ascending id order, 0 to 7. A style is included when it
                    // is active or when it is the map's own style. For example, active styles {0,
                    // 2} with style "5" give Norm, Bit, Blue. `strStyles[0]` is then the lowest
                    // included id, which steps 2 to 5 treat as the primary texture.
                    if (Global.iActiveStyles.Contains(0) || strStyleOverride.Equals("0"))
                    { this.strStyles.Add("Norm"); }
                    if (Global.iActiveStyles.Contains(1) || strStyleOverride.Equals("1"))
                    { this.strStyles.Add("Sketch"); }
                    if (Global.iActiveStyles.Contains(2) || strStyleOverride.Equals("2"))
                    { this.strStyles.Add("Bit"); }
                    if (Global.iActiveStyles.Contains(3) || strStyleOverride.Equals("3"))
                    { this.strStyles.Add("Lcd"); }
                    if (Global.iActiveStyles.Contains(4) || strStyleOverride.Equals("4"))
                    { this.strStyles.Add("Block"); }
                    if (Global.iActiveStyles.Contains(5) || strStyleOverride.Equals("5"))
                    { this.strStyles.Add("Blue"); }
                    if (Global.iActiveStyles.Contains(6) || strStyleOverride.Equals("6"))
                    { this.strStyles.Add("Sprk"); }
                    if (Global.iActiveStyles.Contains(7) || strStyleOverride.Equals("7"))
                    { this.strStyles.Add("End"); }

                    // The `bg`, `song` and `amb` elements must exist. A missing one makes `.Value`
                    // throw `NullReferenceException`.
                    this.strBg = this.doc.Root.Element("bg").Value;
                    this.strSong = this.doc.Root.Element("song").Value;
                    strAmb = this.doc.Root.Element("amb").Value;
                    i = 0;

                    // Cleared first because the cloud textures are added with `Add`, which throws
                    // on a style id already present.
                    this.t2Clouds.Clear();
                    foreach (string style in this.strStyles)
                    {
                        // Checks for the compiled .xnb cloud texture for the current shade before
                        // asking the content manager for it. When it is absent, the shade-1
                        // texture is used instead.
                        if (File.Exists("Content//Styles///" + style + "//Clouds//" + style + "_clouds_" + this.strLevelShade + ".xnb"))
                        {
                            // Keyed by the style's numeric id from `dictStyleIds`, so each name in
                            // `strStyles` must have an entry there.
                            this.t2Clouds.Add(this.dictStyleIds[style], this.Content.Load<Texture2D>("Styles//" + style + "//Clouds//" + style + "_clouds_" + this.strLevelShade));
                        }
                        else
                        {
                            this.t2Clouds.Add(this.dictStyleIds[style], this.Content.Load<Texture2D>("Styles//" + style + "//Clouds//" + style + "_clouds_1"));
                        }
                    }

                    this.iLoadStageCompleted = 1;
                    break;

                // Step 2 builds the full-screen background and filter sprites, with one texture
                // sheet per style.
                case 2:
                    for (i = 0; i < this.strStyles.Count; i++)
                    {

                        string str = this.strStyles[i];
                        // The first style creates the two sprites; each later style only adds its
                        // textures to their `Sheets` under its style id.
                        if (i == 0)
                        {
                            // Background lookup falls through three names: the map's `bg` name
                            // with the shade, then the generic "bg" with the shade, then "bg_1".
                            // For example, with bg "hills", shade 3 and style Norm, the order is
                            // Norm_hills_3, Norm_bg_3, Norm_bg_1.
                            if (File.Exists("Content/Styles/" + str + "/" + str + "_" + this.strBg + "_" + this.strLevelShade + ".xnb"))
                            {
                                this.t2Bg = this.Content.Load<Texture2D>("Styles//" + str + "//" + str + "_" + this.strBg + "_" + this.strLevelShade);
                            }
                            else if (File.Exists("Content/Styles/" + str + "/" + str + "_bg_" + this.strLevelShade + ".xnb"))
                            {
                                this.t2Bg = this.Content.Load<Texture2D>("Styles//" + str + "//" + str + "_bg_" + this.strLevelShade);
                            }
                            else
                            {
                                this.t2Bg = this.Content.Load<Texture2D>("Styles//" + str + "//" + str + "_bg_1");
                            }

                            // Centred at (640, 360) with size 1280×720, so it covers a 1280×720
                            // screen. It is created with layer 1 and the filter with layer 0.
                            // `Scrolling` is turned off so it stays fixed to the screen.
                            this.spBg = new Sprite(this.t2Bg, new Vector2(640f, 360f), 1280, 720, 0, 0, 1f);
                            this.spBg.Scrolling = false;
                            this.spBg.Shade = false;
                            // The filter has no shade or background-name variant; every style
                            // needs a "_filter" texture, or `Content.Load` throws.
                            this.t2Filter = this.Content.Load<Texture2D>("Styles//" + str + "//" + str + "_filter");
                            this.spFilter = new Sprite(this.t2Filter, new Vector2(640f, 360f), 1280, 720, 0, 0, 0f);
                            this.spFilter.Scrolling = false;
                        }
                        else
                        {
                            if (File.Exists("Content/Styles/" + str + "/" + str + "_" + this.strBg + "_" + this.strLevelShade + ".xnb"))
                            {
                                this.t2Bg = this.Content.Load<Texture2D>("Styles//" + str + "//" + str + "_" + this.strBg + "_" + this.strLevelShade);
                            }
                            else if (File.Exists("Content/Styles/" + str + "/" + str + "_bg_" + this.strLevelShade + ".xnb"))
                            {
                                this.t2Bg = this.Content.Load<Texture2D>("Styles//" + str + "//" + str + "_bg_" + this.strLevelShade);
                            }
                            else
                            {
                                this.t2Bg = this.Content.Load<Texture2D>("Styles//" + str + "//" + str + "_bg_1");
                            }
                            this.spBg.Sheets.Add(this.dictStyleIds[str], this.t2Bg);
                            this.t2Filter = this.Content.Load<Texture2D>("Styles//" + str + "//" + str + "_filter");
                            this.spFilter.Sheets.Add(this.dictStyleIds[str], this.t2Filter);
                        }
                    }

                    // Selects the sheet for the current style id on both sprites.
                    this.spBg.Texture = Global.iStyle;
                    this.spFilter.Texture = Global.iStyle;
                    this.iLoadStageCompleted = 2;
                    break;


                // Step 3 creates platforms, their per-style textures and their movement paths.
                case 3:
                    // Platforms
                    var platforms = from platform in doc.Descendants("Platform")
                                    select new
                                    {
                                        // Each `Platform` element must carry every child read
                                        // here. A missing one throws `NullReferenceException` each
                                        // time the query is enumerated. The query is deferred, so
                                        // each foreach over `platforms` below reads the XML again.
                                        pX = platform.Element("X").Value,
                                        pY = platform.Element("Y").Value,
                                        pWidth = platform.Element("Width").Value,
                                        pHeight = platform.Element("Height").Value,
                                        pFrame = platform.Element("Frame").Value,
                                        pFrameLast = platform.Element("FrameLast").Value,
                                        pRow = platform.Element("Row").Value,
                                        pLayer = platform.Element("Layer").Value,
                                        pSolid = platform.Element("Solid").Value,
                                        pGroup = platform.Element("Group").Value,
                                        pTxtr = platform.Element("Txtr").Value,
                                        pSpeed = platform.Element("Speed").Value,
                                        pVanish = platform.Element("Vanish").Value,
                                        pTimeOffset = platform.Element("TimeOffset").Value,
                                        pSlideX = platform.Element("SlideX").Value,
                                        pSlideY = platform.Element("SlideY").Value,
                                        pSlip = platform.Element("Slip").Value,
                                        pDest = platform.Element("Dest").Value,
                                        pLife = platform.Element("Life").Value,
                                        pOrbit = platform.Element("Orbit").Value,
                                        pActiv = platform.Element("Activ").Value,
                                        pDeactiv = platform.Element("Deactivate").Value,
                                        pOrbitRad = platform.Element("OrbitRad").Value,
                                        pActivDelay = platform.Element("ActDelay").Value,
                                        pLoop = platform.Element("Loop").Value,
                                        pGround = platform.Element("Ground").Value,
                                    };

                    foreach (string style in this.strStyles)
                    {
                        string str = style;
                        // `Dictionary.Add` throws if this style's key is still present. Step 8
                        // clears `lstDictPlats` so the next load can add it again.
                        this.lstDictPlats.Add(str, new Dictionary<string, Texture2D>());
                        // Seeds each style's lookup with `t2Plats` under the key "plats", so a
                        // platform whose `Txtr` is "plats" uses that texture and skips the load
                        // below.
                        this.lstDictPlats[str].Add("plats", this.t2Plats);

                        foreach (var plat2 in platforms)
                        {
                            // Each texture name is loaded once per style, however many platforms
                            // share it.
                            if (!this.lstDictPlats[str].ContainsKey(plat2.pTxtr))
                            {
                                // Tries the texture for the current shade and falls back to shade
                                // 1. If both loads fail, the outer empty catch leaves `t2Temp`
                                // holding the last texture it was given, and that texture is
                                // stored under this name.
                                try
                                {
                                    try
                                    {
                                        this.t2Temp = this.Content.Load<Texture2D>("Styles//" + str + "//ground//" + str + "_" + plat2.pTxtr + "_" + this.strLevelShade);
                                    }
                                    catch (ContentLoadException)
                                    {
                                        this.t2Temp = this.Content.Load<Texture2D>("Styles//" + str + "//ground//" + str + "_" + plat2.pTxtr + "_1");
                                    }
                                }
                                catch { }
                                
                                // Names the loaded texture after the map's `Txtr` value.
                                t2Temp.Name = plat2.pTxtr;

                                this.lstDictPlats[str].Add(plat2.pTxtr, this.t2Temp);
                            }
                        }

                    }

                    // The new platform is always the last in the list, so `Count() - 1` below
                    // addresses it.
                    foreach (var plat in platforms)
                    {
                        // Built with the primary style's texture. Integer fields go through
                        // `int.Parse` and fractional ones through `float.Parse` with the invariant
                        // culture, so "0.5" reads the same on any system locale. Booleans must be
                        // "True" or "False" in any letter case.
                        Game1.platforms.Add(new Platform(new Sprite(this.lstDictPlats[this.strStyles[0]][plat.pTxtr], new Vector2(int.Parse(plat.pX), int.Parse(plat.pY)), int.Parse(plat.pWidth), int.Parse(plat.pHeight), int.Parse(plat.pFrame), int.Parse(plat.pRow), float.Parse(plat.pLayer, System.Globalization.CultureInfo.InvariantCulture)), int.Parse(plat.pFrameLast), int.Parse(plat.pSolid), int.Parse(plat.pGroup), float.Parse(plat.pSpeed, System.Globalization.CultureInfo.InvariantCulture), new Vector2(int.Parse(plat.pSlideX), int.Parse(plat.pSlideY)), float.Parse(plat.pSlip, System.Globalization.CultureInfo.InvariantCulture), float.Parse(plat.pTimeOffset, System.Globalization.CultureInfo.InvariantCulture), int.Parse(plat.pLife), int.Parse(plat.pOrbitRad), bool.Parse(plat.pVanish), bool.Parse(plat.pDest), bool.Parse(plat.pOrbit), bool.Parse(plat.pActiv), bool.Parse(plat.pDeactiv), int.Parse(plat.pActivDelay), bool.Parse(plat.pLoop)));
                        int ind = 0;

                        // `ind` counts positions in `strStyles`. Position 0 is skipped because its
                        // texture was passed to the `Sprite` constructor; each later style's
                        // texture goes into `Sheets` under its style id.
                        foreach (string style in this.strStyles)
                        {
                            string str = style;
                            if (ind > 0)
                            {
                                Game1.platforms[Game1.platforms.Count() - 1].Image.Sheets.Add(this.dictStyleIds[str], this.lstDictPlats[this.strStyles[ind]][plat.pTxtr]);
                            }
                            ind++;
                        }

                        // Chooses the current style's sheet for the platform image.
                        Game1.platforms[Game1.platforms.Count() - 1].Image.Texture = Global.iStyle;
                        Game1.platforms[Game1.platforms.Count() - 1].GroundType = plat.pGround;

                        // Platforms marked Vanish start switched off.
                        if (bool.Parse(plat.pVanish))
                        { Game1.platforms[Game1.platforms.Count() - 1].On = false; }

                        Game1.platforms[Game1.platforms.Count() - 1].TimeOffset = float.Parse(plat.pTimeOffset, System.Globalization.CultureInfo.InvariantCulture);

                        // `iLastGroupId` only grows, keeping the highest group number seen in the
                        // map.
                        if (int.Parse(plat.pGroup) > this.iLastGroupId)
                        { this.iLastGroupId = int.Parse(plat.pGroup); }
                    }

                    // Each `platMove` element adds one path point to every platform in its group.
                    // Points are added in the order the elements appear, so for one group the
                    // document order is the path order.
                    var platMove = from pm in this.doc.Descendants("platMove")
                                   select new
                                   {
                                       pmMoveX = pm.Element("moveX").Value,
                                       pmMoveY = pm.Element("moveY").Value,
                                       pmGroup = pm.Element("Group").Value,
                                   };
                    // `moveX` and `moveY` must be integer text, since they go through `int.Parse`.
                    foreach (var p in platMove)
                    {
                        Vector2 vTemp = new Vector2();
                        vTemp.X = int.Parse(p.pmMoveX);
                        vTemp.Y = int.Parse(p.pmMoveY);

                        int iTemp = int.Parse(p.pmGroup);

                        // Scans every platform for each move element. A group with no platforms
                        // gets no points, and no error is raised.
                        foreach (Platform plat in Game1.platforms)
                        {
                            if (plat.Group == iTemp)
                            { plat.AddPathNode(vTemp); }
                        }
                    }

                    // Path points are attached before this step is marked done.
                    this.iLoadStageCompleted = 3;
                    break;

                // Step 4 creates the background sprites from `BgSprite` elements, with textures
                // from each style's "Bg" folder.
                case 4:
                    // Bg Sprites
                    var bgSprites = from sprite in this.doc.Descendants("BgSprite")
                                    select new
                                    {
                                        sX = sprite.Element("X").Value,
                                        sY = sprite.Element("Y").Value,
                                        sWidth = sprite.Element("Width").Value,
                                        sHeight = sprite.Element("Height").Value,
                                        sLayer = sprite.Element("Layer").Value,
                                        sScale = sprite.Element("Scale").Value,
                                        sEffect = sprite.Element("Effect").Value,
                                        sTxtr = sprite.Element("Txtr").Value,
                                        sScrollVal = sprite.Element("ScrollVal").Value,
                                        sSpeedX = sprite.Element("SpeedX").Value,
                                        sSpeedY = sprite.Element("SpeedY").Value,
                                        sTintR = sprite.Element("TintR").Value,
                                        sTintG = sprite.Element("TintG").Value,
                                        sTintB = sprite.Element("TintB").Value,
                                    };

                    // Each style gets its own name-to-texture lookup. Step 8 clears it so the next
                    // load can `Add` the style key again.
                    foreach (string style in this.strStyles)
                    {
                        string str = style;
                        this.lstDictBgSprites.Add(str, new Dictionary<string, Texture2D>());
                        foreach (var bgs in bgSprites)
                        {
                            var bgSprite = bgs;
                            if (!this.lstDictBgSprites[str].ContainsKey(bgSprite.sTxtr))
                            {
                                // Tries the texture for the current shade, then shade 1. If both
                                // fail, the empty catches keep the previous `t2Temp`, which is
                                // then stored under this name.
                                try
                                {
                                    try
                                    {
                                        this.t2Temp = this.Content.Load<Texture2D>("Styles//" + str + "//Bg//" + str + "_" + bgSprite.sTxtr + "_" + this.strLevelShade);
                                    }
                                    catch (ContentLoadException)
                                    {
                                        try
                                        {
                                            this.t2Temp = this.Content.Load<Texture2D>("Styles//" + str + "//Bg//" + str + "_" + bgSprite.sTxtr + "_1");
                                        }
                                        catch (ContentLoadException) { }
                                    }
                                }
                                catch { }

                                t2Temp.Name = bgSprite.sTxtr;

                                this.lstDictBgSprites[str].Add(bgSprite.sTxtr, this.t2Temp);
                            }
                        }
                    }

                    // Left pointing at the last sprite added, or 0 when the map has no background
                    // sprites.
                    i = 0;
                    this.iLastSprite = 0;
                    // Unlike Sprite elements, the position here is parsed as float with the
                    // invariant culture, so fractional coordinates such as "12.5" are accepted.
                    foreach (var bgs in bgSprites)
                    {
                        var bgSprite = bgs;
                        i++;
                        Vector2 position = new Vector2();
                        position.X = float.Parse(bgSprite.sX, System.Globalization.CultureInfo.InvariantCulture);
                        position.Y = float.Parse(bgSprite.sY, System.Globalization.CultureInfo.InvariantCulture);
                        int width = int.Parse(bgSprite.sWidth);
                        int height = int.Parse(bgSprite.sHeight);
                        float layer = float.Parse(bgSprite.sLayer, System.Globalization.CultureInfo.InvariantCulture);
                        float scale = float.Parse(bgSprite.sScale, System.Globalization.CultureInfo.InvariantCulture);
                        int scroll = int.Parse(bgSprite.sScrollVal);
                        float speedX = float.Parse(bgSprite.sSpeedX, System.Globalization.CultureInfo.InvariantCulture);
                        float speedY = float.Parse(bgSprite.sSpeedY, System.Globalization.CultureInfo.InvariantCulture);
                        int tintR = int.Parse(bgSprite.sTintR);
                        int tintG = int.Parse(bgSprite.sTintG);
                        int tintB = int.Parse(bgSprite.sTintB);
                        string txtr = bgSprite.sTxtr;
                        string effect = bgSprite.sEffect;
                        // Only the exact strings "FlipVertically" and "FlipHorizontally" flip the
                        // sprite; any other value draws it unflipped.
                        SpriteEffects eff;
                        if (effect == "FlipVertically")
                        { eff = SpriteEffects.FlipVertically; }
                        else if (effect == "FlipHorizontally")
                        { eff = SpriteEffects.FlipHorizontally; }
                        else
                        { eff = SpriteEffects.None; }

                        // Frame and row are fixed at 0, and the primary style's texture is passed
                        // in. The loop below adds the other styles' textures to `Sheets`.
                        Game1.sprites.Add(new Sprite(this.lstDictBgSprites[this.strStyles[0]][bgSprite.sTxtr], position, width, height, 0, 0, layer));
                        this.iLastSprite = Game1.sprites.Count() - 1;
                        int ind = 0;
                        foreach (string style in this.strStyles)
                        {
                            string str = style;
                            if (ind > 0)
                            {
                                Game1.sprites[this.iLastSprite].Sheets.Add(this.dictStyleIds[str], this.lstDictBgSprites[this.strStyles[ind]][bgSprite.sTxtr]);
                            }
                            ind++;
                        }       
                        Game1.sprites[this.iLastSprite].Texture = Global.iStyle;

                        Game1.sprites[this.iLastSprite].Effect = eff;
                        // After the loop `ind` equals the number of styles, so the layer grows by
                        // that count divided by 1000000000. For example, with three styles, layer
                        // 0.5 becomes 0.5 + 3/1000000000.
                        Game1.sprites[this.iLastSprite].Layer = layer + (float)ind / 1000000000;
                        Game1.sprites[this.iLastSprite].Scale = scale;
                        Game1.sprites[this.iLastSprite].DepthScroll = false;
                        Game1.sprites[this.iLastSprite].Shade = false;
                        Game1.sprites[this.iLastSprite].Scrolling = true;
                        // Tint values are taken as 0 to 255 colour channels.
                        Game1.sprites[this.iLastSprite].Tint = new Color(tintR, tintG, tintB);
                        Game1.sprites[this.iLastSprite].Speed = new Vector2(speedX, speedY);
                        Game1.sprites[this.iLastSprite].ScrollingValue = scroll;
                        Game1.sprites[this.iLastSprite].Background = true;
                        // A zero origin positions the sprite by its top-left corner.
                        Game1.sprites[this.iLastSprite].Origin = Vector2.Zero;
                        // Assigned after the `true` above, so background sprites end with
                        // `Scrolling` false.
                        Game1.sprites[this.iLastSprite].Scrolling = false;
                    }

                    this.iLoadStageCompleted = 4;
                    break;

                // Step 5 creates the animated and decorative sprites. A sprite can be attached to
                // a platform by index.
                case 5:

                    // Sprites
                    var sprites = from sprite in doc.Descendants("Sprite")
                                  select new
                                  {
                                      // Every child read here must be present in each `Sprite`
                                      // element.
                                      sX = sprite.Element("X").Value,
                                      sY = sprite.Element("Y").Value,
                                      sWidth = sprite.Element("Width").Value,
                                      sHeight = sprite.Element("Height").Value,
                                      sFrame = sprite.Element("Frame").Value,
                                      sRow = sprite.Element("Row").Value,
                                      sFrameFirst = sprite.Element("FrameFirst").Value,
                                      sFrameLast = sprite.Element("FrameLast").Value,
                                      sFrameDelay = sprite.Element("FrameDelay").Value,
                                      sShade = sprite.Element("Shade").Value,
                                      sDepthScroll = sprite.Element("DepthScroll").Value,
                                      sQuickScroll = sprite.Element("QuickScroll").Value,
                                      sScrolling = sprite.Element("Scrolling").Value,
                                      sLayer = sprite.Element("Layer").Value,
                                      sRotation = sprite.Element("Rotation").Value,
                                      sScale = sprite.Element("Scale").Value,
                                      sEffect = sprite.Element("Effect").Value,
                                      sTxtr = sprite.Element("Txtr").Value,
                                      sAlwaysUpdate = sprite.Element("AlwaysUpdate").Value,
                                      sPlatform = sprite.Element("Plat").Value,
                                  };

                    // Loads from each style's "ground" folder, the same folder platforms use, with
                    // the same shade-then-shade-1 fallback and the same cache per style and name.
                    foreach (string style in this.strStyles)
                    {
                        string str = style;
                            this.lstDictSprites.Add(str, new Dictionary<string, Texture2D>());
                            foreach (var s in sprites)
                            {
                                var sprite = s;
                                if (!this.lstDictSprites[str].ContainsKey(sprite.sTxtr))
                                {
                                    try
                                    {
                                        try
                                        {
                                            this.t2Temp = this.Content.Load<Texture2D>("Styles//" + str + "//ground//" + str + "_" + sprite.sTxtr + "_" + this.strLevelShade);
                                        }
                                        catch (ContentLoadException)
                                        {
                                            this.t2Temp = this.Content.Load<Texture2D>("Styles//" + str + "//ground//" + str + "_" + sprite.sTxtr + "_1");
                                        }
                                    }
                                    catch { }

                                    // If both loads fail, the empty catch keeps the last `t2Temp`,
                                    // and that texture is stored under this name.
                                    this.t2Temp.Name = sprite.sTxtr;

                                    this.lstDictSprites[str].Add(sprite.sTxtr, this.t2Temp);
                                }
                            }
                    }
                        
                    i = 0;
                     // Position, size and frame fields go through `int.Parse`, so X and Y must be
                     // whole numbers here.
                     foreach (var s in sprites)
                                {
                                    SpriteEffects eff;
                        var sprite = s;
                        i++;
                        Vector2 position = new Vector2();
                        position.X = int.Parse(sprite.sX);
                        position.Y = int.Parse(sprite.sY);
                        int width = int.Parse(sprite.sWidth);
                        int height = int.Parse(sprite.sHeight);
                        int frame = int.Parse(sprite.sFrame);
                        int row = int.Parse(sprite.sRow);
                        int frameFirst = int.Parse(sprite.sFrameFirst);
                        int frameLast = int.Parse(sprite.sFrameLast);
                        int frameDelay = int.Parse(sprite.sFrameDelay);
                        // The frame size is taken from the same Width and Height values as the
                        // sprite size.
                        int frameWidth = int.Parse(sprite.sWidth);
                        int frameHeight = int.Parse(sprite.sHeight);
                        bool shade = bool.Parse(sprite.sShade);
                        bool depth = bool.Parse(sprite.sDepthScroll);
                        bool quick = bool.Parse(sprite.sQuickScroll);
                        bool scrolling = bool.Parse(sprite.sScrolling);
                        bool update = bool.Parse(sprite.sAlwaysUpdate);
                        float layer = float.Parse(sprite.sLayer, System.Globalization.CultureInfo.InvariantCulture);
                        float rotation = float.Parse(sprite.sRotation, System.Globalization.CultureInfo.InvariantCulture);
                        float scale = float.Parse(sprite.sScale, System.Globalization.CultureInfo.InvariantCulture);
                        int platform = int.Parse(sprite.sPlatform);
                        string txtr = sprite.sTxtr;
                        // Sprites whose texture is "mountains" are left out of the level entirely,
                        // although their texture was still loaded above.
                        if (!txtr.Equals("mountains"))
                        {
                            string effect = sprite.sEffect;
                            if (effect == "FlipVertically")
                            {
                                eff = SpriteEffects.FlipVertically;
                            }
                            else if (effect == "FlipHorizontally")
                            {
                                eff = SpriteEffects.FlipHorizontally;
                            }
                            else
                            {
                                eff = SpriteEffects.None;
                            }
                            // The primary style's texture goes to the constructor; the other
                            // styles are added to `Sheets` under their ids by the loop below.
                            Game1.sprites.Add(new Sprite(this.lstDictSprites[this.strStyles[0]][sprite.sTxtr], position, width, height, frame, row, layer));
                            this.iLastSprite = Game1.sprites.Count() - 1;
                            int ind = 0;
                            foreach (string style in this.strStyles)
                            {
                                string str = style;
                                if (ind > 0)
                                {
                                    Game1.sprites[this.iLastSprite].Sheets.Add(this.dictStyleIds[str], this.lstDictSprites[this.strStyles[ind]][sprite.sTxtr]);
                                }
                                ind++;
                            }

                            Game1.sprites[this.iLastSprite].Texture = Global.iStyle;
                            Game1.sprites[this.iLastSprite].Effect = eff;
                            Game1.sprites[this.iLastSprite].Rotation = rotation;
                            // After the loop `ind` equals the style count, giving the same tiny
                            // layer offset as the background sprites.
                            Game1.sprites[this.iLastSprite].Layer = layer + (float)ind / 1000000000;
                            Game1.sprites[this.iLastSprite].Scale = scale;
                            Game1.sprites[this.iLastSprite].FrameWidth = frameWidth;
                            Game1.sprites[this.iLastSprite].FrameHeight = frameHeight;
                            Game1.sprites[this.iLastSprite].FrameFirst = frameFirst;
                            Game1.sprites[this.iLastSprite].FrameLast = frameLast;
                            Game1.sprites[this.iLastSprite].DepthScroll = depth;
                            Game1.sprites[this.iLastSprite].QuickScroll = quick;
                            Game1.sprites[this.iLastSprite].FrameDelay = frameDelay;
                            Game1.sprites[this.iLastSprite].Shade = shade;
                            Game1.sprites[this.iLastSprite].Scrolling = scrolling;
                            Game1.sprites[this.iLastSprite].AlwaysUpdate = update;
                            Game1.sprites[this.iLastSprite].Platform = platform;

                            // Platform 0 means the sprite is not attached. Any other value indexes
                            // `Game1.platforms` as built in step 3, in document order, so platform
                            // step 3 must already have run.
                            if (platform != 0)
                            {
                                // An index past the end of the platform list is ignored and leaves
                                // the sprite unattached. A negative index also lands in this
                                // catch.
                                try
                                {
                                    Game1.platforms[platform].Sprites.Add(Game1.sprites[this.iLastSprite]);
                                }
                                catch (ArgumentOutOfRangeException) { }
                            }
                        }
                    }

                    this.iLoadStageCompleted = 5;
                    break;

                // Step 6 creates enemies from `Enemy` elements.
                case 6:
                    var enms = from enemy in doc.Descendants("Enemy")
                                    select new
                                    {
                                        x = enemy.Element("X").Value,
                                        y = enemy.Element("Y").Value,
                                        type = enemy.Element("Type").Value,
                                        time = enemy.Element("Time").Value,
                                    };

                    foreach (var enem in enms)
                    {
                        // Coordinates and time are parsed with the invariant culture, so decimal
                        // points read the same on any locale.
                        Vector2 position = new Vector2(float.Parse(enem.x, System.Globalization.CultureInfo.InvariantCulture), float.Parse(enem.y, System.Globalization.CultureInfo.InvariantCulture));
                        float time = float.Parse(enem.time, System.Globalization.CultureInfo.InvariantCulture);
                        string type = enem.type;

                        // `Type` is passed as the raw string from the map.
                        AddEnemy(type, position, time, true);
                    }

                    this.iLoadStageCompleted = 6;
                    break;

                // Step 7 creates the enemy trigger areas from `EnemyTrigg` elements.
                case 7:
                    var ens = from trig in doc.Descendants("EnemyTrigg")
                                 select new
                                 {
                                     x = trig.Element("X").Value,
                                     y = trig.Element("Y").Value,
                                     width = trig.Element("Width").Value,
                                     height = trig.Element("Height").Value,
                                     type = trig.Element("Type").Value,
                                     spawnLoc = trig.Element("SpawnLoc").Value,
                                     delay = trig.Element("Delay").Value,
                                 };

                     foreach (var en in ens)
                     {
                         // The trigger area is a `Rectangle` built from the map's X, Y, Width and
                         // Height. All four must be integer text.
                         Rectangle rect = new Rectangle(int.Parse(en.x), int.Parse(en.y), int.Parse(en.width), int.Parse(en.height));
                         int t = int.Parse(en.type);
                         int spawn = int.Parse(en.spawnLoc);
                         float time = float.Parse(en.delay, System.Globalization.CultureInfo.InvariantCulture);

                         // The arguments go in the order area, type, delay, spawn location, which
                         // differs from the element order in the map.
                         enemyTriggers.Add(new EnemyTrigger(rect, t, time, spawn));
                     }

                     this.iLoadStageCompleted = 7;
                    break;

                // Step 8 creates the items from `Coin` elements and finishes the load.
                case 8:
                    var xmlItems = from item in doc.Descendants("Coin")
                                 select new
                                 {
                                     iX = item.Element("X").Value,
                                     iY = item.Element("Y").Value,
                                     iType = item.Element("Type").Value,
                                     iPlat = item.Element("Plat").Value,
                                     iText = item.Element("Text").Value,
                                 };

                     foreach (var coin in xmlItems)
                     {
                         Vector2 position = new Vector2(int.Parse(coin.iX), int.Parse(coin.iY));
                         int type = int.Parse(coin.iType);
                         int pl = int.Parse(coin.iPlat);

                         // Every item shares the `t2Items` texture. `Plat` and `Text` are passed
                         // through as read, and each item is created with `false` as its last
                         // argument.
                         items.Add(new Item(position, t2Items, type, pl, coin.iText, false));
                     }

                     // The per-style texture lookups are only needed while building sprites.
                     // Clearing them lets the next load's steps 3 to 5 `Add` the style keys again
                     // without a duplicate-key exception.
                     this.lstDictBgSprites.Clear();
                     this.lstDictSprites.Clear();
                     this.lstDictPlats.Clear();

                     this.iLoadStageCompleted = 8;
                     // The only place `bLevelLoaded` is set, so it turns true only after all nine
                     // steps have run.
                     this.bLevelLoaded = true;
                    break;
            }
        }
    }
}
