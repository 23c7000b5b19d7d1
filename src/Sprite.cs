using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    /// <summary>
    /// An animated image from a sheet of equal frames. Location is the origin point, in level space
    /// while Scrolling (the level offset is added for drawing and collision) and in screen space
    /// otherwise.
    /// </summary>
    public class Sprite
    {
        public static bool bCollisionMode = false;
        // The level's shade, 1 (plain) to 5 (darkest), as chosen while loading it.
        public static int iLevelShade = 1;

        private static Color[] cRave = { new Color(255, 120, 200), new Color(120, 200, 255), new Color(255, 240, 110), new Color(140, 255, 140), new Color(200, 130, 255) };

        private Texture2D t2Image;
        private Texture2D t2Default;
        private Dictionary<int, Texture2D> dictSheets = new Dictionary<int, Texture2D>();

        private Vector2 v2Location;
        private Vector2 v2Speed = Vector2.Zero;
        private Vector2 v2SpeedMod = Vector2.Zero;
        private Vector2 v2Origin;
        private float fRotation = 0f;
        private float fScale = 1f;
        private float fLayer;
        private float fActiveDist = 1f;
        private SpriteEffects seEffect = SpriteEffects.None;
        private Color cTint = Color.White;
        private Color cDrawRave = Color.White;

        private int iFrameWidth, iFrameHeight;
        private int iFrameFirst, iFrameLast, iCurrentFrame, iCurrentRow;
        private int iFrameDelay = 5, iFrameCounter = 0;
        private int iCollideWidth, iCollideHeight;
        private int iPlatform = 0;
        private int iScrollingValue = 0;

        private bool bLoop = true, bRowAnimate = false, bReverseAnimate = false;
        private bool bCollide = false, bCenterCol = true;
        private bool bActive = true, bOnScreen = true, bDisabled = false;
        private bool bScrolling = true, bDepthScroll = false, bQuickScroll = false, bStaticScroll = false, bBackground = false;
        private bool bAlwaysUpdate = false, bDrawCol = false, bShade = true;

        #region Properties

        public Vector2 Location { get { return v2Location; } set { v2Location = value; } }
        public Vector2 Speed { get { return v2Speed; } set { v2Speed = value; } }
        public Vector2 SpeedMod { get { return v2SpeedMod; } set { v2SpeedMod = value; } }
        public Vector2 Offset { get { return Corner(true); } }
        public Vector2 Origin { get { return v2Origin; } set { v2Origin = value; } }
        public float Rotation { get { return fRotation; } set { fRotation = value; } }
        public float Scale { get { return fScale; } set { fScale = value; } }
        public float Layer { get { return fLayer; } set { fLayer = value; } }
        public float ActiveDist { get { return fActiveDist; } set { fActiveDist = value; } }
        public SpriteEffects Effect { get { return seEffect; } set { seEffect = value; } }
        public Color Tint { get { return cTint; } set { cTint = value; } }
        public Color DrawRave { get { return cDrawRave; } set { cDrawRave = value; } }
        public int FrameWidth { get { return iFrameWidth; } set { iFrameWidth = value; } }
        public int FrameHeight { get { return iFrameHeight; } set { iFrameHeight = value; } }
        public int FrameFirst { get { return iFrameFirst; } set { iFrameFirst = value; } }
        public int FrameLast { get { return iFrameLast; } set { iFrameLast = value; } }
        public int CurrentFrame { get { return iCurrentFrame; } set { iCurrentFrame = value; } }
        public int CurrentRow { get { return iCurrentRow; } set { iCurrentRow = value; } }
        public int FrameDelay { get { return iFrameDelay; } set { iFrameDelay = value; } }
        public int FrameCounter { get { return iFrameCounter; } set { iFrameCounter = value; } }
        public int CollideWidth { get { return iCollideWidth; } set { iCollideWidth = value; } }
        public int CollideHeight { get { return iCollideHeight; } set { iCollideHeight = value; } }
        public int Platform { get { return iPlatform; } set { iPlatform = value; } }
        public int ScrollingValue { get { return iScrollingValue; } set { iScrollingValue = value; } }
        public bool Loop { get { return bLoop; } set { bLoop = value; } }
        public bool RowAnimate { get { return bRowAnimate; } set { bRowAnimate = value; } }
        public bool ReverseAnimate { get { return bReverseAnimate; } set { bReverseAnimate = value; } }
        public bool Collide { get { return bCollide; } set { bCollide = value; } }
        public bool CenterCol { get { return bCenterCol; } set { bCenterCol = value; } }
        public bool Active { get { return bActive; } set { bActive = value; } }
        public bool OnScreen { get { return bOnScreen; } }
        public bool Disabled { get { return bDisabled; } set { bDisabled = value; } }
        public bool Scrolling { get { return bScrolling; } set { bScrolling = value; } }
        public bool DepthScroll { get { return bDepthScroll; } set { bDepthScroll = value; } }
        public bool QuickScroll { get { return bQuickScroll; } set { bQuickScroll = value; } }
        public bool StaticScroll { get { return bStaticScroll; } set { bStaticScroll = value; } }
        public bool Background { get { return bBackground; } set { bBackground = value; } }
        public bool AlwaysUpdate { get { return bAlwaysUpdate; } set { bAlwaysUpdate = value; } }
        public bool DrawCol { get { return bDrawCol; } set { bDrawCol = value; } }
        public bool Shade { get { return bShade; } set { bShade = value; } }
        public Texture2D Img { get { return t2Image; } }
        public Dictionary<int, Texture2D> Sheets { get { return dictSheets; } set { dictSheets = value; } }
        // A style id with no sheet of its own falls back to the constructor's texture.
        public int Texture { set { t2Image = dictSheets.ContainsKey(value) ? dictSheets[value] : t2Default; } }

        #endregion

        /// <summary>
        /// iFrame is the first frame (column) and iRow the row. The sprite starts still on that
        /// frame, centred on its location, with a collision box the size of the frame.
        /// </summary>
        public Sprite(Texture2D t2Texture, Vector2 v2Location, int iFrameWidth, int iFrameHeight, int iFrame, int iRow, float fLayer)
        {
            t2Image = t2Default = t2Texture;
            this.v2Location = v2Location;
            this.iFrameWidth = iCollideWidth = iFrameWidth;
            this.iFrameHeight = iCollideHeight = iFrameHeight;
            iFrameFirst = iFrameLast = iCurrentFrame = iFrame;
            iCurrentRow = iRow;
            this.fLayer = fLayer;
            v2Origin = new Vector2(iFrameWidth / 2, iFrameHeight / 2);
        }

        #region Methods

        /// <summary>
        /// Where Location lands on screen. Level sprites add the level offset: DepthScroll lags
        /// behind it by Layer, QuickScroll runs ahead of it by Layer, and StaticScroll keeps it 1:1.
        /// Background sprites stay on screen and follow 1/ScrollingValue of it (0: not at all).
        /// </summary>
        private Vector2 ScreenLocation()
        {
            if (bScrolling)
            {
                if (bStaticScroll)
                    return v2Location + Global.levelOffset;
                else if (bQuickScroll)
                    return v2Location + Global.levelOffset * (1 + fLayer);
                else if (bDepthScroll)
                    return v2Location + Global.levelOffset * (1 - fLayer);
                return v2Location + Global.levelOffset;
            }
            else if (bBackground && iScrollingValue != 0)
                return v2Location + Global.levelOffset / iScrollingValue;

            return v2Location;
        }

        /// <summary>
        /// Top-left (bMin) or bottom-right corner of the drawn frame relative to Location, after
        /// origin, scale and rotation; a quarter-turned sprite with its origin on a corner stays in
        /// its tile, so its top-left is Location itself.
        /// </summary>
        private Vector2 Corner(bool bMin)
        {
            Matrix mRotate = Matrix.CreateRotationZ(fRotation);
            Vector2 v2Min = new Vector2(float.MaxValue), v2Max = new Vector2(float.MinValue);
            for (int i = 0; i < 4; i++)
            {
                Vector2 v2Corner = Vector2.Transform((new Vector2((i % 2) * iFrameWidth, (i / 2) * iFrameHeight) - v2Origin) * fScale, mRotate);
                v2Min = Vector2.Min(v2Min, v2Corner);
                v2Max = Vector2.Max(v2Max, v2Corner);
            }
            return bMin ? v2Min : v2Max;
        }

        /// <summary>
        /// Whether the drawn frame lies within fMargin screens of the 1280 by 720 screen.
        /// </summary>
        private bool InView(float fMargin)
        {
            Vector2 v2Screen = ScreenLocation();
            Vector2 v2TopLeft = v2Screen + Corner(true), v2BottomRight = v2Screen + Corner(false);
            return v2TopLeft.X < 1280 * (1 + fMargin) && v2BottomRight.X > -1280 * fMargin
                && v2TopLeft.Y < 720 * (1 + fMargin) && v2BottomRight.Y > -720 * fMargin;
        }

        /// <summary>
        /// Collision box in screen space, CollideWidth by CollideHeight: centred in the drawn frame
        /// with CenterCol, otherwise centred across the frame's bottom edge, where the feet are.
        /// </summary>
        public Rectangle BoundBox()
        {
            Vector2 v2TopLeft = ScreenLocation() + Offset;
            if (bCenterCol)
                v2TopLeft += (Corner(false) - Offset - new Vector2(iCollideWidth, iCollideHeight)) / 2;
            else
                v2TopLeft += (Corner(false) - Offset - new Vector2(iCollideWidth, iCollideHeight)) * new Vector2(0.5f, 1);

            return new Rectangle((int)v2TopLeft.X, (int)v2TopLeft.Y, iCollideWidth, iCollideHeight);
        }

        public void OnScreenCheck()
        {
            bOnScreen = InView(0);
        }

        /// <summary>
        /// Moves and animates while active (or AlwaysUpdate), then works out OnScreen and Active
        /// again: the sprite is active within ActiveDist screens of the screen, so one put out of
        /// action by the game comes back when it is next in range.
        /// </summary>
        public void Update()
        {
            if (bActive || bAlwaysUpdate)
            {
                v2Speed += v2SpeedMod;
                v2Location += v2Speed;

                // Drifting background sprites wrap round to the other side of the screen.
                if (bBackground && !bScrolling)
                {
                    float fWidth = Corner(false).X - Corner(true).X;
                    if (v2Speed.X < 0 && v2Location.X + Corner(false).X < 0)
                        v2Location.X += 1280 + fWidth;
                    else if (v2Speed.X > 0 && v2Location.X + Corner(true).X > 1280)
                        v2Location.X -= 1280 + fWidth;
                }

                // The frame moves on once the counter reaches the delay; past FrameLast it goes
                // back to FrameFirst, or stays on FrameLast when not looping.
                iFrameCounter++;
                if (iFrameCounter >= iFrameDelay)
                {
                    iFrameCounter = 0;
                    iCurrentFrame++;
                    if (iCurrentFrame > iFrameLast)
                        iCurrentFrame = bLoop ? iFrameFirst : iFrameLast;
                }
            }

            OnScreenCheck();
            bActive = InView(fActiveDist);
        }

        public void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            Draw(spriteBatch, cOverlay, Vector2.Zero);
        }

        /// <summary>
        /// Draws the current frame at its screen location plus v2DrawOffset, coloured by cOverlay
        /// and Tint (a Tint alpha of 0 hides it). Rave mode swaps the colour for DrawRave, or for
        /// the flashing rave colours where DrawRave was never set; in a level, Shade sprites are
        /// darkened to the level's shade (the scenery's own sheets are shaded already); collision
        /// mode adds the collision box of DrawCol sprites (platforms show their own).
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Color cOverlay, Vector2 v2DrawOffset)
        {
            if (bDisabled)
                return;

            // Secret mode 1 is the Frosting Rave.
            if (Global.iMode == 1)
                cOverlay = cDrawRave == Color.White ? cRave[(Game1.iCounter / 10) % cRave.Length] : cDrawRave;

            Vector4 v4Colour = cOverlay.ToVector4() * new Vector4(cTint.R / 255f, cTint.G / 255f, cTint.B / 255f, 1);
            if (bShade && Game1.currentState == Game1.GameState.Level)
            {
                float fShade = 1 - (iLevelShade - 1) * 0.12f;
                v4Colour *= new Vector4(fShade, fShade, fShade, 1);
            }

            spriteBatch.Draw(t2Image, ScreenLocation() + v2DrawOffset, new Rectangle(iCurrentFrame * iFrameWidth, iCurrentRow * iFrameHeight, iFrameWidth, iFrameHeight),
                new Color(v4Colour) * (cTint.A / 255f), fRotation, v2Origin, fScale, seEffect, fLayer);

            if (bCollisionMode && bDrawCol)
            {
                Rectangle rBox = BoundBox();
                rBox.Offset((int)v2DrawOffset.X, (int)v2DrawOffset.Y);
                spriteBatch.Draw(Game1.t2Collision, rBox, null, new Color(255, 0, 0, 120), 0f, Vector2.Zero, SpriteEffects.None, Math.Max(0f, fLayer - 0.000001f));
            }
        }

        #endregion
    }
}
