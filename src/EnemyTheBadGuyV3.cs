using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    /// <summary>
    /// The boss's last phase, spawned by EnemyTheBadGuyV2 when its death sequence ends. It hangs
    /// where it appears with its life bar up, hurts on touch and dies through the Enemy base;
    /// nothing comes after it.
    /// </summary>
    public class EnemyTheBadGuyV3 : EnemyBoss
    {
        #region Constructors
        /// <summary>
        /// v2Location is the top-left of the frame, as the V2 boss hands it on.
        /// </summary>
        public EnemyTheBadGuyV3(Vector2 v2Location)
            : base(v2Location, false)
        {
            Image = new Sprite(Game1.t2Enemies["theBadGuy"], v2Location, 256, 256, 0, 0, 0.0025f);
            Type = "theBadGuyV3";
            ElementType = 0;
            Image.FrameLast = 3;
            Image.FrameDelay = 5;
            Image.Origin = Vector2.Zero;
            Image.Collide = true;
            Image.CollideHeight = 100;
            Image.CollideWidth = 100;

            // Comes in with a full bar; the phase before it has used up the intro.
            iStartLife = 72;
            iLife = iStartLife;

            // The same life HUD as the phase before it, in the same place.
            spLifeIcon = new Sprite(Game1.t2Enemies["theBadGuy"], new Vector2(1080, 110), 256, 256, 7, 0, 0f);
            spLifeIcon.Scrolling = false;
            spLifeBarFull = new Sprite(Game1.t2Enemies["theBadGuy"], new Vector2(1100, 300), 64, 256, 27, 0, 0.001f);
            spLifeBarFull.Scrolling = false;
            spLifeBarEmpty = new Sprite(Game1.t2Enemies["theBadGuy"], new Vector2(1100, 300), 64, 256, 26, 0, 0.0011f);
            spLifeBarEmpty.Scrolling = false;
            UpdateHealthbar();
        }
        #endregion

        #region Methods
        /// <summary>
        /// A level reset puts the V2 boss back into its intro, before this phase exists, so this
        /// one leaves play until that boss dies again and spawns a new one.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            bDead = true;
            spImage.Disabled = true;
        }
        #endregion
    }
}
