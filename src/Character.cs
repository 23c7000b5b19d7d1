using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    /// <summary>
    /// A playable character: runs, jumps (JumpMax jumps before landing), wall-slides and
    /// wall-jumps, rides and collides with the active platforms, shoots its StandardBullet and
    /// spends ammo on a special, takes hits, gains exp and levels, and is knocked out at zero
    /// life. Image is in screen space; platforms, shots and effects are in level space, which is
    /// screen space minus Global.levelOffset. Plain characters are built by Game1.CreateCharacters;
    /// the subclasses change the stats and attacks.
    /// </summary>
    public class Character
    {
        /// <summary>
        /// White pixel the HUD bars are stretched from; made by Game1.CreateCharacters.
        /// </summary>
        public static Texture2D t2Bar;

        /// <summary>
        /// Exp needed for levels 2 to 5; CurrentLevel stays in 1..5.
        /// </summary>
        private static int[] iLevelExp = { 0, 40, 120, 300, 700 };

        private const float fGravity = 0.6f;
        private const int iWallSlideSpeed = 2, iHitDelay = 60, iDeathDelay = 60, iBarWidth = 200;

        protected Sprite spImage;
        protected Sprite spSelectPrev;

        protected int iCharId = 0;
        protected int iBstPage = 0;
        protected string strItemId = "";
        protected int iLevelRow = 0, iLevelCol = 0;
        protected int iNameFrame = 0, iNameRow = 0, iLifeIcon = 0;

        protected int iJumpForce = 10, iJumpHeight = 10, iJumpMax = 2;
        protected int iStepCount = 5, iStandDelay = 5, iRunDelay = 3, iJumpDelay = 5, iRunFrame = 9;
        protected int iMaxFallSpeed = 15;
        protected float fMaxSpeed = 6f;

        protected string strHitSound = "chester_normHit", strDeathSound = "", strJumpSound = "", strJumpDoubleSound = "";
        protected float fJumpPitch = 0f, fJumpDoublePitch = 0f;

        protected int iStandardBullet = 0, iSpecialBullet = -1;
        protected bool bAttackLoop = false, bAttacked = false;
        protected int iAttackCounter = 0, iAttackLimit = 20, iAttackAnim = 15;

        protected int iAmmo = 100, iMaxAmmo = 100;
        protected Color cAmmoFill = Color.Yellow;
        protected int iLife = 20, iMaxLife = 20;
        protected int iCurrentLevel = 1;
        /// <summary>
        /// 1 while sliding down a wall on the right, -1 on the left, 0 otherwise.
        /// </summary>
        protected int iWallSlide = 0;
        protected bool bInfiniteScroll = false;
        protected int iElementType = 0;
        protected int iExp = 0;
        protected bool bLocked = true;
        protected bool bSheetSet = false;

        // movement state
        protected Vector2 v2Speed = Vector2.Zero;
        /// <summary>
        /// Last level-space spot stood on; falls and knock-outs go back there.
        /// </summary>
        protected Vector2 v2Safe = Vector2.Zero;
        protected Platform platOn = null;
        protected int iJumps = 0, iJumpCounter = 0, iPressDir = 0;
        protected int iHitCounter = 0, iDeathCounter = 0;
        protected bool bLevelEnd = false;
        protected int iLifeBar = 0, iAmmoBar = 0;

        #region Properties

        public Sprite Image { get { return spImage; } set { spImage = value; } }
        public Sprite SelectPrev { get { return spSelectPrev; } set { spSelectPrev = value; } }
        public int CharId { get { return iCharId; } set { iCharId = value; } }
        public int bstPage { get { return iBstPage; } set { iBstPage = value; } }
        public string ItemId { get { return strItemId; } set { strItemId = value; } }
        public int LevelRow { get { return iLevelRow; } set { iLevelRow = value; } }
        public int LevelCol { get { return iLevelCol; } set { iLevelCol = value; } }
        public int NameFrame { get { return iNameFrame; } set { iNameFrame = value; } }
        public int NameRow { get { return iNameRow; } set { iNameRow = value; } }
        public int LifeIcon { get { return iLifeIcon; } set { iLifeIcon = value; } }
        public int JumpForce { get { return iJumpForce; } set { iJumpForce = value; } }
        public int JumpHeight { get { return iJumpHeight; } set { iJumpHeight = value; } }
        public int JumpMax { get { return iJumpMax; } set { iJumpMax = value; } }
        public int StepCount { get { return iStepCount; } set { iStepCount = value; } }
        public int StandDelay { get { return iStandDelay; } set { iStandDelay = value; } }
        public int RunDelay { get { return iRunDelay; } set { iRunDelay = value; } }
        public int JumpDelay { get { return iJumpDelay; } set { iJumpDelay = value; } }
        public int RunFrame { get { return iRunFrame; } set { iRunFrame = value; } }
        public int MaxFallSpeed { get { return iMaxFallSpeed; } set { iMaxFallSpeed = value; } }
        public float MaxSpeed { get { return fMaxSpeed; } set { fMaxSpeed = value; } }
        public string HitSound { get { return strHitSound; } set { strHitSound = value; } }
        public string DeathSound { get { return strDeathSound; } set { strDeathSound = value; } }
        public string JumpSound { get { return strJumpSound; } set { strJumpSound = value; } }
        public string JumpDoubleSound { get { return strJumpDoubleSound; } set { strJumpDoubleSound = value; } }
        public float JumpPitch { get { return fJumpPitch; } set { fJumpPitch = value; } }
        public float JumpDoublePitch { get { return fJumpDoublePitch; } set { fJumpDoublePitch = value; } }
        public int StandardBullet { get { return iStandardBullet; } set { iStandardBullet = value; } }
        /// <summary>
        /// AddBullets type the base SpecialAttack fires; -1 (the subclasses) fires nothing there.
        /// </summary>
        public int SpecialBullet { get { return iSpecialBullet; } set { iSpecialBullet = value; } }
        public bool AttackLoop { get { return bAttackLoop; } set { bAttackLoop = value; } }
        public bool Attacked { get { return bAttacked; } set { bAttacked = value; } }
        public int AttackCounter { get { return iAttackCounter; } set { iAttackCounter = value; } }
        public int AttackLimit { get { return iAttackLimit; } set { iAttackLimit = value; } }
        public int AttackAnim { get { return iAttackAnim; } set { iAttackAnim = value; } }
        public int Ammo { get { return iAmmo; } set { iAmmo = value; } }
        public Color AmmoFill { get { return cAmmoFill; } set { cAmmoFill = value; } }
        /// <summary>
        /// Set Life and call UpdateLifebar, as with Ammo and UpdateAmmo.
        /// </summary>
        public int Life { get { return iLife; } set { iLife = value; } }
        public int MaxLife { get { return iMaxLife; } set { iMaxLife = value; } }
        public int CurrentLevel { get { return iCurrentLevel; } set { iCurrentLevel = value; } }
        public int WallSlide { get { return iWallSlide; } set { iWallSlide = value; } }
        public bool InfiniteScroll { get { return bInfiniteScroll; } set { bInfiniteScroll = value; } }
        public int ElementType { get { return iElementType; } set { iElementType = value; } }
        public int Exp { get { return iExp; } set { iExp = value; } }
        public bool Locked { get { return bLocked; } set { bLocked = value; } }
        public bool SheetSet { get { return bSheetSet; } set { bSheetSet = value; } }

        #endregion

        /// <summary>
        /// iType is the character's index in Game1.lstCharacters. The subclasses pass 0 and build
        /// their own Image and SelectPrev afterwards.
        /// </summary>
        public Character(Texture2D t2Texture, int iType)
        {
            iCharId = iType;

            spSelectPrev = new Sprite(t2Texture, new Vector2(iType * 90 + 75, -100), 105, 105, 0, 0, .00000112f);
            spSelectPrev.Scrolling = false;

            spImage = new Sprite(t2Texture, Vector2.Zero, 105, 105, 0, 0, .0025f);
            spImage.DepthScroll = false;
            spImage.Scrolling = false;
            spImage.Collide = true;
            spImage.CollideWidth = 40;
            spImage.CollideHeight = 65;
            spImage.Speed = Vector2.Zero;
            spImage.CenterCol = false;
            spImage.Origin = new Vector2(0, 15);
            spImage.DrawRave = new Color(254, 254, 254);

            UpdateAmmo();
            UpdateLifebar();
        }

        #region Update

        /// <summary>
        /// One level frame. Returns true on a frame the character touches a level end (Solid 6),
        /// so the level loop can finish the level; false otherwise. While Game1.iSwitchPause runs
        /// this only counts it down, and a knocked-out character only plays its death.
        /// </summary>
        public virtual bool Update(GameTime gameTime, ContInput contInput)
        {
            bLevelEnd = false;

            if (Game1.iSwitchPause > 0)
            {
                Game1.iSwitchPause--;
                return false;
            }

            if (iHitCounter > 0)
                iHitCounter--;
            if (iAttackCounter > 0)
                iAttackCounter--;

            if (iDeathCounter > 0)
            {
                SetAnimation(6);
                Image.Update();
                iDeathCounter--;
                if (iDeathCounter == 0)
                    KnockOut();
                return false;
            }

            // A smaller fall speed style means a larger divide, so slower falls.
            Gravity(1f / Global.fStyleFallSpeed);
            Move(contInput);

            if (iLife > 0 && Image.Location.Y - Global.levelOffset.Y > 740)
            {
                // Fell off the level: back to the last ground stood on, and knocked out unless
                // falling is off (easy).
                Image.Location = v2Safe + Global.levelOffset;
                v2Speed = Vector2.Zero;
                if (!Global.bNoFall)
                    Die();
            }

            if (iAttackCounter > 0)
                SetAnimation(3);
            else if (iWallSlide != 0)
                SetAnimation(4);
            else if (platOn == null)
                SetAnimation(2);
            else if (v2Speed.X != 0)
                SetAnimation(1);
            else
                SetAnimation(0);
            Image.Update();

            return bLevelEnd;
        }

        /// <summary>
        /// Input: X attacks (held, with AttackLoop), Y uses the special while there is ammo, the
        /// stick or arrows run (reaching MaxSpeed in StepCount frames), A jumps and wall-jumps; a
        /// held A keeps a jump rising for JumpHeight frames. The platform stood on carries the
        /// character by its v2Change and Slide, and Slip pushes it off an edge it overhangs.
        /// </summary>
        public virtual void Move(ContInput contInput)
        {
            if (contInput.Press("X", bAttackLoop))
            {
                if (iAttackCounter <= 0)
                    Attack(contInput);
            }
            else if (contInput.Press("Y", false) && Ammo > 0)
                SpecialAttack(contInput);
            else if (!contInput.Press("X", true))
                Attacked = false;

            iPressDir = 0;
            if (contInput.PressDir("Left", true))
                iPressDir = -1;
            else if (contInput.PressDir("Right", true))
                iPressDir = 1;

            float fStep = fMaxSpeed / iStepCount;
            float fTarget = iPressDir * fMaxSpeed;
            if (v2Speed.X < fTarget)
                v2Speed.X = Math.Min(v2Speed.X + fStep, fTarget);
            else if (v2Speed.X > fTarget)
                v2Speed.X = Math.Max(v2Speed.X - fStep, fTarget);

            if (iPressDir == 1)
                Image.Effect = SpriteEffects.None;
            else if (iPressDir == -1)
                Image.Effect = SpriteEffects.FlipHorizontally;

            // Auto wall-jump jumps on a held A; sensitive wall-jump jumps even while pressing
            // into the wall, otherwise that press gives a normal jump.
            bool bWallJump = contInput.Press("A", false) || (Global.bAutoWalljump && contInput.Press("A", true));
            if (bWallJump && iWallSlide != 0 && (Global.bSensitiveWalljump || iPressDir != iWallSlide))
            {
                v2Speed = new Vector2(-iWallSlide * fMaxSpeed, -iJumpForce);
                Image.Effect = iWallSlide == 1 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
                iJumps = 1;
                iJumpCounter = iJumpHeight;
                iWallSlide = 0;
                SoundMan.PlaySound(1, strJumpSound);
            }
            else if (contInput.Press("A", false) && iJumps < iJumpMax)
            {
                v2Speed.Y = -iJumpForce;
                iJumpCounter = iJumpHeight;
                SoundMan.PlaySound(1, iJumps == 0 ? strJumpSound : strJumpDoubleSound);
                iJumps++;
            }
            else if (iJumpCounter > 0 && contInput.Press("A", true))
            {
                iJumpCounter--;
                v2Speed.Y = -iJumpForce;
            }
            else
                iJumpCounter = 0;

            Vector2 v2Next = Image.Location + v2Speed;
            if (platOn != null)
            {
                v2Next += platOn.v2Change + platOn.Slide;
                Rectangle rPlat = platOn.Image.BoundBox();
                if (Image.BoundBox().Center.X < rPlat.Left)
                    v2Next.X -= platOn.Slip;
                else if (Image.BoundBox().Center.X > rPlat.Right)
                    v2Next.X += platOn.Slip;
            }

            CheckMovement(v2Next);
        }

        /// <summary>
        /// Falls faster each frame up to MaxFallSpeed (a slow slide down a wall); both are divided
        /// by fDivide.
        /// </summary>
        public virtual void Gravity(float fDivide)
        {
            v2Speed.Y += fGravity / fDivide;

            float fMax = (iWallSlide != 0 ? iWallSlideSpeed : iMaxFallSpeed) / fDivide;
            if (v2Speed.Y > fMax)
                v2Speed.Y = fMax;
        }

        /// <summary>
        /// Moves to v2NextLoc (whole pixels), sideways first and then up or down, against the
        /// active platforms: Solid 1 and 7 block from every side, 0 only a fall onto its top, and
        /// a vanishing platform only while On. Touching 5 knocks out, 6 ends the level, 8 and 9
        /// stop the X and Y scrolling. The platform stood on gets OnAction each frame and
        /// ResetPlat once left.
        /// </summary>
        public virtual void CheckMovement(Vector2 v2NextLoc)
        {
            bool bScrollX = true, bScrollY = true;
            Rectangle rBox = Image.BoundBox(), rNext, rPlat;
            int iDx = (int)v2NextLoc.X - (int)Image.Location.X;
            int iDy = (int)v2NextLoc.Y - (int)Image.Location.Y;

            // Only platforms the box did not already overlap can stop it, so a platform moving
            // into the character does not throw it about.
            foreach (Platform plat in Game1.lstActivePlats)
            {
                rPlat = plat.Image.BoundBox();
                rNext = rBox;
                rNext.X += iDx;
                if (Blocks(plat) && !rBox.Intersects(rPlat) && rNext.Intersects(rPlat))
                {
                    iDx = iDx > 0 ? rPlat.Left - rBox.Right : rPlat.Right - rBox.Left;
                    v2Speed.X = 0;
                }
            }
            rBox.X += iDx;

            foreach (Platform plat in Game1.lstActivePlats)
            {
                rPlat = plat.Image.BoundBox();
                rNext = rBox;
                rNext.Y += iDy;
                if ((Blocks(plat) || (plat.Solid == 0 && plat.On && iDy > 0)) && !rBox.Intersects(rPlat) && rNext.Intersects(rPlat))
                {
                    if (iDy > 0)
                        iDy = rPlat.Top - rBox.Bottom;
                    else
                    {
                        iDy = rPlat.Bottom - rBox.Top;
                        iJumpCounter = 0;
                    }
                    v2Speed.Y = 0;
                }
            }
            rBox.Y += iDy;

            // What the feet, the sides and the body touch now
            Platform platNew = null;
            int iWall = 0;
            foreach (Platform plat in Game1.lstActivePlats)
            {
                rPlat = plat.Image.BoundBox();
                if ((Blocks(plat) || (plat.Solid == 0 && plat.On)) && rPlat.Top == rBox.Bottom && rPlat.Left < rBox.Right && rPlat.Right > rBox.Left)
                    platNew = plat;
                if (Blocks(plat) && rPlat.Top < rBox.Bottom && rPlat.Bottom > rBox.Top)
                {
                    if (rPlat.Left == rBox.Right)
                        iWall = 1;
                    else if (rPlat.Right == rBox.Left)
                        iWall = -1;
                }
                if (rBox.Intersects(rPlat))
                {
                    if (plat.Solid == 5)
                        Die();
                    else if (plat.Solid == 6)
                        bLevelEnd = true;
                    else if (plat.Solid == 8)
                        bScrollX = false;
                    else if (plat.Solid == 9)
                        bScrollY = false;
                }
            }

            if (platOn != null && platOn != platNew)
                platOn.ResetPlat();
            platOn = platNew;
            if (platOn != null)
            {
                platOn.OnAction();
                if (v2Speed.Y > 0)
                    v2Speed.Y = 0;
                iJumps = 0;
            }
            else if (iJumps == 0)
                iJumps = 1; // walked off an edge: the ground jump is gone

            // A slide starts by pressing into a wall while falling and lasts while touching it.
            if (platOn != null || iWall == 0 || v2Speed.Y < 0)
                iWallSlide = 0;
            else if (iWall == iPressDir)
                iWallSlide = iWall;

            Image.Location = new Vector2((int)Image.Location.X + iDx, (int)Image.Location.Y + iDy);
            if (platOn != null)
                v2Safe = Image.Location - Global.levelOffset;

            CheckBuffer(bScrollX, bScrollY, InfiniteScroll);
        }

        private bool Blocks(Platform plat)
        {
            return (plat.Solid == 1 || plat.Solid == 7) && plat.On;
        }

        /// <summary>
        /// Scrolls the level when the character passes the Global.iBuffer* margins, easing as
        /// the ship does: a fifteenth of the overshoot per frame (a fifth downwards), no step
        /// under 2 px, the whole overshoot with infinite scroll. The level offset and the
        /// character move together, so its level position stays the same.
        /// </summary>
        public virtual void CheckBuffer(bool bScrollX, bool bScrollY, bool bInfiniteScroll)
        {
            Vector2 v2Add = Vector2.Zero;
            if (bScrollX)
            {
                if (1280 - Image.Location.X < Global.iBufferRight)
                    v2Add.X = -ScrollStep(Global.iBufferRight - (1280 - (int)Image.Location.X), 15, bInfiniteScroll);
                else if (Image.Location.X + Image.FrameWidth < Global.iBufferLeft)
                    v2Add.X = ScrollStep(Global.iBufferLeft - ((int)Image.Location.X + Image.FrameWidth), 15, bInfiniteScroll);
            }
            if (bScrollY)
            {
                if (Image.Location.Y < Global.iBufferTop)
                    v2Add.Y = ScrollStep(Global.iBufferTop - (int)Image.Location.Y, 15, bInfiniteScroll);
                else if (720 - Image.Location.Y < Global.iBufferBottom)
                    v2Add.Y = -ScrollStep(Global.iBufferBottom - (720 - (int)Image.Location.Y), 5, bInfiniteScroll);
            }

            Game1.scrollX += (int)v2Add.X;
            Game1.scrollY -= (int)v2Add.Y;
            Global.levelOffset += v2Add;
            Image.Location += v2Add;
        }

        private static int ScrollStep(int iOver, int iEase, bool bInfiniteScroll)
        {
            int iStep = bInfiniteScroll ? iOver : Math.Min(iOver, iOver / iEase);
            return iStep < 2 ? 0 : iStep;
        }

        /// <summary>
        /// Rows of the sheet: 0 stand, RunFrame run, 2 jump, AttackAnim attack, 4 wall slide,
        /// 6 knocked out; four frames each.
        /// </summary>
        public virtual void SetAnimation(int iTarget)
        {
            int iRow = 0, iDelay = iStandDelay;
            switch (iTarget)
            {
                case 1: iRow = iRunFrame; iDelay = iRunDelay; break;
                case 2: iRow = 2; iDelay = iJumpDelay; break;
                case 3: iRow = iAttackAnim; iDelay = iRunDelay; break;
                case 4: iRow = 4; break;
                case 6: iRow = 6; break;
            }

            if (Image.CurrentRow != iRow)
            {
                Image.CurrentRow = iRow;
                Image.CurrentFrame = 0;
            }
            Image.FrameFirst = 0;
            Image.FrameLast = 3;
            Image.FrameDelay = iDelay;
        }

        #endregion

        #region Attacks

        /// <summary>
        /// Fires StandardBullet the way the character faces, at its weapon level.
        /// </summary>
        public virtual void Attack(ContInput contInput)
        {
            if (Game1.AddBullets(true, iStandardBullet, iCurrentLevel, Facing(), Image.Location - Global.levelOffset, FacingVector(), iElementType))
            {
                AttackCounter = AttackLimit;
                Attacked = true;
            }
            else
                Attacked = false;
        }

        /// <summary>
        /// Fires SpecialBullet (plain characters), spending Global.iStyleSpecialCost ammo only
        /// when it is added. The subclasses fire and pay themselves, then call this for the
        /// attack animation.
        /// </summary>
        public virtual void SpecialAttack(ContInput contInput)
        {
            if (iSpecialBullet >= 0 && Game1.AddBullets(true, iSpecialBullet, iCurrentLevel, Facing(), Image.Location - Global.levelOffset, FacingVector(), iElementType))
            {
                Ammo -= Global.iStyleSpecialCost;
                UpdateAmmo();
            }

            AttackCounter = AttackLimit;
        }

        private int Facing()
        {
            return Image.Effect == SpriteEffects.None ? 1 : 3;
        }

        private Vector2 FacingVector()
        {
            return new Vector2(Image.Effect == SpriteEffects.None ? 1 : -1, 0);
        }

        #endregion

        #region Life, ammo and exp

        /// <summary>
        /// Damage is iPower times Global.fDamageMod, doubled by the element that beats the
        /// character's (water beats fire, grass water, fire grass) and halved by the one it
        /// beats, rounded up. A hit gives a moment of safety; zero life knocks out. Deity mode
        /// (Global.iMode 3) takes no hits.
        /// </summary>
        public void Hit(int iPower, int iElementType)
        {
            if (iHitCounter > 0 || iLife <= 0 || Global.iMode == 3)
                return;

            float fDamage = iPower * Global.fDamageMod;
            if (Beats(iElementType, this.iElementType))
                fDamage *= 2;
            else if (Beats(this.iElementType, iElementType))
                fDamage /= 2;

            iLife -= (int)Math.Ceiling(fDamage);
            iHitCounter = iHitDelay;
            SoundMan.PlaySound(1, strHitSound);
            UpdateLifebar();

            if (iLife <= 0)
                Die();
        }

        private static bool Beats(int iAttacker, int iDefender)
        {
            return (iAttacker == 2 && iDefender == 1) || (iAttacker == 3 && iDefender == 2) || (iAttacker == 1 && iDefender == 3);
        }

        /// <summary>
        /// Knocks the character out: it joins Global.iKnockedCharacters and plays its death, after
        /// which the next character standing takes over. Calling it again while dying does
        /// nothing.
        /// </summary>
        public void Die()
        {
            if (iDeathCounter > 0)
                return;

            iLife = 0;
            iDeathCounter = iDeathDelay;
            UpdateLifebar();
            SoundMan.PlaySound(1, strDeathSound);
            Game1.AddEffect(3, Image.Location - Global.levelOffset + new Vector2(20, 30));
            if (!Global.iKnockedCharacters.Contains(iCharId))
                Global.iKnockedCharacters.Add(iCharId);
        }

        /// <summary>
        /// With nobody left standing, everyone knocked out gets up again and the level goes back
        /// to its last checkpoint.
        /// </summary>
        private void KnockOut()
        {
            if (!Game1.NextCharacter(1))
            {
                List<int> lstKnocked = new List<int>(Global.iKnockedCharacters);
                Game1.ResetLevel();
                foreach (int iKnocked in lstKnocked)
                    Game1.lstCharacters[iKnocked].Revive();
            }
        }

        /// <summary>
        /// Back on its feet with full life, safe from hits for Global.iReviveSetting frames.
        /// </summary>
        public void Revive()
        {
            iLife = iMaxLife;
            iDeathCounter = 0;
            iHitCounter = Global.iReviveSetting;
            Global.iKnockedCharacters.Remove(iCharId);
            UpdateLifebar();
        }

        /// <summary>
        /// Full life and ammo and a standing start, at every level load.
        /// </summary>
        public void Reset()
        {
            iLife = iMaxLife;
            iAmmo = iMaxAmmo;
            v2Speed = Vector2.Zero;
            platOn = null;
            iJumps = iJumpCounter = iWallSlide = 0;
            iHitCounter = iDeathCounter = iAttackCounter = 0;
            bAttacked = false;
            Global.iKnockedCharacters.Remove(iCharId);
            UpdateAmmo();
            UpdateLifebar();
        }

        /// <summary>
        /// Takes the place of the character switched from: its spot (or, if it is knocked out,
        /// the last ground it stood on) and its facing.
        /// </summary>
        public void TakeOver(Character chOld)
        {
            Image.Location = chOld.iLife > 0 ? chOld.Image.Location : chOld.v2Safe + Global.levelOffset;
            Image.Effect = chOld.Image.Effect;
            v2Safe = chOld.v2Safe;
            v2Speed = Vector2.Zero;
            platOn = null;
        }

        /// <summary>
        /// Keeps Ammo between 0 and full and redraws the ammo bar.
        /// </summary>
        public void UpdateAmmo()
        {
            iAmmo = MathHelper.Clamp(iAmmo, 0, iMaxAmmo);
            UpdateAmmoBar();
        }

        public void UpdateAmmoBar()
        {
            iAmmoBar = iAmmo * iBarWidth / iMaxAmmo;
        }

        public void UpdateLifebar()
        {
            iLifeBar = Math.Max(iLife, 0) * iBarWidth / iMaxLife;
        }

        /// <summary>
        /// Adds iGained exp (0 only refreshes) and works out CurrentLevel from it, calling
        /// SetLevel when it changes.
        /// </summary>
        public void UpdateExp(int iGained)
        {
            iExp += iGained;

            int iLevel = 1;
            while (iLevel < iLevelExp.Length && iExp >= iLevelExp[iLevel])
                iLevel++;

            if (iLevel != iCurrentLevel)
            {
                if (iGained > 0)
                {
                    SoundMan.PlaySound(1, "sound_heal");
                    Game1.AddEffect(15, Image.Location - Global.levelOffset);
                }
                iCurrentLevel = iLevel;
                SetLevel(iLevel);
            }
        }

        /// <summary>
        /// Called with the new level (1..5) whenever it changes.
        /// </summary>
        public virtual void SetLevel(int lev)
        {
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the character (flashing while safe from hits), its life, ammo and exp bars with
        /// level pips, and during a switch the strip of characters to choose from.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            if (iHitCounter % 6 < 3)
                Image.Draw(spriteBatch, Color.White);

            int iExpBar = iBarWidth;
            if (iCurrentLevel < iLevelExp.Length)
                iExpBar = (iExp - iLevelExp[iCurrentLevel - 1]) * iBarWidth / (iLevelExp[iCurrentLevel] - iLevelExp[iCurrentLevel - 1]);

            DrawBar(spriteBatch, new Rectangle(20, 20, iBarWidth, 14), Color.Black, .0000012f);
            DrawBar(spriteBatch, new Rectangle(20, 20, iLifeBar, 14), Color.Red, .0000011f);
            DrawBar(spriteBatch, new Rectangle(20, 38, iBarWidth, 8), Color.Black, .0000012f);
            DrawBar(spriteBatch, new Rectangle(20, 38, iAmmoBar, 8), cAmmoFill, .0000011f);
            DrawBar(spriteBatch, new Rectangle(20, 50, iExpBar, 4), Color.White, .0000011f);
            for (int i = 0; i < iCurrentLevel; i++)
                DrawBar(spriteBatch, new Rectangle(230 + i * 14, 20, 10, 10), Color.White, .0000011f);

            if (Game1.iSwitchPause > 0)
            {
                foreach (Character chOther in Game1.lstCharacters)
                {
                    if (!chOther.Locked)
                        chOther.SelectPrev.Draw(spriteBatch, chOther == this ? Color.White : Global.iKnockedCharacters.Contains(chOther.CharId) ? Color.DimGray : Color.White * 0.5f, new Vector2(0, 160));
                }
            }
        }

        private void DrawBar(SpriteBatch spriteBatch, Rectangle rBar, Color cFill, float fLayer)
        {
            spriteBatch.Draw(t2Bar, rBar, null, cFill, 0f, Vector2.Zero, SpriteEffects.None, fLayer);
        }

        #endregion
    }
}
