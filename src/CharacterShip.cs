/*
 * Drives the player's ship: it reads controller input each frame, fires shots, moves the ship,
 * blocks it against platforms and scrolls the level. Move is the per-frame entry point; it picks
 * an attack, works out the speed, then hands the proposed location to CheckMovement. CheckMovement
 * tests platforms, commits the location and calls CheckBuffer. CheckBuffer shifts both the ship
 * and Global.levelOffset to keep the ship inside buffer zones at the screen edges. Update counts
 * down the attack cooldown that Attack sets, and CurrentLevel picks the per-level speed and
 * fire-rate entries.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    public class CharacterShip : Character
    {
        /// <summary>
        /// Top speed per level, indexed by CurrentLevel; with six entries CurrentLevel must stay in
        /// 0..5, and the same holds for iAttackDelay.
        /// </summary>
        int[] iMaxSpeed = new int[] { 9, 9, 14, 14, 19, 19 };
        /// <summary>
        /// Frames to wait between normal shots, per level; the last entry is 0, so at that level a
        /// held X fires every frame that AddBullets accepts.
        /// </summary>
        int[] iAttackDelay = new int[] { 20, 20, 20, 12, 12, 0 };
        /// <summary>
        /// Current velocity in pixels per frame, kept between frames so that digital input can
        /// build speed up and let it decay.
        /// </summary>
        Vector2 v2Speed = Vector2.Zero;

        /// <summary>
        /// Where smoke spawns relative to the sprite; Move replaces it when the facing flips so the
        /// smoke stays behind the ship.
        /// </summary>
        Vector2 v2SmokeOffset = new Vector2(5, 64);

        float fAccel = 1.0f;

        /// <summary>
        /// Distances in pixels from each screen edge (1280x720) that CheckBuffer keeps clear by
        /// scrolling; the left and right values swap when the facing flips.
        /// </summary>
        int iBufferRight, iBufferLeft, iBufferBottom, iBufferTop;

        /// <summary>
        /// Frame counter for the smoke trail; Move resets it at 5.
        /// </summary>
        int iCounter = 0;

        /// <summary>
        /// Cooldown in frames before Attack may fire again; Update lowers it by one each frame.
        /// </summary>
        int iAttackCounter = 0;

        public CharacterShip(Texture2D t2Texture, int iType)
            : base(t2Texture, iType)
        {
            // The type number serves both as the character id and as the column spacing of the
            // selection preview below.
            CharId = iType;
            bstPage = 10;

            // Sets the name of the 2d image class
            t2Texture.Name = "Ship";

            strItemId = "Ship";

            LevelRow = 4;
            LevelCol = 0;

            // Frames are 128x128, but collision uses a smaller 70x35 box, so only the hull counts
            // in collisions.
            Image = new Sprite(t2Texture, Vector2.Zero, 128, 128, 0, 0, .0025f);
            Image.DepthScroll = false;
            Image.Scrolling = false;
            Image.Collide = true;
            Image.CollideWidth = 70;
            Image.CollideHeight = 35;
            Image.FrameLast = 3;
            Image.FrameDelay = 4;
            Image.Speed = Vector2.Zero;
            Image.Origin = new Vector2(5, 0);
            LifeIcon = 9;
            NameFrame = 3;
            NameRow = 27;

            UpdateAmmo();
            UpdateAmmoBar();

            // These starting buffers match the unflipped facing and equal what the A-button toggle
            // sets for SpriteEffects.None.
            iBufferRight = 1040; iBufferLeft = 240; iBufferBottom = 250; iBufferTop = 250;

            HitSound = "ship_hit";

            SelectPrev = new Sprite(t2Texture, new Vector2(iType * 90 + 80, -100), 128, 128, 0, 0, 0.00000112f);
            SelectPrev.Scrolling = false;

            Image.DrawRave = new Color(254, 254, 254);
        }

        public override void Move(ContInput contInput)
        {
            // Normal attack wins over the special; the special also needs ammo left, and with
            // neither pressed the attacked flag is cleared.
            if (contInput.Press("X", false))
                Attack(contInput);
            else
                if (contInput.Press("Y", false) && Ammo > 0)
                    SpecialAttack(contInput);
                else
                    Attacked = false;

            iCounter++;
            if (iCounter == 5)
            {
                // Smoke is placed in level coordinates by subtracting levelOffset, so it stays
                // where it spawned while the view scrolls.
                Game1.AddEffect(16, Image.Location - Global.levelOffset + v2SmokeOffset);
                iCounter = 0;
            }

            // Digital input only counts while the left stick rests exactly at zero; any stick
            // deflection replaces the speed outright in the else branch.
            if (contInput.GamepadState.ThumbSticks.Left.X == 0 && contInput.GamepadState.ThumbSticks.Left.Y == 0)
            {
                if (contInput.PressDir("Up", true))
                {
                    // Speed grows by fAccel per frame while it is still inside the limit; from 0
                    // with fAccel 1 and a limit of 14, it reaches exactly -14 after 14 frames.
                    if (v2Speed.Y > -iMaxSpeed[CurrentLevel])
                        v2Speed.Y -= fAccel;
                }
                else
                    if (contInput.PressDir("Down", true))
                    {
                        if (v2Speed.Y < iMaxSpeed[CurrentLevel])
                            v2Speed.Y += fAccel;
                    }
                    else
                    {
                        // With no vertical input the speed decays by 1 per frame and snaps to 0
                        // within ±1; for example 3.5 becomes 2.5, 1.5, 0.5, then 0.
                        if (v2Speed.Y > 1)
                            v2Speed.Y -= 1;
                        else
                            if (v2Speed.Y < -1)
                                v2Speed.Y += 1;
                            else
                                v2Speed.Y = 0;
                    }

                // Horizontal input is handled on its own after vertical, so diagonals combine both
                // axes.
                if (contInput.PressDir("Left", true))
                {
                    if (v2Speed.X > -iMaxSpeed[CurrentLevel])
                        v2Speed.X -= fAccel;
                }
                else
                    if (contInput.PressDir("Right", true))
                    {
                        if (v2Speed.X < iMaxSpeed[CurrentLevel])
                            v2Speed.X += fAccel;
                    }
                    else
                    {
                        // Horizontal decay works like the vertical one: it moves one step toward
                        // zero and snaps to 0 once inside ±1.
                        if (v2Speed.X > 1)
                            v2Speed.X -= 1;
                        else
                            if (v2Speed.X < -1)
                                v2Speed.X += 1;
                            else
                                v2Speed.X = 0;
                    }
            }
            else
                v2Speed = new Vector2(iMaxSpeed[CurrentLevel] * contInput.GamepadState.ThumbSticks.Left.X, -iMaxSpeed[CurrentLevel] * contInput.GamepadState.ThumbSticks.Left.Y);

            // The stick Y is negated because screen Y grows downward. At level 2 (limit 14), a
            // stick X of 0.5 gives a speed X of 7.
            CheckMovement(Image.Location + v2Speed);


            // SWITCH VIEW
            if(contInput.Press("A",false)) {
                // Pressing A flips the facing. It also swaps the left and right buffers, which
                // leaves 1040 px of room ahead of the nose, and moves the smoke to the new tail.
                if (Image.Effect == SpriteEffects.None)
                {
                    Image.Effect = SpriteEffects.FlipHorizontally;
                    iBufferLeft = 1040; iBufferRight = 240;
                    v2SmokeOffset = new Vector2(130, 64);
                    SoundMan.PlaySound(1, "chester_shipShift");
                }
                else
                {
                    Image.Effect = SpriteEffects.None;
                    iBufferRight = 1040; iBufferLeft = 240;
                    v2SmokeOffset = new Vector2(5, 64);
                    SoundMan.PlaySound(1, "chester_shipShiftLR");
                }
            }
        }

        /// <summary>
        /// Target 3 selects sheet row 1 with slower frames; every other target goes back to row 0
        /// at the normal speed.
        /// </summary>
        public override void SetAnimation(int target)
        {
            if (target == 3)
            {
                Image.FrameDelay = 10;
                Image.CurrentRow = 1;
            }
            else
            {
                Image.FrameDelay = 4;
                Image.CurrentRow = 0;
            }
        }

        public override bool Update(GameTime gameTime, ContInput contInput)
        {
            // The cooldown is lowered before the base update, so an attack set this frame waits
            // its full delay counting from the next frame.
            if (iAttackCounter > 0)
                iAttackCounter--;

            return base.Update(gameTime, contInput);
        }

        public override void Attack(ContInput contInput)
        {
            // Bullets spawn at the nose: 80 px into the sprite when unflipped, or at its left edge
            // when flipped. Their position is made level-relative by subtracting levelOffset.
            if (iAttackCounter <= 0)
            {
                bool bTemp = false;
                Vector2 v2Offset = Global.levelOffset;

                if (Image.Effect == SpriteEffects.None)
                    bTemp = Game1.AddBullets(true, 1, 1, new Vector2(Image.Location.X + 80 - v2Offset.X, Image.Location.Y - v2Offset.Y + 58), Vector2.Zero, ElementType);
                else
                    bTemp = Game1.AddBullets(true, 1, 3, new Vector2(Image.Location.X - v2Offset.X, Image.Location.Y - v2Offset.Y + 58), Vector2.Zero, ElementType);

                Attacked = bTemp;

                // The cooldown restarts even when AddBullets refused the shot, but the firing
                // sound plays only when the shot was added.
                iAttackCounter = iAttackDelay[CurrentLevel];

                if(bTemp)
                    SoundMan.PlaySound(1, "chester_attackShip", (int)(Image.Location.X + Global.levelOffset.X));
            }
        }

        /// <summary>
        /// The special attack has no cooldown; the bullet inherits a fifth of the ship's horizontal
        /// speed and falls at 1, so a speed X of 10 gives a drift of 2.
        /// </summary>
        public override void SpecialAttack(ContInput contInput)
        {
            bool bTemp = false;
            Vector2 v2Offset = Global.levelOffset;
            bTemp = Game1.AddBullets(true, 13, 0, new Vector2(Image.Location.X - v2Offset.X + 58, Image.Location.Y - v2Offset.Y + 78),
                new Vector2(v2Speed.X / 5, 1), ElementType);
            Attacked = bTemp;

            // Ammo is spent only when the bullet was actually added, and UpdateAmmo refreshes
            // whatever depends on the new count.
            if (Attacked)
            {
                Ammo -= Global.iStyleSpecialCost;
                UpdateAmmo();
            }

            base.SpecialAttack(contInput);
        }

        public override void CheckMovement(Vector2 nextLoc)
        {
            // 0 = no
            // 1 = left
            // 2 = right
            // 3 = top
            // 4 = bottom
            // 5 = inner left
            // 6 = inner right

            int collideLeft = 0;
            int collideDown = 0;
            int collideRight = 0;
            int collideUp = 0;
            int bumpType = 0; 
            int bumpSolid = 0;
            bool bScrollX = true; bool bScrollY = true;
            // Leaving the allowed area kills the ship, but the method still goes on with collision
            // and places the ship at nextLoc.
            if (nextLoc.Y > 740 || nextLoc.Y < -150 || nextLoc.X < -120
                || nextLoc.X > 1320)
            {
                Die();
            }

            // The collision box comes from the sprite's present location, not from nextLoc, so
            // blocking reacts to overlaps that already exist.
            Rectangle nextBound = Image.BoundBox();
            Rectangle platBound;
            Platform plat;
            for (int ii = 0; ii < Game1.platforms.Count; ii++)
            {
                plat = Game1.platforms[ii];
                if (plat.ActivePlat())
                {
                    platBound = plat.Image.BoundBox();
                    bumpType = Phys.Collide(nextBound, platBound);

                    if (bumpType != 0)
                    {
                        // iSolid 5 is lethal on contact. Value 6 ends the level: it plays the cue
                        // on channel 0, switches to the map state, resets levelOffset and saves.
                        if (plat.iSolid == 5)
                            Die();
                        else if (plat.iSolid == 6)
                        {
                            SoundMan.PlaySound(0, "Klockworx");
                            Game1.currentState = Game1.GameState.Map;
                            Global.levelOffset = Vector2.Zero;
                            Game1.SaveData();
                        }

                        // Touching iSolid 8 or 9 pieces turns off horizontal or vertical scrolling
                        // for this frame only.
                        if (plat.iSolid == 8)
                            bScrollX = false;

                        if (plat.iSolid == 9)
                            bScrollY = false;
                    }

                    // Solid platforms block only motion into the touched side: a left or
                    // inner-left hit stops negative X speed, and a right or inner-right hit stops
                    // positive X speed. Despite their names, collideRight and collideUp cover both
                    // directions on their axis.
                    if (plat.Solid == 1)
                    {
                        if (((bumpType == 1 || bumpType == 5) && v2Speed.X < 0) ||
                                ((bumpType == 2 || bumpType == 6) && v2Speed.X > 0))
                        {
                            collideRight = 1;
                        }
                        if ((bumpType == 3 && v2Speed.Y < 0) ||
                            (bumpType == 4 && v2Speed.Y > 0))
                        {
                            collideUp = 1;
                        }
                    }
                }
            }



            // A blocked axis keeps the current coordinate, while the other axis still takes the
            // new value, which lets the ship slide along walls.
            if (collideRight == 1)
            {
                nextLoc.X = Image.Location.X;
            }

            if (collideUp == 1)
            {
                nextLoc.Y = Image.Location.Y;
            }

            // Locations are truncated to whole pixels before they are committed; negative values
            // truncate toward zero.
            nextLoc.X = (int)nextLoc.X;
            nextLoc.Y = (int)nextLoc.Y;
            Image.Location = nextLoc;

            CheckBuffer(bScrollX, bScrollY, InfiniteScroll);
        }

        public override void CheckBuffer(bool bScrollX, bool bScrollY, bool bInfiniteScroll)
        {
            // The default limit of 5 is overwritten in every branch that scrolls, so it never
            // takes effect.
            int iLimit = 5;
            Vector2 v2Add = new Vector2(0, 0);
            if (bScrollX)
            {
                int iTemp;
                // The right buffer is invaded when the space from the ship's X to the right edge
                // is smaller than iBufferRight. With a buffer of 1040 and X at 400, the space is
                // 880 and the overshoot 160. The step limit is 160/15, truncated to 10, so the
                // view scrolls 10 px this frame. For any overshoot under 30 the limit is below 2,
                // and the step is zeroed.
                if (1280 - Image.Location.X < iBufferRight)
                {
                    if (!bInfiniteScroll)
                        iLimit = (int)((iBufferRight - (1280 - Image.Location.X)) / 15);
                    else
                        iLimit = 99999;

                    // In infinite-scroll mode the limit is 99999, so the whole overshoot is
                    // corrected in one frame.
                    iTemp = iBufferRight - (1280 - (int)Image.Location.X);
                    if (iTemp > iLimit)
                        iTemp = iLimit;
                    if (iTemp < 2) iTemp = 0;

                    Game1.scrollX -= iTemp;
                    v2Add.X = -iTemp;
                }
                else
                    if (Image.Location.X + Image.FrameWidth < iBufferLeft)
                    {
                        if (!bInfiniteScroll)
                            iLimit = (int)((iBufferLeft - Image.Location.X) / 15);
                        else
                            iLimit = 99999;

                        iTemp = iBufferLeft - ((int)Image.Location.X + Image.FrameWidth);
                        if (iTemp > iLimit)
                            iTemp = iLimit;
                        if (iTemp < 2) iTemp = 0;

                        Game1.scrollX += iTemp;
                        v2Add.X = iTemp;
                    }
            }

            if (bScrollY)
            {
                int iTemp;
                // If the ship is higher than iBufferTop, scrollY goes down and the ship is pushed
                // down by the same amount.
                if (Image.Location.Y < iBufferTop)
                {
                    if (!bInfiniteScroll)
                        iLimit = (int)((iBufferTop - Image.Location.Y) / 15);
                    else
                        iLimit = 99999;

                    iTemp = iBufferTop - (int)Image.Location.Y;
                    if (iTemp > iLimit)
                        iTemp = iLimit;
                    if (iTemp < 2) iTemp = 0;

                    Game1.scrollY -= iTemp;
                    v2Add.Y = iTemp;
                }
                else
                    if (720 - Image.Location.Y < iBufferBottom)
                    {
                        if (!bInfiniteScroll)
                            iLimit = (int)((iBufferBottom - (720 - Image.Location.Y)) / 5);
                        else
                            iLimit = 99999;

                        iTemp = iBufferBottom - (720 - (int)Image.Location.Y);
                        if (iTemp > iLimit)
                            iTemp = iLimit;
                        if (iTemp < 2) iTemp = 0;

                        Game1.scrollY += iTemp;
                        v2Add.Y = -iTemp;
                    }
            }
            // Shifting levelOffset and the ship by the same vector leaves Location minus
            // levelOffset unchanged, so the ship's level position is kept and only the view moves.
            Global.levelOffset += v2Add;
            Image.Location += v2Add;
        }

        /// <summary>
        /// The empty override stops any gravity step from running for the ship.
        /// </summary>
        public override void Gravity(float divide)
        {
            
        }
    }
}
