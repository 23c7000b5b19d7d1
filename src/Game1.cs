/*
 * Runs the game's loop and owns the state it shares through static fields. Initialize loads the
 * settings and pushes the key binds into ContInput, and LoadContent loads assets, builds the
 * bestiary, shop and map, reads the save and builds the pause menus. Each Update scales the mouse
 * into the 1280x720 scene, advances the counters and runs UpdateFrame: the fade first, then either
 * the open pop-up named by strPopup or the screen named by currentState. After that, the click
 * regions are fed to ContInput. Draw renders that scene into renderTarget and scales it to the
 * window through the bloom. SaveData and LoadProgress write and read progress as one XML file
 * through Global.SaveDevice.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO.IsolatedStorage;
using EasyStorage;
using Microsoft.Xna.Framework.GamerServices;
using System.Xml.Linq;

namespace ChesterClean
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// The screens the game moves between; Loading runs the staged level Load.
        /// </summary>
        public enum GameState
        {
            PressStart,
            Map,
            Menu,
            MenuNew,
            Loading,
            Level
        }

        /// <summary>
        /// Action ids of MouseClick regions, as ContInput.UpdateClick handles them.
        /// </summary>
        public static class MouseClickAction
        {
            /// <summary>
            /// Regions carry these ids as plain integers, so a changed value must also be changed
            /// where ContInput.UpdateClick matches it.
            /// </summary>
            public const int Shop = 1, Bestiary = 2, Credits = 3, Options = 4, QuitMap = 5;
            public const int StartLevel = 6, MoveTo = 7, Travel = 8, CloseBestiary = 9, CreditsPage = 10, SaveQuit = 11;
            public const int ChangeBstCat = 12, ChangeBstPage = 13, PressStart = 18, QuitGameCancel = 19, QuitGame = 21;
        }

        #region Fields

        /// <summary>
        /// The one running instance, set first thing in the constructor, so static code such as
        /// UpdateTransition can reach its Content.
        /// </summary>
        static Game1 game;
        public static GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// The fixed 1280x720 scene that every Draw renders into before it is scaled to the window;
        /// UnloadContent disposes it.
        /// </summary>
        public static RenderTarget2D renderTarget;
        public static BloomComponent bloom;

        //state
        public static GameState currentState = GameState.PressStart;
        /// <summary>
        /// The state UpdateTransition switches to once the fade reaches full black; callers set it
        /// before raising bDrawTransition.
        /// </summary>
        public static GameState returnState = GameState.Map;
        /// <summary>
        /// True while the fade darkens; UpdatePressStart and UpdateMap ignore input while it is
        /// set, so a second press cannot restart the fade.
        /// </summary>
        public static bool bDrawTransition = false;
        public static string strActiveMenu = "Options";
        /// <summary>
        /// An empty string means no pop-up; any other value makes UpdateFrame run UpdatePopup
        /// instead of the current screen.
        /// </summary>
        public static string strPopup = "";
        /// <summary>
        /// Raised by OpenPopup for the first frame of a pop-up: the shop and bestiary load their
        /// pages while it is set, and the credits reset their page. ClosePopup clears it.
        /// </summary>
        public static bool bLoading = false;
        /// <summary>
        /// bQuit makes the next Update call Exit; bStart counts as a press of Start on the title
        /// and is cleared when UpdatePressStart acts on it.
        /// </summary>
        public static bool bQuit = false, bStart = false;
        public static bool bIsTrialMode = true;
        /// <summary>
        /// The credits page, 0 or 1, while the credits are open; when a new comic is offered it
        /// holds that comic's number.
        /// </summary>
        public static int iDisplayCredits = 0;
        /// <summary>
        /// iDrawAlertCounter drops by one each Update, and DrawAlerts shows the text for
        /// iDrawAlertType while it is above zero; iDrawAlertParam picks the bestiary entry named.
        /// </summary>
        public static int iDrawAlertType = 0, iDrawAlertParam = 0, iDrawAlertCounter = 0;
        /// <summary>
        /// Counts every Update since start-up.
        /// </summary>
        public static int iCounter = 0;
        public static int iEnemySlowdown = 1;
        public static Vector2 v2Shake = Vector2.Zero;
        public static int scrollX = 0, scrollY = 0;
        public static bool bEdit = false;
        public static int iEdit = 0;
        public static string strDemo = "";
        public static string strAmb = "";
        /// <summary>
        /// The state at the end of the previous UpdateFrame; UpdateFrame compares it with the
        /// current one to see the options screen give way to the map.
        /// </summary>
        static GameState lastState = GameState.PressStart;
        /// <summary>
        /// Fade alpha, kept in 0 to 255 and moved 15 each frame, so a full fade takes 17 frames
        /// each way.
        /// </summary>
        static int iTransition = 0;
        /// <summary>
        /// The shop price last announced by the buyChar pop-up, so the notice comes once for each
        /// price.
        /// </summary>
        static int iBuyCharPrice = 0;
        /// <summary>
        /// A first-in, first-out queue of info banner ids; iDrawInfo is the one on screen and
        /// iDrawInfoCounter its remaining frames.
        /// </summary>
        static List<int> lstDrawInfo = new List<int>();
        static int iDrawInfo = 0, iDrawInfoCounter = 0;

        //input and screens
        public static ContInput contInput;
        /// <summary>
        /// Click regions for the screen now shown; UpdatePressStart adds its region only while the
        /// list is empty, and ClosePopup empties it.
        /// </summary>
        public static List<MouseClick> lstMouseClicks = new List<MouseClick>();
        public static Map mapMain;
        public static Shop shop;
        public static Bestiary bst;
        /// <summary>
        /// Filled by BuildMenus with keys that differ from some menu titles ("Difficulty" holds the
        /// menu titled "DifficultySelect", "Sound" the one titled "SoundTest").
        /// </summary>
        public static Dictionary<string, MenuOld> menus = new Dictionary<string, MenuOld>();
        static GameStateMenu gameStateMenu;

        //fonts and textures
        public static SpriteFont font, fontBig, fontSound, fontUnlockBody;
        SpriteFont fontHuge, fontUnlockHead;
        public static Texture2D t2Items;
        public static Texture2D t2Bullets, t2BulletsUser, t2Lock, t2Collision, t2Money;
        public static Texture2D t2Quit, t2Comic;
        public static Dictionary<string, Texture2D> t2Enemies = new Dictionary<string, Texture2D>();
        Texture2D t2Popup, t2LoadingSm, t2Plats, t2Bg, t2Filter, t2Temp;
        Dictionary<int, Texture2D> t2Clouds = new Dictionary<int, Texture2D>();
        public static Sprite spCursor, spCursorDesc;
        Sprite spBg, spFilter;
        Texture2D t2Title, t2Loading;

        //level
        public static List<Item> items = new List<Item>();
        public static List<Platform> platforms = new List<Platform>();
        public static List<Platform> lstActivePlats = new List<Platform>();
        public static List<Sprite> sprites = new List<Sprite>();
        public static List<Enemy> enemies = new List<Enemy>();
        public static List<Enemy> lstActiveEnemies = new List<Enemy>();
        public static List<EnemyTrigger> enemyTriggers = new List<EnemyTrigger>();
        public static List<Bullet> bulletsUser = new List<Bullet>();
        public static List<Bullet> bulletsUserSpecial = new List<Bullet>();
        public static List<Bullet> bulletsEnemy = new List<Bullet>();
        public static List<Character> lstCharacters = new List<Character>();
        public static Character charActive;

        //level loading
        XDocument doc;
        /// <summary>
        /// Maps each style name to its id, 0 to 7.
        /// </summary>
        Dictionary<string, int> dictStyleIds = new Dictionary<string, int>()
        {
            { "Norm", 0 }, { "Sketch", 1 }, { "Bit", 2 }, { "Lcd", 3 }, { "Block", 4 }, { "Blue", 5 }, { "Sprk", 6 }, { "End", 7 }
        };
        List<string> strStyles = new List<string>();
        string strStyleOverride = "", strLevelShade = "1", strBg = "bg", strSong = "";
        Vector2 v2LevelStart = Vector2.Zero;
        Dictionary<string, Dictionary<string, Texture2D>> lstDictPlats = new Dictionary<string, Dictionary<string, Texture2D>>();
        Dictionary<string, Dictionary<string, Texture2D>> lstDictBgSprites = new Dictionary<string, Dictionary<string, Texture2D>>();
        Dictionary<string, Dictionary<string, Texture2D>> lstDictSprites = new Dictionary<string, Dictionary<string, Texture2D>>();
        int iLastSprite = 0, iLastGroupId = 0;
        int iSelectedPlat = -1, iSelectedSprite = -1, iSelectedItem = -1, iSelectedEnemy = -1, iColChecks = 0;
        int iLoadStage = 0, iLoadStageCompleted = 0;
        bool bLevelLoaded = false;

        #endregion

        #region Start-up

        /// <summary>
        /// Sets the static game before anything else, so static members can use the instance from
        /// the start.
        /// </summary>
        public Game1()
        {
            game = this;
            graphics = new GraphicsDeviceManager(this);
            // Asks for a 1280x720 back buffer to match the scene size; the real window can differ,
            // which is what GraphicsMan.fRenderScale absorbs.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";

            // Registered as a game component, so the framework runs it alongside the game's own
            // Update and Draw.
            bloom = new BloomComponent(this);
            Components.Add(bloom);
        }

        /// <summary>
        /// Runs before LoadContent, because base.Initialize is what calls LoadContent; everything
        /// LoadContent's save loading needs is set up first.
        /// </summary>
        protected override void Initialize()
        {
            // Settings first: the keys, sounds and menus all read Global.dictSettings.
            Global.Initialize();
            Global.LoadSettings();

            contInput = new ContInput();
            // Only the key binds are pushed into the input here; UpdateSetting on a toggle would
            // flip it.
            foreach (Setting setting in Global.dictSettings.Values)
            {
                if (setting is SettingKeyBind)
                    setting.UpdateSetting(contInput);
            }
            // Writes the settings back straight after the binds have been applied to the input.
            Global.SaveSettings(contInput);
            GameStateMenu.Initialize();

            // Must exist before base.Initialize, since LoadContent then runs LoadProgress, which
            // reads and checks the save through it.
            Global.SaveDevice = new SharedSaveDevice();
            bIsTrialMode = Guide.IsTrialMode;

            base.Initialize();
        }

        /// <summary>
        /// The order matters throughout: sounds and ContentMan sheets come before the menus that
        /// use them, the characters and screens come before LoadProgress fills them, and the menus
        /// come after the fonts they render.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // A fixed size independent of the window; Draw scales it to the window by
            // GraphicsMan.fRenderScale.
            renderTarget = new RenderTarget2D(GraphicsDevice, 1280, 720);

            SoundMan.LoadSounds(Content);
            // Loaded before BuildMenus, whose NewMenu takes its background and marker from
            // ContentMan.getSheet.
            ContentMan.Load(Content);

            font = Content.Load<SpriteFont>("font");
            fontBig = Content.Load<SpriteFont>("fontBig");
            fontHuge = Content.Load<SpriteFont>("fontHuge");
            fontSound = Content.Load<SpriteFont>("fontSound");
            fontUnlockBody = Content.Load<SpriteFont>("fontUnlockBody");
            fontUnlockHead = Content.Load<SpriteFont>("fontUnlockHead");

            t2Bullets = Content.Load<Texture2D>("bullets");
            t2BulletsUser = Content.Load<Texture2D>("bulletsUser");
            t2Items = Content.Load<Texture2D>("items");
            // Loaded as "plats", which is the Name Platform.Draw looks for to hide these in play.
            t2Plats = Content.Load<Texture2D>("plats");
            t2Lock = Content.Load<Texture2D>("lock");
            t2Collision = Content.Load<Texture2D>("collision");
            t2Money = Content.Load<Texture2D>("monIcon");
            t2LoadingSm = Content.Load<Texture2D>("loadingSm");
            t2Loading = Content.Load<Texture2D>("loading");
            t2Title = Content.Load<Texture2D>("Menu//title");

            // The cursor is drawn centred on the mouse, so its centred box is the one pixel under
            // it; the description hangs off its lower-right corner.
            spCursor = new Sprite(Content.Load<Texture2D>("cursor"), Vector2.Zero, 64, 64, 0, 0, 0f);
            spCursor.Origin = new Vector2(31.5f, 31.5f);
            spCursor.CollideWidth = 1;
            spCursor.CollideHeight = 1;
            spCursor.Scrolling = false;
            spCursorDesc = new Sprite(Content.Load<Texture2D>("cursorDesc"), Vector2.Zero, 64, 64, 0, 0, 0f);
            spCursorDesc.Origin = Vector2.Zero;
            spCursorDesc.Scrolling = false;

            // Enemies and characters come before LoadProgress, which needs lstCharacters.
            LoadEnemyTextures();
            CreateCharacters();

            // The shop and bestiary come before the map: Map.Load reprices the shop.
            bst = new Bestiary(Content);
            shop = new Shop(Content);
            mapMain = new Map("map1", Content);

            // Runs after bst, shop and mapMain exist, since it ends with shop.SetCharacterPrices
            // and mapMain.SetSelection.
            LoadProgress();

            BuildMenus();
            gameStateMenu = new GameStateMenu();

            // The render scale set here is what Update divides the mouse by and what Draw scales
            // the scene by.
            GraphicsMan.UpdateGraphics();
            GraphicsMan.SetRenderScale();
        }

        /// <summary>
        /// The MenuOld screens, keyed by strActiveMenu. Only the pause menu opens them, through
        /// its Options entry; their Back leads back into the level.
        /// </summary>
        void BuildMenus()
        {
            // Cleared first so that a second call does not hit Dictionary.Add's exception on a
            // duplicate key.
            menus.Clear();
            // Each call gives the title, the menu Back leads to, the option names, and for each
            // option the name it leads to; the two arrays must be the same length, as NewMenu
            // indexes both by the same i.
            menus.Add("Pause", NewMenu("Pause", "ResumeLevel", new string[] { "Resume", "Last Checkpoint", "Options", "Level Select" },
                new string[] { "ResumeLevel", "LastCheckpoint", "Options", "LevelSelect" }));
            menus.Add("Options", NewMenu("Options", "ResumeLevel", new string[] { "Difficulty", "Sound Test", "Display", "Controls", "Back" },
                new string[] { "DifficultySelect", "SoundTest", "Display", "Controls", "ResumeLevel" }));
            menus.Add("Difficulty", NewMenu("DifficultySelect", "Options", new string[] { "Easy", "Normal", "Hard", "D" },
                new string[] { "Options", "Options", "Options", "Options" }));
            menus.Add("Sound", NewMenu("SoundTest", "Options", new string[] { "PlaySound", "SoundLevel", "MusicLevel", "Back" },
                new string[] { "", "", "", "Options" }));
            menus.Add("Display", NewMenu("Display", "Options", new string[] { "Resolution", "Fullscreen", "Save", "Back" },
                new string[] { "", "ToggleFullscreen", "OptionsSave", "Options" }));
            menus.Add("Controls", NewMenu("Controls", "Options", new string[] { "Auto Wall-Jump", "Sensitive Wall-Jump", "Back" },
                new string[] { "ToggleAuto", "ToggleSensitive", "Options" }));

            // The toggles start on the row that shows their current state (see MenuOld's toggles).
            menus["Controls"].Options[0].Image.CurrentRow = Global.bAutoWalljump ? 8 : 9;
            menus["Controls"].Options[1].Image.CurrentRow = Global.bSensitiveWalljump ? 6 : 7;
            menus["Display"].Options[1].Image.CurrentRow = Global.bFullscreen ? 8 : 9;
        }

        /// <summary>
        /// Builds one menu on a 910x512 panel centred in the 1280x720 scene, with the title at y
        /// 120 and option i at y 260 + 70i; for example, the fourth option sits at y 470. Under the
        /// back-to-front sort, the panel at depth 1 lies behind the labels at .5 and the marker at
        /// .4.
        /// </summary>
        MenuOld NewMenu(string strTitle, string strPrevMenu, string[] strOptions, string[] strDestStates)
        {
            Sprite spBackground = new Sprite(ContentMan.getSheet(1), new Vector2(640, 360), 910, 512, 0, 0, 1f);
            spBackground.Scrolling = false;
            Sprite spRedCircle = new Sprite(ContentMan.getSheet(0), Vector2.Zero, 64, 32, 0, 0, .4f);
            spRedCircle.Scrolling = false;

            // The title label is built with the same MenuLabel rows as the options.
            MenuOld menu = new MenuOld(spBackground, strTitle, strPrevMenu, Color.SlateGray, MenuLabel(strTitle, new Vector2(640, 120)), null, spRedCircle);
            for (int i = 0; i < strOptions.Length; i++)
                menu.AddOption(strOptions[i], MenuLabel(strOptions[i], new Vector2(640, 260 + i * 70)), strDestStates[i]);
            return menu;
        }

        /// <summary>
        /// The option images are the names written into a 512x64 sheet. Rows 6 to 9 are the
        /// toggle rows MenuOld switches to: 6 and 8 read "On", 7 and 9 "Off".
        /// </summary>
        Sprite MenuLabel(string strText, Vector2 v2Location)
        {
            // Ten rows of 64 pixels make the 640-pixel height, one row per image the label can
            // switch to. This renders with spriteBatch and changes the render target, so it has to
            // run outside Draw's own Begin and End, as it does from LoadContent.
            RenderTarget2D t2Label = new RenderTarget2D(GraphicsDevice, 512, 640);
            GraphicsDevice.SetRenderTarget(t2Label);
            GraphicsDevice.Clear(Color.Transparent);
            spriteBatch.Begin();
            for (int iRow = 0; iRow < 10; iRow++)
            {
                string strRow = strText;
                // Only rows 6 to 9 get a suffix; rows 0 to 5 repeat the plain name.
                if (iRow == 6 || iRow == 8)
                    strRow += ": On";
                else if (iRow == 7 || iRow == 9)
                    strRow += ": Off";
                Vector2 v2Size = fontBig.MeasureString(strRow);
                // Centres each string in its row: a 200x40 string on row 7 is drawn at x 156 and y
                // 7 * 64 + 32 - 20 = 460.
                spriteBatch.DrawString(fontBig, strRow, new Vector2(256 - v2Size.X / 2, iRow * 64 + 32 - v2Size.Y / 2), Color.White);
            }
            spriteBatch.End();
            // Returns drawing to the back buffer so that later frames are unaffected.
            GraphicsDevice.SetRenderTarget(null);

            // The sprite shows one 512x64 frame at a time, starting on row 0, the plain name.
            Sprite spLabel = new Sprite(t2Label, v2Location, 512, 64, 0, 0, .5f);
            spLabel.Scrolling = false;
            return spLabel;
        }

        protected override void UnloadContent()
        {
            // The target is set to null after disposal so later code can see it is gone.
            if (renderTarget != null)
            {
                try { renderTarget.Dispose(); renderTarget = null; }
                catch { }
            }
        }

        #endregion

        #region Update

        /// <summary>
        /// The order is: read the input, place the cursor, step the counters, run the screens, then
        /// settle the clicks.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            contInput.Update();

            // The cursor works in the 1280x720 scene, so the mouse is scaled back from the window.
            Vector2 v2Mouse = new Vector2(contInput.MsState.X, contInput.MsState.Y) / GraphicsMan.fRenderScale;
            // Compared with last frame's scene position, so a change in window size alone does not
            // count as movement.
            contInput.bMouseMoved = v2Mouse != contInput.MousePosLast;
            contInput.MousePosLast = v2Mouse;
            spCursor.Location = v2Mouse;
            // Offset by half the cursor's 64 pixels, so the description starts at the lower-right
            // corner of the centred cursor.
            spCursorDesc.Location = v2Mouse + new Vector2(32, 32);

            iCounter++;
            if (iDrawAlertCounter > 0)
                iDrawAlertCounter--;
            UpdateDrawInfo();
            SoundMan.UpdateLaser();

            // bQuit is set by the quitGame pop-up on the previous frame.
            if (bQuit)
                Exit();

            UpdateFrame(gameTime);

            // Regions are read after the screens added theirs; the click must be taken before
            // UpdateDisable stores this frame's button as held.
            foreach (MouseClick mc in lstMouseClicks)
                mc.Update(contInput);
            contInput.UpdateClick();
            contInput.UpdateDisable();

            base.Update(gameTime);
        }

        /// <summary>
        /// One frame of the screens: the fade, then an open pop-up, which holds the screen under
        /// it, else the current state.
        /// </summary>
        internal void UpdateFrame(GameTime gameTime)
        {
            // The fade runs first, so a state switch at full black takes effect in the same
            // frame's update.
            UpdateTransition();

            // While a pop-up is open, the screen under it gets no update, though Draw still draws
            // it.
            if (!strPopup.Equals(""))
            {
                UpdatePopup();
            }
            else
            {
                switch (currentState)
                {
                    case GameState.PressStart:
                        UpdatePressStart();
                        break;
                    case GameState.Map:
                        UpdateMap();
                        break;
                    case GameState.MenuNew:
                        gameStateMenu.Update(contInput);
                        break;
                    case GameState.Menu:
                        menus[strActiveMenu].Update(contInput);
                        break;
                    case GameState.Loading:
                        UpdateLoading(gameTime);
                        break;
                    case GameState.Level:
                        UpdateLevel(gameTime);
                        break;
                }
            }

            // Leaving the options screen for the map brings the map's music back.
            if (currentState == GameState.Map && lastState == GameState.MenuNew)
                PlayMapSong();
            lastState = currentState;
        }

        /// <summary>
        /// The fade darkens to black, switches to returnState (loading mapMain.strNextMap if one
        /// is set), then lightens again.
        /// </summary>
        static void UpdateTransition()
        {
            if (bDrawTransition)
            {
                // Rises 15 a frame; for example, 240 becomes 255, which switches the state on that
                // frame.
                iTransition += 15;
                if (iTransition >= 255)
                {
                    iTransition = 255;
                    bDrawTransition = false;
                    currentState = returnState;
                    // Only a return to the map loads a queued map, and strNextMap is cleared so
                    // the load happens once.
                    if (returnState == GameState.Map)
                    {
                        if (!mapMain.strNextMap.Equals(""))
                        {
                            mapMain.Load(mapMain.strNextMap, game.Content);
                            mapMain.strNextMap = "";
                        }
                        PlayMapSong();
                    }
                }
            }
            else if (iTransition > 0)
            {
                iTransition -= 15;
                if (iTransition < 0)
                    iTransition = 0;
            }
        }

        /// <summary>
        /// Songs are played on the first argument 0 here, while the sound effects in this class use
        /// 1; map number 7 has its own song.
        /// </summary>
        static void PlayMapSong()
        {
            if (mapMain.MapNumber == 7)
                SoundMan.PlaySound(0, "song_HellOverworldMelancholia");
            else
                SoundMan.PlaySound(0, "song_rites");
        }

        void UpdatePressStart()
        {
            // Waits out the fade it started, so the press is not taken twice.
            if (bDrawTransition)
                return;

            // Click 18 anywhere on the title is "press start".
            if (lstMouseClicks.Count == 0)
                lstMouseClicks.Add(new MouseClick(new Rectangle(0, 0, 1280, 720), MouseClickAction.PressStart, 0));

            if (bStart || contInput.Press("Start") || contInput.Press("A"))
            {
                bStart = false;
                lstMouseClicks.Clear();
                SoundMan.PlaySound(1, "sound_pauseOn");
                returnState = GameState.Map;
                bDrawTransition = true;
            }
            else if (contInput.Press("Quit"))
            {
                lstMouseClicks.Clear();
                SoundMan.PlaySound(1, "sound_pauseOn");
                strPopup = "quitGame";
                bLoading = true;
            }
        }

        /// <summary>
        /// The map updates first; the keys below only act when it left the state, the fade and the
        /// pop-up alone.
        /// </summary>
        void UpdateMap()
        {
            mapMain.Update(contInput, Content);

            // The map may have opened a pop-up, a menu or a level this frame.
            if (currentState != GameState.Map || bDrawTransition || !strPopup.Equals(""))
                return;

            // An else-if chain, so at most one pop-up opens per frame, and the earlier keys take
            // priority over the comic and shop notices.
            if (contInput.Press("Shop"))
                OpenPopup("shop");
            else if (contInput.Press("Bestiary"))
                OpenPopup("bestiary");
            else if (contInput.Press("Credits"))
                OpenPopup("credits");
            else if (contInput.Press("Quit"))
            {
                SoundMan.PlaySound(1, "sound_pauseOn");
                OpenPopup("quitMap");
            }
            // Standing on an item with a comic not seen yet offers it once.
            else if (mapMain.CharTarget == Vector2.Zero && mapMain.Selection.Comic != 0 && !Global.lstViewedComics.Contains(mapMain.Selection.Comic))
            {
                // Marked as viewed before the pop-up opens, so standing on the same item does not
                // offer it again.
                Global.lstViewedComics.Add(mapMain.Selection.Comic);
                iDisplayCredits = mapMain.Selection.Comic;
                OpenPopup("newComic");
            }
            // The shop notice comes once for each price the stamps reach.
            else if (Global.iCash >= shop.iCurrentPrice && shop.iCurrentPrice != 0 && shop.iCurrentPrice != iBuyCharPrice)
            {
                iBuyCharPrice = shop.iCurrentPrice;
                OpenPopup("buyChar");
            }
        }

        /// <summary>
        /// bLoading marks the pop-up's first frame, which the shop, bestiary and credits use for
        /// their setup.
        /// </summary>
        static void OpenPopup(string strName)
        {
            strPopup = strName;
            bLoading = true;
        }

        /// <summary>
        /// Also empties the click regions, so the pop-up's buttons stop answering once it is gone.
        /// </summary>
        static void ClosePopup()
        {
            strPopup = "";
            bLoading = false;
            lstMouseClicks.Clear();
        }

        /// <summary>
        /// Keys for the pop-ups DrawPopup shows; their click ids are taken in ContInput.UpdateClick.
        /// The notices go on with "_, X, or Click".
        /// </summary>
        internal void UpdatePopup()
        {
            // Read once for the notices; keyboard, pad and mouse all count as "continue".
            bool bContinue = contInput.Press("A") || contInput.Press("X") || contInput.Press("LeftClick");

            switch (strPopup)
            {
                case "bestiary":
                    // DrawPopup's setup pass played the sound; the pages load on the next frame.
                    if (bLoading)
                    {
                        bst.Load(Content);
                        bLoading = false;
                    }
                    else
                        bst.Update(contInput);
                    break;

                case "shop":
                    if (bLoading)
                    {
                        shop.Load(Content);
                        bLoading = false;
                    }
                    else
                        shop.Update(contInput);
                    break;

                case "quitMap":
                    // As clicks 11 and 9.
                    if (contInput.Press("A"))
                    {
                        // Progress is saved before the fade back to the title.
                        SaveData();
                        returnState = GameState.PressStart;
                        SoundMan.PlaySound(1, "sound_pauseOff");
                        bDrawTransition = true;
                        t2Quit = null;
                        ClosePopup();
                    }
                    else if (contInput.Press("B"))
                    {
                        SoundMan.PlaySound(1, "sound_bstClose");
                        ClosePopup();
                    }
                    break;

                case "quitGame":
                    // As clicks 21 and 19.
                    if (contInput.Press("A"))
                        bQuit = true;
                    else if (contInput.Press("B"))
                    {
                        SoundMan.PlaySound(1, "sound_pauseOff");
                        ClosePopup();
                    }
                    break;

                case "credits":
                    // The credits always open on their first page; iDisplayCredits may hold a
                    // comic number.
                    if (bLoading)
                        iDisplayCredits = 0;
                    else if (contInput.PressDir("Left") || contInput.PressDir("Right"))
                    {
                        // There are two pages, so Left and Right both flip between 0 and 1.
                        iDisplayCredits = iDisplayCredits == 0 ? 1 : 0;
                        SoundMan.PlaySound(1, "sound_menuTick");
                    }
                    else if (contInput.Press("A") || contInput.Press("B") || contInput.Press("Credits"))
                    {
                        SoundMan.PlaySound(1, "sound_bstClose");
                        ClosePopup();
                    }
                    break;

                case "newComic":
                    if (bContinue)
                        OpenPopup("comic");
                    else if (contInput.Press("B"))
                        ClosePopup();
                    break;

                case "comic":
                    if (bContinue || contInput.Press("B"))
                    {
                        SoundMan.PlaySound(1, "sound_bstClose");
                        t2Comic = null;
                        ClosePopup();
                        // The save runs after closing, once the comic has been marked as viewed in
                        // UpdateMap.
                        SaveData();
                    }
                    break;

                case "buyChar":
                    if (contInput.Press("A") || contInput.Press("LeftClick"))
                        OpenPopup("shop");
                    else if (contInput.Press("B"))
                        ClosePopup();
                    break;

                case "welcome1.1":
                    if (bContinue)
                        strPopup = "welcome1.1p2";
                    break;

                case "styles":
                case "welcome1.1p2":
                case "spaceExplain5":
                    if (bContinue)
                        ClosePopup();
                    break;

                default:
                    if (!bContinue)
                        break;
                    // spaceExplain1 to 4 lead to the next tip; each unlockStyleN to its second
                    // page, which leads to the styles explanation the first time.
                    if (strPopup.StartsWith("spaceExplain"))
                        strPopup = "spaceExplain" + (int.Parse(strPopup.Substring(12)) + 1);
                    else if (strPopup.StartsWith("unlockStyle") && !strPopup.EndsWith("p2"))
                        strPopup += "p2";
                    else if (strPopup.StartsWith("unlockStyle") && !Global.bStylesExplained)
                    {
                        Global.bStylesExplained = true;
                        OpenPopup("styles");
                    }
                    else
                        ClosePopup();
                    break;
            }
        }

        /// <summary>
        /// Queued info banners are shown one after another.
        /// </summary>
        static void UpdateDrawInfo()
        {
            // Each banner holds 355 frames, and the next is taken on the frame after the counter
            // reaches 0. Since DrawBanner caps the alpha at 255, a banner is fully shown for 100
            // frames and then fades over 255.
            if (iDrawInfoCounter > 0)
                iDrawInfoCounter--;
            else if (lstDrawInfo.Count > 0)
            {
                iDrawInfo = lstDrawInfo[0];
                lstDrawInfo.RemoveAt(0);
                iDrawInfoCounter = 355;
            }
        }

        public static void AddDrawInfo(int iInfo)
        {
            lstDrawInfo.Add(iInfo);
        }

        #endregion

        #region Draw

        /// <summary>
        /// Back-to-front sorting lets each screen, pop-up, banner and fade choose its layer by
        /// depth rather than by call order.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // The scene is drawn at 1280x720, back to front: the layer depths of the screens and
            // pop-ups only stack that way.
            GraphicsDevice.SetRenderTarget(renderTarget);
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);

            switch (currentState)
            {
                case GameState.PressStart:
                    // Depth 1 puts the title behind anything a pop-up or the fade draws.
                    spriteBatch.Draw(t2Title, Vector2.Zero, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                    break;
                case GameState.Map:
                    mapMain.Draw(spriteBatch);
                    break;
                case GameState.MenuNew:
                    gameStateMenu.Draw(spriteBatch);
                    break;
                case GameState.Menu:
                    menus[strActiveMenu].Draw(spriteBatch);
                    break;
                case GameState.Loading:
                    DrawLoading();
                    break;
                case GameState.Level:
                    DrawLevel();
                    break;
            }

            DrawPopup();
            DrawAlerts();

            if (iTransition > 0)
                spriteBatch.Draw(t2Collision, new Rectangle(0, 0, 1280, 720), null, new Color(0, 0, 0, iTransition), 0f, Vector2.Zero, SpriteEffects.None, 0f);

            spCursor.Draw(spriteBatch, Color.White);
            if (contInput.MouseActive)
                spCursorDesc.Draw(spriteBatch, Color.White);

            spriteBatch.End();

            // The scene goes to the screen scaled to the window, through the bloom.
            GraphicsDevice.SetRenderTarget(null);
            bloom.BeginDraw();
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            // Scales the 1280x720 scene by the same factor Update divides the mouse by, so clicks
            // land on what is drawn.
            spriteBatch.Draw(renderTarget, Vector2.Zero, null, Color.White, 0f, Vector2.Zero, GraphicsMan.fRenderScale, SpriteEffects.None, 0f);
            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// The alert banner fades out with its counter; info banners sit above it.
        /// </summary>
        void DrawAlerts()
        {
            // Alert types without a case leave an empty string, which is still drawn as a bare
            // banner box.
            if (iDrawAlertCounter > 0)
            {
                string strAlert = "";
                switch (iDrawAlertType)
                {
                    // Types 7, 8 and 10 name an entry in bestiary category 2, 0 and 1
                    // respectively, chosen by iDrawAlertParam.
                    case 7:
                        strAlert = "Journal page unlocked: " + bst.getEntryName(2, iDrawAlertParam);
                        break;
                    case 8:
                        strAlert = "Character page unlocked: " + bst.getEntryName(0, iDrawAlertParam);
                        break;
                    case 9:
                        strAlert = "A secret reward is waiting in the shop!";
                        break;
                    case 10:
                        strAlert = "Enemy page unlocked: " + bst.getEntryName(1, iDrawAlertParam);
                        break;
                    case 12:
                        strAlert = "Settings saved";
                        break;
                }
                DrawBanner(strAlert, 640, iDrawAlertCounter);
            }

            if (iDrawInfoCounter > 0)
            {
                string strInfo = "";
                switch (iDrawInfo)
                {
                    case 2:
                        // The key names come from the current bindings, so rebinding LT or RT
                        // changes the message.
                        strInfo = "New character! Switch characters with " + contInput.BoundKeys["LT"] + " and " + contInput.BoundKeys["RT"];
                        break;
                    case 7:
                        strInfo = "Every character has an element, strong against some enemies and weak against others";
                        break;
                }
                // The info banner sits at y 590, above the alert at y 640.
                DrawBanner(strInfo, 590, iDrawInfoCounter);
            }
        }

        void DrawBanner(string strText, int iY, int iFade)
        {
            // Counters above 255 keep the banner fully opaque; below that it fades with the
            // counter.
            int iAlpha = System.Math.Min(iFade, 255);
            Vector2 v2Size = fontBig.MeasureString(strText) * .8f;
            // The box pads the text, which is drawn at 0.8 scale, by 20 pixels on each side and 10
            // above and below, centred on x 640.
            Rectangle rectBanner = new Rectangle((int)(640 - v2Size.X / 2) - 20, iY - 10, (int)v2Size.X + 40, (int)v2Size.Y + 20);
            // The box is 3/4 as opaque as the text: at a fade of 100, the text alpha is 100 and
            // the box alpha is 75. Its depth of 2E-09 keeps it just behind the text at 1E-09, and
            // both stay in front of the screens.
            spriteBatch.Draw(t2Collision, rectBanner, null, new Color(0, 0, 0, iAlpha * 3 / 4), 0f, Vector2.Zero, SpriteEffects.None, 2E-09f);
            // AlphaBlend in this framework expects premultiplied colour, so all four channels are
            // scaled together to fade the white text.
            spriteBatch.DrawString(fontBig, strText, new Vector2(640 - v2Size.X / 2, iY), new Color(iAlpha, iAlpha, iAlpha, iAlpha), 0f, Vector2.Zero, .8f, SpriteEffects.None, 1E-09f);
        }

        #endregion

        #region Save data

        /// <summary>
        /// Every Global.SaveData key, in the order they are loaded back.
        /// </summary>
        static string[] strSaveKeys = { "levels", "bstCharacters", "bstEnemies", "bstBosses", "comics", "compLevelsEasy", "compLevelsMedium",
                                        "compLevelsHard", "compLevelsD", "mapSelected", "frosting", "sporks", "ships" };

        /// <summary>
        /// Writes the progress as one XML file through Global.SaveDevice: each key holds the '|'
        /// text of Global's serializers or a plain value. Version 1.1 marks a save of this version.
        /// </summary>
        public static void SaveData()
        {
            // The Version element is how LoadProgress tells a 1.1 save from an older one.
            XDocument xSave = new XDocument(new XElement("Save", new XElement("Version", "1.1")));

            foreach (string strKey in strSaveKeys)
                xSave.Root.Add(new XElement(strKey, Global.SaveData(strKey)));

            // The rest are written through Global's own serializers or as plain values; the bools
            // are written as "true" or "false", which bool.Parse reads back.
            xSave.Root.Add(new XElement("exp", Global.ExpSave()),
                new XElement("elements", Global.ElementsSave()),
                new XElement("checkpoints", Global.CheckpointsSave()),
                new XElement("usedSpecials", Global.UsedSpecialsSave()),
                new XElement("unlocksOne", Global.UnlocksSaveOne()),
                new XElement("unlocksTwo", Global.UnlocksSaveTwo()),
                new XElement("unlocksThree", Global.UnlocksSaveThree()),
                new XElement("unlockedChars", Global.UnlockedCharsSave()),
                new XElement("unlockedStyles", Global.UnlockedStylesSave()),
                new XElement("cash", Global.iCash),
                new XElement("difficulty", Global.iDifficulty),
                new XElement("rave", Global.bRaveUnlocked),
                new XElement("collision", Global.bCollisionUnlocked),
                new XElement("soundTest", Global.bSoundTestUnlocked),
                new XElement("brainDrop", Global.bBrainDrop),
                new XElement("dropRatePlus", Global.bDropRatePlus),
                new XElement("cheapSpecials", Global.bCheapSpecials),
                new XElement("deity", Global.bDeityUnlocked),
                new XElement("rpsExplained", Global.bRpsExplained),
                new XElement("bestiaryExplained", Global.bBestiaryExplained),
                new XElement("characterExplained", Global.bCharacterExplained),
                new XElement("spaceExplained", Global.bSpaceExplained),
                new XElement("unlocksExplained", Global.bUnlocksExplained),
                new XElement("stylesExplained", Global.bStylesExplained));

            // The whole document replaces the file named by Global.fileName_options in
            // Global.containerName.
            Global.SaveDevice.Save(Global.containerName, Global.fileName_options, stream => xSave.Save(stream));
        }

        /// <summary>
        /// Reads the save back through Global's loaders. Needs bst, shop, lstCharacters and
        /// mapMain. With no save nothing is touched: several loaders clear their list on "".
        /// </summary>
        internal static void LoadProgress()
        {
            // With no file, every Global value keeps its default.
            if (!Global.SaveDevice.FileExists(Global.containerName, Global.fileName_options))
                return;

            XDocument xSave = null;
            // The load callback assigns xSave, so it is filled once Load returns.
            Global.SaveDevice.Load(Global.containerName, Global.fileName_options, stream => xSave = XDocument.Load(stream));

            // A save from before 1.1 gets the welcome notice.
            if (xSave.Root.Element("Version") == null)
                OpenPopup("welcome1.1");

            // Elements are handled in file order, one loader per element name.
            foreach (XElement xData in xSave.Root.Elements())
            {
                string strValue = xData.Value;
                switch (xData.Name.LocalName)
                {
                    case "exp": Global.ExpLoad(strValue); break;
                    case "elements": Global.ElementsLoad(strValue); break;
                    case "checkpoints": Global.CheckpointsLoad(strValue); break;
                    case "usedSpecials": Global.UsedSpecialsLoad(strValue); break;
                    case "unlocksOne": Global.UnlocksLoadOne(strValue); break;
                    case "unlocksTwo": Global.UnlocksLoadTwo(strValue); break;
                    case "unlocksThree": Global.UnlocksLoadThree(strValue); break;
                    case "unlockedChars": Global.UnlockedCharsLoad(strValue); break;
                    case "unlockedStyles": Global.UnlockedStylesLoad(strValue); break;
                    case "cash": Global.iCash = int.Parse(strValue); break;
                    case "difficulty": Global.SetDifficulty(int.Parse(strValue)); break;
                    case "rave": Global.bRaveUnlocked = bool.Parse(strValue); break;
                    case "collision": Global.bCollisionUnlocked = bool.Parse(strValue); break;
                    case "soundTest": Global.bSoundTestUnlocked = bool.Parse(strValue); break;
                    case "brainDrop": Global.bBrainDrop = bool.Parse(strValue); break;
                    case "dropRatePlus": Global.bDropRatePlus = bool.Parse(strValue); break;
                    case "cheapSpecials": Global.bCheapSpecials = bool.Parse(strValue); break;
                    case "deity": Global.bDeityUnlocked = bool.Parse(strValue); break;
                    case "rpsExplained": Global.bRpsExplained = bool.Parse(strValue); break;
                    case "bestiaryExplained": Global.bBestiaryExplained = bool.Parse(strValue); break;
                    case "characterExplained": Global.bCharacterExplained = bool.Parse(strValue); break;
                    case "spaceExplained": Global.bSpaceExplained = bool.Parse(strValue); break;
                    case "unlocksExplained": Global.bUnlocksExplained = bool.Parse(strValue); break;
                    case "stylesExplained": Global.bStylesExplained = bool.Parse(strValue); break;
                    // Version, and the Global.SaveData keys.
                    default: Global.LoadData(strValue, xData.Name.LocalName); break;
                }
            }

            // The bought rules change a value when bought, so they are applied again.
            if (Global.bCheapSpecials)
                Global.iStyleSpecialCost /= 2;
            if (Global.bDropRatePlus)
                Global.fStyleDropRate *= 0.7f;

            // Prices are set after the unlocked characters and cash have been read.
            shop.SetCharacterPrices();
            // Restores the selection stored for the current map number, so the list must have an
            // entry at mapMain.MapNumber.
            mapMain.SetSelection(mapMain.getLstSelected()[mapMain.MapNumber]);
        }

        #endregion

        //items
        public static void AddItem(int iType, int iPlat, Vector2 v2Location)
        {
            // Adds the item to items, using the shared t2Items sheet.
            items.Add(new Item(v2Location, t2Items, iType, iPlat, "NA", true));
        }

        public static bool AddBullets(bool bUserBullet, int iType, int iDirection, Vector2 v2Location, Vector2 v2BulletDirection, int iElementType)
        {
            // Passes 1 as the extra third argument of the seven-argument overload and returns its
            // result.
            return AddBullets(bUserBullet, iType, 1, iDirection, v2Location, v2BulletDirection, iElementType);
        }
    }
}
