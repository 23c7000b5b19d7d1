using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    /// <summary>
    /// Base boss: a state machine run by the subclass (strState, strAttack and the action and
    /// movement counters) and a screen-space life HUD of an icon over a full bar drawn on an
    /// empty one. The subclass builds the three HUD sprites.
    /// </summary>
    public class EnemyBoss : Enemy
    {
        #region Variables
        protected string strState = "Intro";
        protected string strAttack = "";
        protected int iActionCounter = 0, iActionDelay = 0, iNextAction = 0;
        protected int iMovementBase = 0, iMovementCounter = 0, iMovementLength = 0;
        protected Sprite spLifeIcon, spLifeBarFull, spLifeBarEmpty;
        #endregion

        #region Constructors
        public EnemyBoss(Vector2 v2Location, bool bSave)
            : base(v2Location)
        {
            Save = bSave;
            Revive = bSave;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Runs at the end of every subclass update, so the bar follows the hits taken.
        /// </summary>
        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            UpdateHealthbar();
        }

        /// <summary>
        /// Cuts the full bar to the share of life left, e.g. 36 of 72 shows 128 of its 256
        /// pixels. The bar drains from the top: the top edge moves down as the height shrinks.
        /// </summary>
        protected void UpdateHealthbar()
        {
            int iFull = spLifeBarEmpty.FrameHeight;
            int iHeight = Math.Max(0, Math.Min(iFull, iFull * iLife / iStartLife));
            spLifeBarFull.FrameHeight = iHeight;
            spLifeBarFull.Location = new Vector2(spLifeBarEmpty.Location.X, spLifeBarEmpty.Location.Y + iFull - iHeight);
        }

        /// <summary>
        /// The subclass zeroes the life for its intro fill; the base reset would restore the full
        /// life, so the subclass's value is kept.
        /// </summary>
        public override void Reset()
        {
            int iSetLife = iLife;
            base.Reset();
            iLife = iSetLife;
            UpdateHealthbar();
        }

        /// <summary>
        /// The HUD shows only while the boss is in play: active and not yet dead.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            if (!bDead && spImage.Active)
            {
                spLifeIcon.Draw(spriteBatch, Color.White);
                spLifeBarFull.Draw(spriteBatch, Color.White);
                spLifeBarEmpty.Draw(spriteBatch, Color.White);
            }
            base.Draw(spriteBatch, cOverlay);
        }
        #endregion
    }
}
