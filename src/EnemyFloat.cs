/*
 * A floating enemy that cruises along one axis at v2Speed and reverses when it meets a solid
 * platform or, for homing types, when the character is behind it. SpecialUpdate runs
 * CollisionTurnCheck and HomingTurnCheck on a fixed interval; they only raise bTurnX, bTurnY and
 * bCollide, and Turn then consumes those flags. A collision turn flips the speed at once, while a
 * homing turn sets a SpeedMod against the motion. EndTurn runs on every update to cap speed at
 * ±v2Speed, clear the finished axis of SpeedMod and pick the facing. EnemyFloatAttack reuses these
 * protected steps.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Chester;

namespace ChesterClean
{
    public class EnemyFloat : Enemy
    {
        #region Variables
        //basic vars
        protected Vector2 v2Speed;
        /// <summary>
        /// Divisor for a homing turn: the speed modifier is the current speed divided by this
        /// value, so a larger number gives a smaller modifier.
        /// </summary>
        protected int iTurnSpeed;
        protected int iTurnCount;
        protected bool bTurnX = false; //allows for turning when collisionally needed
        protected bool bTurnY = false;
        protected bool bCollide = false; //inhibits homing like behavior while colliding

        //allows for homing character like behavior
        protected bool bHomeX; //homing movement in x and y
        protected bool bHomeY;
        /// <summary>
        /// Set from a homing turn's start until EndTurn finds that axis beyond its speed cap; while
        /// set, HomingTurnCheck requests no new turn on that axis.
        /// </summary>
        protected bool bTurningX = false;
        protected bool bTurningY = false;
        #endregion
        #region Constructors
        public EnemyFloat(Vector2 v2Location, int type, bool bSave)
            : base(v2Location)
        {
            Save = bSave;
            Revive = bSave;
            iTurnCount = 0;
            // Type codes: 1 is a fire floater moving in X, 0 a water floater moving in Y, 2 a
            // water floater moving in X and 3 a grass floater moving in Y; only types 1 and 0 set
            // bHomeX, and none sets bHomeY.
            switch (type) //creates floaters based on type
            {
                case 1:
                    iBstPage = 35;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 6, 0, 0.0025f);
                    Type = "float";
                    ElementType = 1;
                    v2Speed = new Vector2(1.5f * Global.fEnemySpeed, 0);
                    iTurnSpeed = 10;
                    Image.Speed = v2Speed;
                    Image.FrameLast = 7;
                    Image.FrameDelay = 7;
                    Power = 3;
                    bHomeX = true;
                    bHomeY = false;
                    break;
                case 0:
                    iBstPage = 36;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 8, 2, 0.0025f);
                    Type = "floatUp";
                    ElementType = 2;
                    v2Speed = new Vector2(0, 1.5f * Global.fEnemySpeed);
                    iTurnSpeed = 10;
                    Image.Speed = v2Speed;
                    Image.FrameLast = 9;
                    Image.FrameDelay = 7;
                    Power = 3;
                    bHomeX = true;
                    bHomeY = false;
                    break;
                case 2:
                    iBstPage = 36;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 8, 2, 0.0025f);
                    Type = "floatWaterX";
                    ElementType = 2;
                    v2Speed = new Vector2(1.5f * Global.fEnemySpeed, 0);
                    iTurnSpeed = 10;
                    Image.Speed = v2Speed;
                    Image.FrameLast = 9;
                    Image.FrameDelay = 7;
                    Power = 3;
                    bHomeX = false;
                    bHomeY = false;
                    break;
                case 3:
                    iBstPage = 37;
                    Image = new Sprite(Game1.t2Enemies["enemy"], v2Location, 64, 64, 14, 2, 0.0025f);
                    Type = "floatGrassY";
                    ElementType = 3;
                    v2Speed = new Vector2(0, 1.2f * Global.fEnemySpeed);
                    iTurnSpeed = 10;
                    Image.Speed = v2Speed;
                    Image.FrameLast = 15;
                    Image.FrameDelay = 7;
                    Power = 3;
                    bHomeX = false;
                    bHomeY = false;
                    break;
            }
            //general settings
            Image.Collide = true;
            Image.CollideHeight = 35;
            Image.CollideWidth = 35;
            Image.Origin = new Vector2(4, 8);
            Image.CenterCol = false;
            iLife = 6;
            iStartLife = 6;
            Invincible = true;
            Image.ActiveDist = 0;

            SetRaveColor();
        }
        #endregion
        #region Methods

        /// <summary>
        /// Both request flags are cleared first, so each request is handled once. Homing example:
        /// moving right at 1.5 with iTurnSpeed 10 sets SpeedMod.X to -0.15, and bTurningX stays set
        /// until EndTurn finds the X speed beyond ±1.5.
        /// </summary>
        protected void Turn(bool turnX, bool turnY, bool collision)
        {
            bTurnX = false;
            bTurnY = false;
            iTurnCount = 20;
            Vector2 mods;
            if (!collision) //when not colliding, smoothly turn while preserving momentum
            {
                mods = Vector2.Zero;
                if (turnX)
                {
                    bTurningX = true;
                    mods.X = -(spImage.Speed.X / iTurnSpeed);
                }
                if (turnY)
                {
                    bTurningY = true;
                    mods.Y = -(spImage.Speed.Y / iTurnSpeed);
                }
                spImage.SpeedMod = mods; //update speed
            }
            else //stop all mods and just flip normal speed
            {
                bCollide = false;
                Vector2 speed = spImage.Speed;
                mods = spImage.SpeedMod;
                // A collision turn handles one axis per call, X before Y, and sets the speed
                // straight to ±v2Speed against its current sign; for example an X speed of 0.8
                // partway through a homing turn becomes -1.5 with the X modifier zeroed, which
                // ends that turn.
                if (turnX)
                {
                    bTurningX = false;
                    mods.X = 0;
                    if (spImage.Speed.X > 0)
                        speed.X = -v2Speed.X;
                    else
                        speed.X = v2Speed.X;
                }
                else if (turnY)
                {
                    bTurningY = false;
                    mods.Y = 0;
                    if (spImage.Speed.Y > 0)
                        speed.Y = -v2Speed.Y;
                    else
                        speed.Y = v2Speed.Y;
                }
                spImage.Speed = speed; //update speed
                spImage.SpeedMod = mods;
            }
        }

        /// <summary>
        /// Multiplying SpeedMod by (0,1) zeroes its X part and keeps Y, and (1,0) does the reverse,
        /// so ending a turn on one axis leaves a turn on the other axis running. The facing depends
        /// on the X speed alone: positive shows the mirrored sprite, zero or negative the plain
        /// one.
        /// </summary>
        protected void EndTurn()
        {
            //stops turning after X speed reaches max speed cap
            if (spImage.Speed.X > v2Speed.X)
            {
                spImage.SpeedMod *= new Vector2(0, 1);
                spImage.Speed = new Vector2(v2Speed.X, spImage.Speed.Y);
                bTurningX = false;
            }
            else if (spImage.Speed.X < -v2Speed.X)
            {
                spImage.SpeedMod *= new Vector2(0, 1);
                spImage.Speed = new Vector2(-v2Speed.X, spImage.Speed.Y);
                bTurningX = false;
            }
            //stops turning after Y speed reaches max speed cap
            if (spImage.Speed.Y > v2Speed.Y)
            {
                spImage.SpeedMod *= new Vector2(1, 0);
                spImage.Speed = new Vector2(spImage.Speed.X, v2Speed.Y);
                bTurningY = false;
            }
            else if (spImage.Speed.Y < -v2Speed.Y)
            {
                spImage.SpeedMod *= new Vector2(1, 0);
                spImage.Speed = new Vector2(spImage.Speed.X, -v2Speed.Y);
                bTurningY = false;
            }

            if (Image.Speed.X > 0) //set the correct facing direction
            {
                Image.Effect = SpriteEffects.FlipHorizontally;
            }
            else
            {
                Image.Effect = SpriteEffects.None;
            }
        }

        //checks if an enemy needs to turn because of the homing behavior
        protected void HomingTurnCheck(Character chester)
        {
            if (bHomeX && !bTurningX)
            {
                // Subtracting Global.levelOffset brings the character's location into the enemy's
                // coordinates; a float moving left with the character to its right, or moving
                // right with the character to its left, requests a turn.
                if ((Image.Speed.X < 0 && chester.Image.Location.X - Global.levelOffset.X > Image.Location.X)
                    || (Image.Speed.X > 0 && chester.Image.Location.X - Global.levelOffset.X < Image.Location.X))
                {
                    bTurnX = true;
                }
            }
            if (bHomeY && !bTurningY)
            {
                if ((Image.Speed.Y < 0 && chester.Image.Location.Y - Global.levelOffset.Y > Image.Location.Y)
                    || (Image.Speed.Y > 0 && chester.Image.Location.Y - Global.levelOffset.Y < Image.Location.Y))
                {
                    bTurnY = true;
                }
            }
        }

        public override void Reset()
        {
            // Clearing the turning flags before the base reset keeps a reset float from staying
            // locked out of new homing turns.
            bTurningX = false;
            bTurningY = false;
            base.Reset();
        }

        protected void CollisionTurnCheck()
        {
            for (int i = 0; i < Game1.lstActivePlats.Count; i++)
            {
                Platform p = Game1.lstActivePlats[i];
                // Only active platforms with Solid 0 or 1 are tested, and only Solid 1 raises a
                // turn. A side counts only while the float moves into it, for example side 2 with
                // positive X speed, so a float already heading away is not turned back.
                if (p.Image.Active && (p.Solid == 1 || p.Solid == 0))
                {
                    Rectangle plat = p.Image.BoundBox();
                    int collideSide = Phys.Collide(Image.BoundBox(), plat);

                    //stumps the float
                    if ((collideSide == 1 && Image.Speed.X < 0) || (collideSide == 2 && Image.Speed.X > 0)) //left or right
                        if (p.Solid == 1)//solid turns around
                        {
                            bTurnX = true;
                            bCollide = true;
                        }
                    if ((collideSide == 3 && Image.Speed.Y < 0) || (collideSide == 4 && Image.Speed.Y > 0)) //top or bottom
                        if (p.Solid == 1)//solid turns around
                        {
                            bTurnY = true;
                            bCollide = true;
                        }
                }
            }
        }

        //updates the homing behavior
        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            // Both checks run before Turn, so a collision and a homing request raised in the same
            // check are handled together by the collision branch. EndTurn runs on every update, so
            // the speed cap still applies between checks.
            if (ac % 5 == 0) //only do this check every 5 ticks
            {
                CollisionTurnCheck();
                HomingTurnCheck(chester);
                if (bTurnX || bTurnY)
                    Turn(bTurnX, bTurnY, bCollide);
            }
            EndTurn();
        }

        public override void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            base.Draw(spriteBatch, cOverlay); //draw normal picture
        }
        #endregion
    }
}
