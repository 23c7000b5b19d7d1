/*
 * Models one projectile that is advanced once per frame by Update, which retires it when its life
 * runs out, moves it, and on every fourth frame tests it against the player character, platforms
 * and enemy bullets. Movement is split between the sprite's own update and the virtual
 * SpecialUpdate hook, so a subclass can take over motion by clearing NormalMove. Hits deactivate
 * the sprite, spawn effects through Game1.AddEffect and play strHitSound. Draw tints the sprite by
 * ElementType.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    public class Bullet
    {
        private Vector2 v2SpeedMod = Vector2.Zero;
        protected string strHitSound = "explode";
        /// <summary>
        /// Frame count since creation. Collision work in Update and Collides runs only when it is a
        /// multiple of 4, so a bullet first tests collisions on its fourth update.
        /// </summary>
        int iCounter = 0;

        protected Sprite spImage;
        /// <summary>
        /// Hit points of the bullet itself. Update calls Die once this is zero or less, and
        /// BulletCollision lowers it by one for each enemy bullet absorbed.
        /// </summary>
        protected int iBulletLife = 1;
        protected int iElementType = 0;
        protected int iBulletPower = 1;
        protected bool bDestroyable = true;
        protected bool bCollide = true;
        protected bool bHitChar = true;
        protected bool bHitEnemy = true;
        /// <summary>
        /// When false, Update skips spImage.Update and only SpecialUpdate runs, leaving all motion
        /// to the subclass.
        /// </summary>
        protected bool bNormalMove = true;
        /// <summary>
        /// Shield bullets destroy enemy bullets they touch and lose life instead of being switched
        /// off; see BulletCollision.
        /// </summary>
        protected bool bShield = false;

        #region Properties

        public Vector2 SpeedMod { get { return v2SpeedMod; } set { v2SpeedMod = value; } }
        public Sprite Image { get { return spImage; } set { spImage = value; } }
        public int BulletLife { get { return iBulletLife; } set { iBulletLife = value; } }
        public int ElementType { get { return iElementType; } set { iElementType = value; } }
        public int BulletPower { get { return iBulletPower; } set { iBulletPower = value; } }
        public bool Destroyable { get { return bDestroyable; } set { bDestroyable = value; } }
        public bool Collide { get { return bCollide; } set { bCollide = value; } }
        public bool HitChar { get { return bHitChar; } set { bHitChar = value; } }
        public bool HitEnemy { get { return bHitEnemy; } set { bHitEnemy = value; } }
        public bool NormalMove { get { return bNormalMove; } set { bNormalMove = value; } }
        public bool Shield { get { return bShield; } set { bShield = value; } }

        #endregion

        public Bullet()
        {

        }

        /// <summary>
        /// With bMove false, both SpecialUpdate and the sprite update are skipped, yet collisions
        /// still run while the sprite is active.
        /// </summary>
        public void Update(Character chester, ContInput contInput, bool bMove)
        {
            iCounter++;

            if (!(iBulletLife > 0))
            {
                this.Die(Vector2.Zero);
            }
            else
            {
                if (bMove && bNormalMove)
                {
                    spImage.Update();
                    SpecialUpdate(chester);
                }
                else if (bMove)
                {
                    SpecialUpdate(chester);

                }

                if (spImage.Active)
                {
                    if (iCounter % 4 == 0)
                    {
                        if (bHitChar && Collides(chester.Image.BoundBox()))
                        {
                            chester.Hit(iBulletPower, iElementType);

                            if (bDestroyable)
                                spImage.Active = false;
                        }

                        if (bCollide)
                            PlatCollision();

                        // Enemy-bullet checks need HitEnemy plus either Shield or one of the two
                        // global bullet modes. With HitEnemy false, no combination enables them.
                        if ((bShield && bHitEnemy) || (bHitEnemy && Global.bStrongBullets) || (bHitEnemy && Global.bWeakBullets))
                            BulletCollision();
                    }
                }
            }
        }

        public virtual void Die(Vector2 v2Location)
        {
            Die(v2Location, true);
        }

        public virtual void Die(Vector2 v2Location, bool bPlaySound)
        {
            spImage.Active = false;

            Game1.AddEffect(14, spImage.Location);

            if (bPlaySound)
                SoundMan.PlaySound(1, strHitSound);
        }

        public virtual void SpecialUpdate(Character chester)
        {

        }

        public bool Collides(Rectangle rect)
        {
            // This uses the same every-fourth-frame gate as Update, so outside callers also get
            // false on the other three frames even when the boxes overlap.
            if (iCounter % 4 != 0) return false;

            if (spImage.BoundBox().Intersects(rect))
                return true;

            return false;
        }

        public void Delete()
        {
            spImage.Active = false;
        }

        public virtual void PlatCollision()
        {
            for (int i = 0; i < Game1.lstActivePlats.Count; ++i)
            {
                Platform platform = Game1.lstActivePlats[i];
                if (platform.Image.Active && (platform.Solid == 1 || platform.Solid == 0))
                {
                    Rectangle rect = platform.Image.BoundBox();

                    int iSide = Phys.Collide(spImage.BoundBox(), rect);

                    // A platform with Solid 1 stops the bullet on contact from any side. Solid 0
                    // stops it only when Phys.Collide returns 4 and the bullet is moving down
                    // (positive Y speed); otherwise the bullet passes through.
                    if ((iSide != 0 && platform.Solid == 1) || (iSide == 4 && platform.Solid == 0 && Image.Speed.Y > 0))
                    {
                        spImage.Active = false;
                        SoundMan.PlaySound(1, strHitSound);

                        // The spark is placed at the centre of the frame: location plus offset
                        // plus half the frame size.
                        Game1.AddEffect(0, new Vector2(spImage.Location.X + spImage.Offset.X + spImage.FrameWidth / 2, spImage.Location.Y + spImage.Offset.Y + spImage.FrameHeight / 2));

                        platform.Hit(iBulletPower);
                    }
                }
            }
        }

        public virtual void BulletCollision()
        {
            for (int i = 0; i < Game1.bulletsEnemy.Count(); ++i)
            {
                Bullet bullet = Game1.bulletsEnemy[i];
                Rectangle rect = bullet.Image.BoundBox();

                int iSide = Phys.Collide(spImage.BoundBox(), rect);

                if (iSide != 0)
                {
                    // In shield or strong mode, the enemy bullet is removed and this one spends
                    // one life point. For example, a bullet with life 2 survives the first
                    // absorbed bullet; after the second its life is 0, so the next Update calls
                    // Die. Otherwise only this bullet is switched off and the enemy bullet keeps
                    // going.
                    if (bShield || Global.bStrongBullets)
                    {
                        bullet.Image.Active = false;
                        BulletLife -= 1;
                    }
                    else
                    {
                        Image.Active = false;
                    }
                    Game1.AddEffect(3, new Vector2(spImage.Location.X + spImage.Offset.X, spImage.Location.Y + spImage.Offset.Y));
                }
            }
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            if (spImage != null)
            {
                if (spImage.OnScreen)
                {
                    Color color = Color.White;
                    // Element 1 tints red, 2 tints blue and 3 tints green; any other value draws
                    // untinted.
                    if (iElementType == 1)
                        color = new Color(255, 100, 100);
                    else if (iElementType == 2)
                        color = new Color(100,100,255);
                    else if (iElementType == 3)
                        color = new Color(100, 255, 100);
                    spImage.Draw(spriteBatch, color);
                }
            }
        }


    }
}
