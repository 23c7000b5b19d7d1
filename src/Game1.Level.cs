using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Level Fields

        /// <summary>
        /// Live one-shot effects, each with the number of updates it has left.
        /// </summary>
        static List<Pair<Sprite, int>> lstEffects = new List<Pair<Sprite, int>>();

        /// <summary>
        /// Shading rectangles made in the editor, in level coordinates.
        /// </summary>
        static List<Rectangle> lstShades = new List<Rectangle>();

        //last frame's editor keys and buttons, for fresh presses
        static KeyboardState ksEditLast;
        static MouseState msEditLast;

        #endregion

        #region Effects

        /// <summary>
        /// Spawns effect iType centred on v2Location (level coordinates). Effects are 64 by 64
        /// strips of three frames on t2Bullets, five to a row from row 9: effect 7 is frames 6 to
        /// 8 of row 10.
        /// </summary>
        public static void AddEffect(int iType, Vector2 v2Location)
        {
            Sprite spEffect = new Sprite(t2Bullets, v2Location, 64, 64, (iType % 5) * 3, 9 + iType / 5, 0.002f);
            spEffect.FrameLast = spEffect.FrameFirst + 2;
            spEffect.FrameDelay = 4;
            spEffect.Loop = false;
            lstEffects.Add(new Pair<Sprite, int>(spEffect, 3 * spEffect.FrameDelay));
        }

        #endregion

        #region Start, Reset and Finish

        /// <summary>
        /// Begins loading the level file of this title; UpdateLoading then runs one stage of Load
        /// per frame behind the loading screen.
        /// </summary>
        public static void StartLevel(string strTitle)
        {
            Global.strLevelName = strTitle;
            game.iLoadStage = 0;
            game.iLoadStageCompleted = -1;
            game.bLevelLoaded = false;
            lstEffects.Clear();
            lstShades.Clear();
            v2Shake = Vector2.Zero;
            iSwitchPause = 0;
            // Leaving by the pause menu's level select keeps bPause, which stops platforms
            // resetting.
            Global.bPause = false;

            // The orbit table: 336 steps round the unit circle, plus index 336 (= step 0) that
            // orbiting platforms wrap to when turning backwards.
            Global.lstOrbits.Clear();
            for (int i = 0; i <= 336; i++)
                Global.lstOrbits.Add(new Vector2((float)Math.Cos(i * MathHelper.TwoPi / 336), (float)Math.Sin(i * MathHelper.TwoPi / 336)));

            currentState = GameState.Loading;
        }

        /// <summary>
        /// Puts the level back to its last checkpoint (or start): platforms to their saved places,
        /// enemies reset, shots and effects gone, the active character reset.
        /// </summary>
        public static void ResetLevel()
        {
            charActive.Reset();
            charActive.UpdateAmmo();
            charActive.UpdateLifebar();
            PlaceAtCheckpoint();

            foreach (Platform platform in platforms)
            {
                platform.ResetPlat();
                platform.ResetLoc();
            }
            foreach (Enemy enemy in enemies)
                enemy.Reset();

            bulletsUser.Clear();
            bulletsUserSpecial.Clear();
            bulletsEnemy.Clear();
            lstEffects.Clear();
        }

        /// <summary>
        /// Starts the character at the screen's top-left, on its level's checkpoint (the level
        /// position of the checkpoint item's centre, keyed by level name) or else on the start,
        /// which Load keeps negated as the level offset that puts it there. At a checkpoint the
        /// middle of its feet goes on the item's centre, above the ground, so it lands there.
        /// </summary>
        static void PlaceAtCheckpoint()
        {
            charActive.Image.Location = Vector2.Zero;
            Rectangle rBox = charActive.Image.BoundBox();
            if (Global.dictCheckpoints.ContainsKey(Global.strLevelName))
                Global.levelOffset = new Vector2(rBox.Center.X, rBox.Bottom) - Global.dictCheckpoints[Global.strLevelName];
            else
                Global.levelOffset = game.v2LevelStart;
            scrollX = 0;
            scrollY = 0;
        }

        /// <summary>
        /// The level's end was reached: completion, level and style unlocks, then back to the map
        /// and save.
        /// </summary>
        void FinishLevel()
        {
            mapMain.Unlock();
            Global.RemoveCheckpoint(Global.strLevelName);

            SoundMan.PlaySound(0, "Klockworx");
            SoundMan.StopSound(strAmb);
            // Preset 6 is the map's bloom setting.
            bloom.Settings = BloomSettings.PresetSettings[6];
            Global.levelOffset = Vector2.Zero;
            currentState = GameState.Map;
            SaveData();
        }

        #endregion

        #region Styles

        /// <summary>
        /// Makes iStyle the level's style: its gameplay modifiers, bloom and every level sheet.
        /// Shop purchases (Drop Rate++, Cheap Specials) stay applied on top.
        /// </summary>
        void UpdateStyle(int iStyle)
        {
            Global.iStyle = iStyle;

            Global.fStyleFiringRate = 1.0f;
            Global.fStylePlatSpeed = 1.0f;
            Global.fStyleFallSpeed = 1.0f;
            Global.fStyleEnemySpeed = 1.0f;
            Global.fStyleDropRate = Global.bDropRatePlus ? 0.7f : 1.0f;
            Global.iStyleSpecialCost = Global.bCheapSpecials ? 2 : 4;
            Global.iStyleExpBonus = 0;
            switch (iStyle)
            {
                case 1: //Sketch: slower enemy firing
                    Global.fStyleFiringRate = 1.5f;
                    break;
                case 2: //Bit: slower enemies
                    Global.fStyleEnemySpeed = 0.75f;
                    break;
                case 3: //Lcd: slower platforms
                    Global.fStylePlatSpeed = 0.75f;
                    break;
                case 4: //Block: slower falls
                    Global.fStyleFallSpeed = 0.75f;
                    break;
                case 5: //Blueprint: more rare drops (a smaller rate drops more often)
                    Global.fStyleDropRate *= 0.5f;
                    break;
                case 6: //Spork: cheaper specials
                    Global.iStyleSpecialCost /= 2;
                    break;
                case 7: //End: faster enemies, bonus exp
                    Global.fStyleEnemySpeed = 1.25f;
                    Global.iStyleExpBonus = 1;
                    break;
            }

            bloom.Settings = BloomSettings.PresetSettings[iStyle];
            // Load calls this in stage 1, before stage 2 makes the level's background.
            if (spBg != null)
            {
                spBg.Texture = iStyle;
                spFilter.Texture = iStyle;
            }
            foreach (Platform platform in platforms)
                platform.Image.Texture = iStyle;
            foreach (Sprite sprite in sprites)
                sprite.Texture = iStyle;
        }

        #endregion

        #region Update

        /// <summary>
        /// Runs the staged Load while currentState is Loading: one stage per frame, the next once
        /// the last reports itself done, then starts the level at its checkpoint.
        /// </summary>
        internal void UpdateLoading(GameTime gameTime)
        {
            if (bLevelLoaded)
            {
                Sprite.iLevelShade = int.Parse(strLevelShade);
                PlaceAtCheckpoint();
                SoundMan.PlaySound(0, strSong);
                SoundMan.PlaySound(1, strAmb);
                currentState = GameState.Level;
            }
            else
            {
                if (iLoadStageCompleted == iLoadStage)
                    iLoadStage++;
                Load(Global.strLevelName, gameTime);
            }
        }

        /// <summary>
        /// One frame of play while currentState is Level.
        /// </summary>
        internal void UpdateLevel(GameTime gameTime)
        {
            // Menus run with a zero offset; ResumeLevel puts the kept one back.
            if (contInput.Press("Start"))
            {
                Global.levelTempOffset = Global.levelOffset;
                Global.levelOffset = Vector2.Zero;
                Global.bPause = true;
                strActiveMenu = "Pause";
                currentState = GameState.Menu;
                SoundMan.PlaySound(1, "sound_pauseOn");
                return;
            }

            UpdateEdit();
            // The level stands still in the editor, so it can be scrolled and changed, and for a
            // moment after a character switch.
            bool bMove = !bEdit && iSwitchPause == 0;

            #region Styles, Secret Modes and Characters
            if (contInput.Press("LeftShoulder") || contInput.Press("RightShoulder"))
            {
                // Styles go in id order among the active ones, wrapping round at either end.
                int iNewStyle;
                if (contInput.Press("RightShoulder"))
                    iNewStyle = Global.iActiveStyles.Where(s => s > Global.iStyle).DefaultIfEmpty(Global.iActiveStyles.Min()).Min();
                else
                    iNewStyle = Global.iActiveStyles.Where(s => s < Global.iStyle).DefaultIfEmpty(Global.iActiveStyles.Max()).Max();
                if (iNewStyle != Global.iStyle)
                {
                    UpdateStyle(iNewStyle);
                    SoundMan.PlaySound(1, "sound_pauseMove");
                }
            }

            if (contInput.Press("Back"))
            {
                // Secret modes in turn, skipping those not bought: 0 none, 1 rave, 2 collision,
                // 3 deity.
                do
                {
                    Global.iMode = (Global.iMode + 1) % 4;
                }
                while ((Global.iMode == 1 && !Global.bRaveUnlocked) || (Global.iMode == 2 && !Global.bCollisionUnlocked) || (Global.iMode == 3 && !Global.bDeityUnlocked));
                Sprite.bCollisionMode = Global.iMode == 2;
                SoundMan.PlaySound(1, Global.iMode == 0 ? "sound_menuUncheck" : "sound_menuCheck");
            }

            if (contInput.Press("LeftTrigger"))
                NextCharacter(-1);
            else if (contInput.Press("RightTrigger"))
                NextCharacter(1);
            else if (contInput.Press("B"))
                LastCharacter();
            #endregion

            lstActivePlats.Clear();
            foreach (Platform platform in platforms)
                platform.Update(gameTime, bMove);
            if (bMove)
                foreach (Sprite sprite in sprites)
                    sprite.Update();

            lstActiveEnemies.Clear();
            if (bMove)
            {
                // Indexed loops: dying enemies, triggers and shots can add to the lists they walk.
                for (int i = 0; i < enemies.Count; i++)
                    enemies[i].Update(charActive, gameTime);
                foreach (EnemyTrigger trigger in enemyTriggers)
                    trigger.Update(charActive, gameTime);
            }

            // The character also counts down the switch pause. It reports touching a level end.
            if (!bEdit && charActive.Update(gameTime, contInput))
            {
                FinishLevel();
                return;
            }

            if (bMove)
            {
                for (int i = 0; i < items.Count; i++)
                    items[i].Update(charActive);
                items.RemoveAll(item => item.Remove);
            }

            // A slowing shot sets this again while it lives.
            iEnemySlowdown = 1;
            UpdateBullets(bulletsUser, bMove);
            UpdateBullets(bulletsUserSpecial, bMove);
            UpdateBullets(bulletsEnemy, bMove);

            if (bMove)
            {
                foreach (Pair<Sprite, int> effect in lstEffects)
                {
                    effect.key.Update();
                    effect.value--;
                }
                lstEffects.RemoveAll(effect => effect.value <= 0);
            }

            // A shake dies away one pixel a frame.
            v2Shake = new Vector2(Math.Max(v2Shake.X - 1, 0), Math.Max(v2Shake.Y - 1, 0));
        }

        void UpdateBullets(List<Bullet> lstBullets, bool bMove)
        {
            for (int i = 0; i < lstBullets.Count; i++)
                lstBullets[i].Update(charActive, contInput, bMove);
            lstBullets.RemoveAll(bullet => !bullet.Image.Active);
        }

        /// <summary>
        /// F1 turns the editor on and off. In it the mouse at the screen edges scrolls, two left
        /// clicks give the corners of a shade, a right click selects what is under the cursor and
        /// Delete removes the selection.
        /// </summary>
        void UpdateEdit()
        {
            KeyboardState ksEdit = contInput.KeyState;
            MouseState msEdit = contInput.MsState;

            if (ksEdit.IsKeyDown(Keys.F1) && !ksEditLast.IsKeyDown(Keys.F1))
            {
                bEdit = !bEdit;
                iEdit = bEdit ? 1 : 0;
            }

            if (bEdit)
            {
                Edits.MouseBuffer(charActive);

                if (contInput.Press("LeftClick"))
                {
                    Rectangle rectShade = Edits.AddShade();
                    if (rectShade.Width > 0 && rectShade.Height > 0)
                    {
                        rectShade.Offset(-(int)Global.levelOffset.X, -(int)Global.levelOffset.Y);
                        lstShades.Add(rectShade);
                    }
                }

                if (msEdit.RightButton == ButtonState.Pressed && msEditLast.RightButton == ButtonState.Released)
                {
                    // The last one in each list under the cursor, or -1 for none.
                    Point pMouse = new Point((int)spCursor.Location.X, (int)spCursor.Location.Y);
                    iSelectedPlat = platforms.FindLastIndex(platform => platform.Image.BoundBox().Contains(pMouse));
                    iSelectedSprite = sprites.FindLastIndex(sprite => sprite.BoundBox().Contains(pMouse));
                    iSelectedItem = items.FindLastIndex(item => item.Image.BoundBox().Contains(pMouse));
                    iSelectedEnemy = enemies.FindLastIndex(enemy => enemy.Image.BoundBox().Contains(pMouse));
                }

                if (ksEdit.IsKeyDown(Keys.Delete) && !ksEditLast.IsKeyDown(Keys.Delete))
                {
                    Edits.RemoveSelected(iSelectedPlat, iSelectedSprite, iSelectedItem, iSelectedEnemy);
                    iSelectedPlat = iSelectedSprite = iSelectedItem = iSelectedEnemy = -1;
                }
            }

            ksEditLast = ksEdit;
            msEditLast = msEdit;
        }

        #endregion

        #region Draw

        /// <summary>
        /// Drawn inside Draw's open SpriteBatch (BackToFront).
        /// </summary>
        void DrawLoading()
        {
            spriteBatch.Draw(t2Loading, Vector2.Zero, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            spriteBatch.Draw(t2LoadingSm, new Vector2(740f, 560f), new Rectangle(0, 0, 512, 128), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.5f);
            spriteBatch.DrawString(fontBig, Global.strLoadText, new Vector2(100f, 600f), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.1f);
        }

        void DrawLevel()
        {
            int i;
            // The shake moves the level, not the character or the screen-fixed art.
            Vector2 v2ShakeOffset = new Vector2(Global.random.Next(-(int)v2Shake.X, (int)v2Shake.X + 1), Global.random.Next(-(int)v2Shake.Y, (int)v2Shake.Y + 1));
            Global.levelOffset += v2ShakeOffset;

            spBg.Draw(spriteBatch, Color.White);
            spFilter.Draw(spriteBatch, Color.White);
            spriteBatch.Draw(t2Clouds[Global.iStyle], Vector2.Zero, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.99f);

            for (i = 0; i < sprites.Count; i++)
            {
                if (sprites[i].Background ? Global.bBackground : Global.bForground)
                    sprites[i].Draw(spriteBatch, bEdit && i == iSelectedSprite ? Color.Orange : Color.White);
            }
            for (i = 0; i < platforms.Count; i++)
                platforms[i].Draw(spriteBatch, bEdit && i == iSelectedPlat, iEdit);
            for (i = 0; i < enemies.Count; i++)
                enemies[i].Draw(spriteBatch, bEdit && i == iSelectedEnemy ? Color.Orange : Color.White);
            for (i = 0; i < items.Count; i++)
            {
                if (bEdit && i == iSelectedItem)
                    items[i].Image.Draw(spriteBatch, Color.Orange);
                else
                    items[i].Draw(spriteBatch);
            }
            foreach (Bullet bullet in bulletsUser)
                bullet.Draw(spriteBatch);
            foreach (Bullet bullet in bulletsUserSpecial)
                bullet.Draw(spriteBatch);
            foreach (Bullet bullet in bulletsEnemy)
                bullet.Draw(spriteBatch);
            charActive.Draw(spriteBatch);

            if (Global.bEffects)
                foreach (Pair<Sprite, int> effect in lstEffects)
                    effect.key.Draw(spriteBatch, Color.White);

            // Shades darken the scenery behind them; the characters and shots stay in front.
            foreach (Rectangle rectShade in lstShades)
                spriteBatch.Draw(t2Lock, new Rectangle(rectShade.X + (int)Global.levelOffset.X, rectShade.Y + (int)Global.levelOffset.Y, rectShade.Width, rectShade.Height), new Rectangle(0, 0, 5, 5), new Color(0, 0, 0, 120), 0f, Vector2.Zero, SpriteEffects.None, 0.003f);

            if (bEdit)
            {
                foreach (EnemyTrigger trigger in enemyTriggers)
                    trigger.Draw(spriteBatch, Color.Red * 0.4f);
                foreach (MouseClick mc in lstMouseClicks)
                    mc.Draw(spriteBatch);
            }

            Global.levelOffset -= v2ShakeOffset;
        }

        #endregion
    }
}
