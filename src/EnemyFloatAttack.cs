/*
 * A floating mine that moves and turns like its base float but also carries a separate weakness
 * sprite and acts on a counter schedule. The base constructor runs first, then this one replaces
 * Image, speeds and homing settings for types 1 and 2. Each update moves spWeakness beside the
 * body, calls Attack when Game1.iCounter lands on a listed time, and runs the base turn steps.
 * WeaknessCheck routes damage through player bullets that hit spWeakness, and Die and Reset
 * disable and restore it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Chester;

namespace ChesterClean
{
    public class EnemyFloatAttack : EnemyFloat
    {
        #region Variables
        //float attack specifics
        private Sprite spWeakness;
        private int iBulletType;

        /// <summary>
        /// Attack times are remainders of Game1.iCounter modulo iActionBase: with a base of 120 and
        /// times {0, 60}, Attack runs at counts 0, 60, 120, 180 and so on.
        /// </summary>
        private int iActionBase;
        private List<int> lstActionTime = new List<int>();
        private int iActionOffset = 0;
        #endregion
        #region Constructors
        public EnemyFloatAttack(Vector2 v2Location, int type, bool bSave, int actionBase, List<int> actionTimes)
            : base(v2Location, type, bSave)
        {
            Save = bSave;
            Revive = bSave;
            iActionBase = actionBase;
            lstActionTime = actionTimes;
            switch (type) //creates floaters based on type
            {
                case 1:
                    iBstPage = 47;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 11, 6, 0.0025f);
                    Type = "mineFireAttack";
                    ElementType = 1;
                    v2Speed = new Vector2(1 * Global.fEnemySpeed, 0);
                    iTurnSpeed = 30;
                    // Both types start moving left, because Image.Speed is set to the negated
                    // cruise speed.
                    Image.Speed = -v2Speed;
                    Image.FrameLast = 13;
                    Image.FrameDelay = 6;
                    Power = 3;
                    bHomeX = true;
                    bHomeY = false;
                    break;
                case 2:
                    iBstPage = 48;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 6, 13, 0.0025f);
                    Type = "mineWaterAttack";
                    ElementType = 2;
                    v2Speed = new Vector2(1.5f * Global.fEnemySpeed, 0);
                    iTurnSpeed = 30;
                    Image.Speed = -v2Speed;
                    Image.FrameLast = 8;
                    Image.FrameDelay = 7;
                    Power = 3;
                    bHomeX = true;
                    bHomeY = false;
                    break;
            }
            //general settings
            bInvincible = true;
            Image.Collide = true;
            Image.CollideHeight = 45;
            Image.CollideWidth = 50;
            Image.Origin = new Vector2(4, 8);
            Image.CenterCol = false;
            iLife = 6;
            iStartLife = 6;
            Image.ActiveDist = 0;

            spWeakness = new Sprite(Game1.t2Enemies["punk"], v2Location, 64, 64, 0, 4, 0.0025f);
            spWeakness.Collide = true;
            spWeakness.CollideWidth = 30;
            spWeakness.CollideHeight = 30;
            spWeakness.Origin = Vector2.Zero;
            spWeakness.FrameLast = 3;
            spWeakness.FrameDelay = 9;

            SetRaveColor();
        }
        #endregion
        #region Methods

        /// <summary>
        /// Each matching listed time calls Attack, so a value repeated in lstActionTime runs it
        /// twice on one tick, which toggles the fire mine straight back. An iActionBase of zero
        /// makes the modulo throw DivideByZeroException.
        /// </summary>
        protected void CheckAttack()
        {
            foreach (int t in lstActionTime)
                if ((Game1.iCounter + iActionOffset) % iActionBase == t)
                {
                    Attack();
                }
        }

        public override void Die(Character chester)
        {
            if (iElementType == 1)
            {
                SoundMan.PlaySound(1, "sound_cannonballExplode");
                // On death the fire mine also spawns a bullet at its frame's centre.
                Game1.AddBullets(false, 26, 3, new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2), Vector2.Zero, ElementType);
            }
                
            spWeakness.Disabled = true;
            base.Die(chester);
        }

        public override void Reset()
        {
            spWeakness.Disabled = false;
            base.Reset();
        }

        /// <summary>
        /// The fire mine toggles between rows 6 and 7. Entering row 7 multiplies both the cruise
        /// speed and the current speed by 5 (1 becomes 5), and leaving divides both back, so
        /// v2Speed stays the cap that EndTurn enforces. The water mine instead spawns a bullet at
        /// the frame's centre.
        /// </summary>
        protected void Attack()
        {
            if (iElementType == 1)
            {
                if (Image.CurrentRow == 6)
                {
                    SoundMan.PlaySound(1, "enemy_flameLanternOn");
                    SoundMan.PlaySound(1, "enemy_flamethrower");
                    Image.CurrentRow = 7;
                    v2Speed *= 5;
                    Image.Speed *= 5;
                }
                else
                {
                    SoundMan.PlaySound(1, "enemy_flameLanternOff");
                    Image.CurrentRow = 6;
                    v2Speed /= 5;
                    Image.Speed /= 5;
                }
            }
            else if (iElementType == 2)
            {
                Game1.AddBullets(false, 27, 3, new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2), Vector2.Zero, ElementType);
            }
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            Vector2 scaling;
            // The weakness sprite sits 15 px up and 35 px on the side opposite the facing: at +35
            // X when unmirrored (moving left) and at -35 X when mirrored.
            if (Image.Effect == SpriteEffects.None)
                scaling = new Vector2(35, -15);
            else
                scaling = new Vector2(-35, -15);
            spWeakness.Location = Image.Location + scaling;
            spWeakness.Update();

            CheckAttack();
            if (ac % 5 == 0) //only do this check every 5 ticks
            {
                CollisionTurnCheck();
                HomingTurnCheck(chester);
                if (bTurnX || bTurnY)
                    Turn(bTurnX, bTurnY, bCollide);
            }
            EndTurn();
        }

        public override void WeaknessCheck(Character chester)
        {
            // Each player bullet that overlaps spWeakness deals its power through Hit and loses
            // one BulletLife on every update it overlaps.
            for (int i = 0; i < Game1.bulletsUser.Count(); i++)
            {
                Bullet b = Game1.bulletsUser[i];
                if (b.Collides(spWeakness.BoundBox()))
                {
                    Hit(b.BulletPower, chester, true, b.ElementType);
                    b.BulletLife--;
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            spWeakness.Draw(spriteBatch, Color.White);
            base.Draw(spriteBatch, cOverlay); //draw normal picture
        }
        #endregion
    }
}
