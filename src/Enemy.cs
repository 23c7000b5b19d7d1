using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    /// <summary>
    /// Base enemy: moves through its sprite, registers itself as active each update, takes hits
    /// from the player's shots, hurts the character on touch, and gives exp, drops and its
    /// bestiary page (category 1) when it dies. Subclasses set Image and the stats in their
    /// constructors and put their own behaviour in SpecialUpdate.
    /// </summary>
    public class Enemy
    {
        #region Variables
        protected Sprite spImage;
        protected int iBstPage = 0;
        protected string strType = "";
        /// <summary>
        /// 0 none, 1 fire, 2 water, 3 grass. Water beats fire, grass beats water and fire beats
        /// grass.
        /// </summary>
        protected int iElementType = 0;
        // Life starts at 0 for a subclass that never sets it; the boss fills its own in the intro.
        protected int iLife, iStartLife;
        protected int iPower = 1;
        protected int iExp = 1;
        protected bool bInvincible = false;
        // Level enemies are saved and revive; spawned ones are built with false.
        protected bool bSave = true, bRevive = true;
        protected int iPlatformOn = -1;
        protected int ac = 0;
        protected float fTimeOffset = 0f;
        protected Vector2 v2StartPos;

        /// <summary>
        /// Set by Die; a dead enemy is neither updated nor drawn until Reset.
        /// </summary>
        protected bool bDead = false;
        protected int iReviveCounter = 0;
        #endregion

        #region Properties

        public Sprite Image { get { return spImage; } set { spImage = value; } }
        public string Type { get { return strType; } set { strType = value; } }
        public int ElementType { get { return iElementType; } set { iElementType = value; } }
        public int Life { get { return iLife; } set { iLife = value; } }
        public int Power { get { return iPower; } set { iPower = value; } }
        public int Exp { get { return iExp; } set { iExp = value; } }
        public bool Invincible { get { return bInvincible; } set { bInvincible = value; } }
        public bool Save { get { return bSave; } set { bSave = value; } }
        public bool Revive { get { return bRevive; } set { bRevive = value; } }
        public int PlatformOn { get { return iPlatformOn; } set { iPlatformOn = value; } }
        public float TimeOffset { get { return fTimeOffset; } set { fTimeOffset = value; } }
        public Vector2 StartPos { get { return v2StartPos; } set { v2StartPos = value; } }

        #endregion

        #region Constructors
        public Enemy(Vector2 v2Location)
        {
            // Image is left to the subclass, which builds it after this runs.
            v2StartPos = v2Location;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Called every level frame after Game1 clears lstActiveEnemies. While the orbiting clock
        /// is out, Game1.iEnemySlowdown is 2 or 3 and movement and behaviour run only on every
        /// second or third frame; hits and touches are checked every frame.
        /// </summary>
        public void Update(Character chester, GameTime gameTime)
        {
            if (bDead)
            {
                // Revives once the difficulty's delay has passed, and only out of sight of its
                // start point, so it never pops back in view.
                if (bSave && bRevive)
                {
                    iReviveCounter++;
                    if (iReviveCounter >= Global.iReviveSetting)
                    {
                        spImage.Location = v2StartPos;
                        spImage.OnScreenCheck();
                        if (!spImage.OnScreen)
                            Reset();
                    }
                }
                return;
            }

            bool bMove = Game1.iCounter % Game1.iEnemySlowdown == 0;
            if (bMove)
            {
                spImage.Update();
                // The style's enemy speed (Bit slower, End faster) scales each step's movement.
                spImage.Location += spImage.Speed * (Global.fStyleEnemySpeed - 1);
            }

            if (spImage.Active)
            {
                Game1.lstActiveEnemies.Add(this);

                if (bMove)
                {
                    ac++;
                    SpecialUpdate(chester, gameTime);
                }

                WeaknessCheck(chester);

                // Touching hurts, invincible or not; a drill that is off has no collision.
                if (!bDead && spImage.Collide && spImage.BoundBox().Intersects(chester.Image.BoundBox()))
                    chester.Hit(iPower, iElementType);
            }
        }

        /// <summary>
        /// Tints the sprite in its element's colour (as Bullet.Draw colours shots) for rave mode.
        /// </summary>
        public void SetRaveColor()
        {
            if (iElementType == 1)
                spImage.DrawRave = new Color(255, 100, 100);
            else if (iElementType == 2)
                spImage.DrawRave = new Color(100, 100, 255);
            else if (iElementType == 3)
                spImage.DrawRave = new Color(100, 255, 100);
        }

        /// <summary>
        /// Damage is the shot's power times Global.fAttackMod, doubled for the element that beats
        /// this enemy's and halved for the one it beats, rounded up. Invincible enemies take
        /// nothing unless bIgnoreInvincible (a weak spot). Hits after death are ignored, so the
        /// boss's death sequence is started once.
        /// </summary>
        public void Hit(int iPower, Character chester, bool bIgnoreInvincible, int iElementType)
        {
            if (bDead || iLife <= 0 || (bInvincible && !bIgnoreInvincible))
                return;

            float fDamage = iPower * Global.fAttackMod;
            if (Beats(iElementType, this.iElementType))
                fDamage *= 2;
            else if (Beats(this.iElementType, iElementType))
                fDamage /= 2;

            iLife -= (int)Math.Ceiling(fDamage);
            if (iLife <= 0)
                Die(chester);
        }

        /// <summary>
        /// Water (2) beats fire (1), grass (3) beats water and fire beats grass; 0 beats nothing.
        /// </summary>
        private static bool Beats(int iAttacker, int iDefender)
        {
            return iAttacker != 0 && iDefender != 0 && iAttacker == iDefender % 3 + 1;
        }

        public virtual void SpecialUpdate(Character chester, GameTime gameTime)
        {
        }

        /// <summary>
        /// Every player shot, normal or special, that touches the body hits it and uses up one
        /// unit of its life, even against an invincible body.
        /// </summary>
        public virtual void WeaknessCheck(Character chester)
        {
            for (int i = 0; i < Game1.bulletsUser.Count(); i++)
            {
                Bullet b = Game1.bulletsUser[i];
                if (b.Collides(spImage.BoundBox()))
                {
                    Hit(b.BulletPower, chester, false, b.ElementType);
                    b.BulletLife--;
                }
            }
            for (int i = 0; i < Game1.bulletsUserSpecial.Count(); i++)
            {
                Bullet b = Game1.bulletsUserSpecial[i];
                if (b.Collides(spImage.BoundBox()))
                {
                    Hit(b.BulletPower, chester, false, b.ElementType);
                    b.BulletLife--;
                }
            }
        }

        /// <summary>
        /// The body explodes and is disabled until Reset or revival. The killer gets Exp plus the
        /// difficulty and style bonuses. Drops: one roll (scaled by Global.fStyleDropRate,
        /// smaller means rarer items more often) for life 5%, ammo 10% or a coin 40%. The brain (this enemy's bestiary page) drops 5% of the time,
        /// or on the first kill after buying the guaranteed drop, which is used up even when the
        /// page is already unlocked.
        /// </summary>
        public virtual void Die(Character chester)
        {
            bDead = true;
            iReviveCounter = 0;
            spImage.Disabled = true;

            Vector2 v2Center = new Vector2(spImage.Location.X + spImage.Offset.X + spImage.FrameWidth / 2, spImage.Location.Y + spImage.Offset.Y + spImage.FrameHeight / 2);
            Game1.AddEffect(3, v2Center);
            SoundMan.PlaySound(1, "explode", (int)(v2Center.X + Global.levelOffset.X));

            chester.UpdateExp(iExp + Global.iExpMod + Global.iStyleExpBonus);

            double dRoll = Global.random.NextDouble() * Global.fStyleDropRate;
            if (dRoll < 0.05)
                Game1.AddItem(5, 0, v2Center);
            else if (dRoll < 0.15)
                Game1.AddItem(6, 0, v2Center);
            else if (dRoll < 0.55)
                Game1.AddItem(0, 0, v2Center);

            if (Global.bBrainDrop || Global.random.NextDouble() * Global.fStyleDropRate < 0.05)
            {
                Global.bBrainDrop = false;
                if (Game1.bst.UnlockEntry(1, iBstPage))
                {
                    Game1.iDrawAlertParam = iBstPage; Game1.iDrawAlertType = 10; Game1.iDrawAlertCounter = 355;
                }
            }
        }

        /// <summary>
        /// Back to the start point with full life, alive. Subclasses reset their own state first
        /// and call this last.
        /// </summary>
        public virtual void Reset()
        {
            bDead = false;
            iReviveCounter = 0;
            spImage.Disabled = false;
            spImage.Location = v2StartPos;
            iLife = iStartLife;
        }

        public virtual void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            if (!bDead)
                spImage.Draw(spriteBatch, cOverlay);
        }
        #endregion
    }
}
