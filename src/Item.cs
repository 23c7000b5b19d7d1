using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    /// <summary>
    /// A coin, collectible or drop, picked up by touching it. Types: 0 coin, 1 frosting, 2 spork,
    /// 3 ship (the level's collectibles), 4 boss reward, 5 life refill, 6 ammo refill,
    /// 7 checkpoint (kept under the level's name). Type n is drawn from row n of the 64 by 64 item sheet.
    /// </summary>
    public class Item
    {
        protected Sprite spImage;
        protected bool bRemove = false;
        protected int iType;
        protected bool bDrop;
        // Drops last ten seconds and blink through the last two.
        protected int iLife = 600;
        protected bool bTaken = false;

        public Sprite Image { get { return spImage; } set { spImage = value; } }
        public bool Remove { get { return bRemove; } set { bRemove = value; } }

        /// <summary>
        /// v2Location is the item's centre in level space. As for level sprites, iPlat 0 means no
        /// platform and any other value is an index into Game1.platforms, which then carries the
        /// item along; bDrop marks items dropped during play, which expire.
        /// </summary>
        public Item(Vector2 v2Location, Texture2D t2Texture, int iType, int iPlat, string strText, bool bDrop)
        {
            this.iType = iType;
            this.bDrop = bDrop;

            spImage = new Sprite(t2Texture, v2Location, 64, 64, 0, iType, 0.0026f);
            spImage.Collide = true;
            spImage.CollideWidth = 40;
            spImage.CollideHeight = 40;
            spImage.Platform = iPlat;

            if (iPlat != 0)
            {
                try
                {
                    Game1.platforms[iPlat].Sprites.Add(spImage);
                }
                catch (ArgumentOutOfRangeException) { }
            }
        }

        /// <summary>
        /// Animates, counts a drop down to expiry and checks pickup by the active character.
        /// </summary>
        public void Update(Character chester)
        {
            spImage.Update();

            if (bDrop)
            {
                iLife--;
                spImage.Tint = (iLife < 120 && iLife % 10 < 5) ? new Color(255, 255, 255, 0) : Color.White;
                if (iLife <= 0)
                    bRemove = true;
            }

            // Items on a destroyed platform are disabled with it and cannot be taken.
            if (!bRemove && !spImage.Disabled && spImage.BoundBox().Intersects(chester.Image.BoundBox()))
                PickUp(chester);
        }

        /// <summary>
        /// Gives the item's effect. A checkpoint stays in place and counts only the first touch;
        /// everything else is used up.
        /// </summary>
        protected void PickUp(Character chester)
        {
            int iScreenX = (int)(spImage.Location.X + Global.levelOffset.X);

            switch (iType)
            {
                case 0:
                    Global.iCash += 1 + Global.iStyleCashBonus;
                    SoundMan.PlaySound(1, "sound_menuTick", iScreenX);
                    break;
                case 1:
                    // Removing the level's id marks its collectible as found.
                    Global.lstFrosting.Remove(Global.iLevel);
                    SoundMan.PlaySound(1, "sound_bstUnlock", iScreenX);
                    break;
                case 2:
                    Global.lstSporks.Remove(Global.iLevel);
                    SoundMan.PlaySound(1, "sound_bstUnlock", iScreenX);
                    break;
                case 3:
                    Global.lstShips.Remove(Global.iLevel);
                    SoundMan.PlaySound(1, "sound_bstUnlock", iScreenX);
                    break;
                case 4:
                    Global.iCash += 100 + Global.iStyleCashBonus;
                    SoundMan.PlaySound(1, "sound_bstUnlock", iScreenX);
                    break;
                case 5:
                    chester.Life = Math.Min(chester.Life + 5, chester.MaxLife);
                    chester.UpdateLifebar();
                    SoundMan.PlaySound(1, "sound_heal", iScreenX);
                    break;
                case 6:
                    // UpdateAmmo keeps the ammo within the character's maximum.
                    chester.Ammo += 25;
                    chester.UpdateAmmo();
                    SoundMan.PlaySound(1, "sound_heal", iScreenX);
                    break;
                case 7:
                    if (!bTaken)
                    {
                        bTaken = true;
                        // A level keeps one checkpoint, under its name; the save holds whole pixels.
                        Global.AddCheckpoint(Global.strLevelName, new Vector2((int)spImage.Location.X, (int)spImage.Location.Y));
                        SoundMan.PlaySound(1, "sound_menuCheck", iScreenX);
                    }
                    return;
            }

            bRemove = true;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (spImage.OnScreen)
                spImage.Draw(spriteBatch, Color.White);
        }
    }
}
