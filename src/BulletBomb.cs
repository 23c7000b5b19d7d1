/*
 * Defines a bouncing bomb projectile whose constructor turns a numeric type into sprite, physics
 * and damage settings, plus an explosion id and an optional fuse. On each update, SpecialUpdate
 * counts the fuse down, plays faster tick sounds near the end, and then calls the base
 * SpecialUpdate. PlatCollision charges one point of bullet life for each platform contact it
 * counts, reflects the speed off the side struck, damages the platform, and spawns bullet 27
 * fragments for some explosion ids. Die is reached when the fuse ends or is called from elsewhere;
 * it hides the sprite, plays the blast sound and spawns the effect and follow-up bullet chosen by
 * iExplosion.
 */
using System;
using System.Linq;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChesterClean
{
    /// <summary>
    /// Extends BulletBounce; the fields below keep per-type state that SpecialUpdate, PlatCollision
    /// and Die read after construction.
    /// </summary>
    public class BulletBomb : BulletBounce
    {
        /// <summary>
        /// Chooses the Die branch and the fragment spawns in PlatCollision. Several types share one
        /// id (types 0 and 7 share 0, types 3 and 4 share 3), and a type with no case here keeps
        /// the default of 0.
        /// </summary>
        private int iExplosion;
        /// <summary>
        /// Fuse length, counted in SpecialUpdate calls. The value -1 means no fuse: it matches
        /// neither the decrement branch (&gt; 0) nor the detonation branch (== 0), and because -1 %
        /// 20 is -1 in C#, no tick sound plays either.
        /// </summary>
        private int iTimer = -1;
        /// <summary>
        /// Sound name played by Die. Types 8 to 10 replace it with a new builder holding a
        /// different name.
        /// </summary>
        protected StringBuilder strExplodeSound = new StringBuilder("explode");
        /// <summary>
        /// Empty unless type 8 appends a name. SpecialUpdate plays tick sounds only while this
        /// builder is non-empty.
        /// </summary>
        protected StringBuilder strTimerSound = new StringBuilder("");
        //Bullet bounce with boom =)

        public BulletBomb(Vector2 location, int type, Vector2 v2Direction, int iElementType)
            : base(location, type, v2Direction, iElementType)
        {

            // These defaults hold for every setting the chosen case leaves untouched. A type
            // outside 0 to 14 keeps all of them, which gives a zero-size sprite with no speed and
            // an iExplosion of 0.
            int iFrameHigh = 0;
            int iFrameLow = 0;
            int iFrameTime = 0;
            int iAnimationTime = 0;
            int iFrameWidth = 0;
            int iFrameHeight = 0;
            int iCollideWidth = 0;
            int iCollideHeight = 0;
            int iSpeed = 0;
            // Fallback texture that every listed case overrides: types 0 to 10 use t2BulletsUser,
            // and types 11 to 14 use t2Bullets.
            Texture2D t2TempTexture = Game1.t2Bullets;
            float fTempRotation = 0;
            float fTempActiveDist = 0;
            // Never changed below, so every bomb's sprite is created with Collide on. The Collide
            // assignments in types 11 to 14 set the bullet's own member, not Image.Collide.
            bool bTempCollide = true;
            Vector2 v2TempOffset = Vector2.Zero;

            // The types form groups. Types 0 and 7 are slow bombs centred on their origin; 1 to 6
            // are bouncing bombs with origin zero; 8 to 10 are stationary timed mines; 11 to 14
            // hit the character, use the shared bullet sheet and have shorter fuses.
            switch (type)
            {
                //direction up bomb
                case 0:

                    iFrameLow = 14;
                    iFrameHigh = 15;

                    iFrameTime = 4;
                    iAnimationTime = 4;

                    iFrameWidth = 64;
                    iFrameHeight = 64;

                    iCollideWidth = 50;
                    iCollideHeight = 40;

                    iSpeed = 2;

                    HitChar = false;
                    HitEnemy = true;

                    BulletPower = 5;

                    t2TempTexture = Game1.t2BulletsUser;

                    fTempRotation = 0;
                    // A downward SpeedMod of .4; type 7 uses .1 together with speed 1 and power 6.
                    SpeedMod = new Vector2(0f, .4f);
                    fTempActiveDist = 0;

                    // Centres the origin on the frame: 64 / 2 gives (32, 32).
                    v2TempOffset = new Vector2(iFrameWidth / 2, iFrameHeight / 2);
                    // Explodes through Die case 0, which spawns bullet 19 74 pixels above the
                    // sprite centre.
                    iExplosion = 0;
                    break;

                //Main Chester Bomb Chain
                case 1:

                    t2TempTexture = Game1.t2BulletsUser;
                    iFrameWidth = 64;
                    iFrameHeight = 64;
                    iFrameLow = 0;
                    iFrameHigh = 5;
                    iFrameTime = 5;
                    iAnimationTime = 8;
                    iCollideWidth = 25;
                    iCollideHeight = 25;
                    fTempRotation = 0;
                    iSpeed = 12;
                    // With life 2, the first platform contact drops life to 1 and bounces the
                    // bomb; the second drops it to 0 and spawns effect 0 instead.
                    BulletLife = 2;
                    BounceForce = 6;
                    SpeedMod = new Vector2(0f, .2f);

                    HitChar = false;
                    HitEnemy = true;
                    // Id 1 has no Die case. This bomb therefore spawns fragments only on landings
                    // in PlatCollision, and on death it only plays the sound and hides.
                    iExplosion = 1;

                    break;

                //CrossBomb
                case 2:

                    t2TempTexture = Game1.t2BulletsUser;
                    iFrameWidth = 64;
                    iFrameHeight = 64;
                    iFrameLow = 0;
                    iFrameHigh = 5;
                    iFrameTime = 5;
                    iAnimationTime = 8;
                    iCollideWidth = 25;
                    iCollideHeight = 25;
                    fTempRotation = 0;
                    iSpeed = 5;
                    BulletLife = 4;
                    BounceForce = 6;
                    SpeedMod = new Vector2(0f, .3f);

                    HitChar = false;
                    HitEnemy = true;
                    // Id 2 makes Die spawn effect 14 and bullet 28 at the sprite centre;
                    // PlatCollision spawns no fragments for it.
                    iExplosion = 2;

                    break;

                //Blue
                case 3:

                    t2TempTexture = Game1.t2BulletsUser;
                    iFrameWidth = 64;
                    iFrameHeight = 64;
                    iFrameLow = 6;
                    iFrameHigh = 11;
                    iFrameTime = 5;
                    iAnimationTime = 7;
                    iCollideWidth = 25;
                    iCollideHeight = 25;
                    fTempRotation = 0;
                    iSpeed = 12;
                    BulletLife = 3;
                    BounceForce = 6;
                    SpeedMod = new Vector2(0f, .2f);

                    HitChar = false;
                    HitEnemy = true;
                    // Id 3 spawns fragments on landings and on side-wall bounces, but Die has no
                    // case for it.
                    iExplosion = 3;

                    break;

                // Same as type 3 except for an animation time of 8. The flip check after the
                // switch also skips this type, so it is never mirrored.
                case 4:
                    t2TempTexture = Game1.t2BulletsUser;
                    iFrameWidth = 64;
                    iFrameHeight = 64;
                    iFrameLow = 6;
                    iFrameHigh = 11;
                    iFrameTime = 5;
                    iAnimationTime = 8;
                    iCollideWidth = 25;
                    iCollideHeight = 25;
                    fTempRotation = 0;
                    iSpeed = 12;
                    BulletLife = 3;
                    BounceForce = 6;
                    SpeedMod = new Vector2(0f, .2f);

                    HitChar = false;
                    HitEnemy = true;
                    iExplosion = 3;

                    break;
                //Teal
                case 5:

                    t2TempTexture = Game1.t2BulletsUser;
                    iFrameWidth = 64;
                    iFrameHeight = 64;
                    iFrameLow = 0;
                    iFrameHigh = 6;
                    iFrameTime = 5;
                    iAnimationTime = 9;
                    iCollideWidth = 35;
                    iCollideHeight = 35;
                    fTempRotation = 0;
                    iSpeed = 12;
                    BulletLife = 3;
                    BounceForce = 6;
                    SpeedMod = new Vector2(0f, .2f);

                    HitChar = false;
                    HitEnemy = true;
                    // Id 4 spawns the same fragments as id 3 and also explodes in Die into effect
                    // 15 and bullet 26.
                    iExplosion = 4;

                    break;

                case 6:
                    t2TempTexture = Game1.t2BulletsUser;
                    iFrameWidth = 64;
                    iFrameHeight = 64;
                    iFrameLow = 6;
                    iFrameHigh = 11;
                    iFrameTime = 5;
                    iAnimationTime = 9;
                    iCollideWidth = 40;
                    iCollideHeight = 40;
                    fTempRotation = 0;
                    iSpeed = 8;
                    BulletLife = 4;
                    BounceForce = 6;
                    SpeedMod = new Vector2(0f, .2f);

                    HitChar = false;
                    HitEnemy = true;
                    // Id 5 spawns every fragment the others do. It is the only id that also spawns
                    // one when an upward-moving bomb is sent back down.
                    iExplosion = 5;

                    break;
                //direction left bomb
                case 7:

                    iFrameLow = 14;
                    iFrameHigh = 15;

                    iFrameTime = 4;
                    iAnimationTime = 4;

                    iFrameWidth = 64;
                    iFrameHeight = 64;

                    iCollideWidth = 50;
                    iCollideHeight = 40;

                    iSpeed = 1;

                    HitChar = false;
                    HitEnemy = true;

                    BulletPower = 6;

                    t2TempTexture = Game1.t2BulletsUser;

                    fTempRotation = 0;
                    SpeedMod = new Vector2(0f, .1f);
                    fTempActiveDist = 0;

                    v2TempOffset = new Vector2(iFrameWidth / 2, iFrameHeight / 2);
                    iExplosion = 0;
                    break;

                // Types 8 to 10 are stationary mines. They have speed 0, zero SpeedMod and a
                // 120-update fuse, and differ only in frame, explosion id and, for type 8, a tick
                // sound.
                case 8:
                    strExplodeSound = new StringBuilder("chester_blockMineBlast");
                    // Appends to the empty builder, which makes type 8 the only type whose fuse
                    // plays tick sounds.
                    strTimerSound.Append("chester_blockMineTimer");
                    iFrameLow = 15;
                    iFrameHigh = 15;
                    iFrameTime = 4;
                    iAnimationTime = 7;
                    iFrameWidth = 64;
                    iFrameHeight = 64;
                    iCollideWidth = 50;
                    iCollideHeight = 50;
                    iSpeed = 0;
                    iTimer = 120;

                    HitChar = false;
                    HitEnemy = true;

                    BulletPower = 6;
                    BulletLife = 2;

                    t2TempTexture = Game1.t2BulletsUser;

                    fTempRotation = 0;
                    SpeedMod = new Vector2(0f, 0f);
                    fTempActiveDist = 0;

                    v2TempOffset = new Vector2(iFrameWidth / 2, iFrameHeight / 2);
                    // Ids 8, 9 and 10 each spawn bullet 34 in Die, with the extra argument pairs
                    // (1, 1), (3, 3) and (5, 5) respectively.
                    iExplosion = 8;
                    break;

                case 9:
                    strExplodeSound = new StringBuilder("chester_blockMineBlast");
                    iFrameLow = 14;
                    iFrameHigh = 14;
                    iFrameTime = 4;
                    iAnimationTime = 7;
                    iFrameWidth = 64;
                    iFrameHeight = 64;
                    iCollideWidth = 50;
                    iCollideHeight = 50;
                    iSpeed = 0;
                    iTimer = 120;

                    HitChar = false;
                    HitEnemy = true;

                    BulletPower = 6;
                    BulletLife = 2;

                    t2TempTexture = Game1.t2BulletsUser;

                    fTempRotation = 0;
                    SpeedMod = new Vector2(0f, 0f);
                    fTempActiveDist = 0;

                    v2TempOffset = new Vector2(iFrameWidth / 2, iFrameHeight / 2);
                    iExplosion = 9;
                    break;

                case 10:
                    strExplodeSound = new StringBuilder("chester_blockMineBlast");
                    iFrameLow = 13;
                    iFrameHigh = 13;
                    iFrameTime = 4;
                    iAnimationTime = 7;
                    iFrameWidth = 64;
                    iFrameHeight = 64;
                    iCollideWidth = 50;
                    iCollideHeight = 50;
                    iSpeed = 0;
                    iTimer = 120;

                    HitChar = false;
                    HitEnemy = true;

                    BulletPower = 6;
                    BulletLife = 2;

                    t2TempTexture = Game1.t2BulletsUser;

                    fTempRotation = 0;
                    SpeedMod = new Vector2(0f, 0f);
                    fTempActiveDist = 0;

                    v2TempOffset = new Vector2(iFrameWidth / 2, iFrameHeight / 2);
                    iExplosion = 10;
                    break;

                //Close mine explosion
                case 11:
                    BulletPower = 2;
                    // A 10-update fuse. When it ends, Die finds no case for id 1, so it only hides
                    // the sprite and plays the sound.
                    iTimer = 10;

                    iFrameLow = 0;
                    iFrameHigh = 1;

                    iFrameTime = 5;
                    iAnimationTime = 8;

                    // A wide 512 by 64 frame with a 500 by 30 hit area. The 1.5 scaling after the
                    // switch turns the hit area into 750 by 45.
                    iFrameWidth = 512;
                    iFrameHeight = 64;

                    iCollideWidth = 500;
                    iCollideHeight = 30;

                    iSpeed = 0;

                    HitChar = true;
                    HitEnemy = false;
                    Collide = false;

                    t2TempTexture = Game1.t2Bullets;

                    fTempRotation = 0;
                    fTempActiveDist = 0;

                    v2TempOffset = new Vector2(iFrameWidth / 2, iFrameHeight / 2);
                    iExplosion = 1;
                    break;

                //Chester Mine Explode
                case 12:
                    BulletPower = 3;
                    // Explodes after 50 updates through id 11, which spawns bullet 22 with false
                    // as the first argument.
                    iTimer = 50;

                    iFrameLow = 8;
                    iFrameHigh = 13;

                    iFrameTime = 5;
                    iAnimationTime = 4;

                    iFrameWidth = 64;
                    iFrameHeight = 64;

                    iCollideWidth = 25;
                    iCollideHeight = 25;

                    iSpeed = 5;

                    HitChar = true;
                    HitEnemy = false;
                    Collide = true;
                    t2TempTexture = Game1.t2Bullets;

                    fTempRotation = 0;
                    fTempActiveDist = 0;

                    v2TempOffset = new Vector2(iFrameWidth / 2, iFrameHeight / 2);
                    SpeedMod = new Vector2(0f, .025f);
                    iExplosion = 11;
                    break;

                //Chester Exploder
                case 13:
                    BulletPower = 3;
                    // Same setup as type 12 but with speed 8, and it explodes through id 12 into
                    // bullet 25.
                    iTimer = 50;

                    iFrameLow = 8;
                    iFrameHigh = 13;

                    iFrameTime = 5;
                    iAnimationTime = 4;

                    iFrameWidth = 64;
                    iFrameHeight = 64;

                    iCollideWidth = 25;
                    iCollideHeight = 25;

                    iSpeed = 8;

                    HitChar = true;
                    HitEnemy = false;
                    Collide = true;
                    t2TempTexture = Game1.t2Bullets;

                    fTempRotation = 0;
                    fTempActiveDist = 0;

                    v2TempOffset = new Vector2(iFrameWidth / 2, iFrameHeight / 2);
                    SpeedMod = new Vector2(0f, .025f);
                    iExplosion = 12;
                    break;

                //Chester Push Bomb
                case 14:
                    BulletPower = 3;
                    iTimer = 40;
                    iBulletLife = 10;
                    // With BounceForce 0, a landing or ceiling contact leaves only the platform's
                    // movement as vertical speed instead of bouncing.
                    BounceForce = 0;

                    iFrameLow = 4;
                    iFrameHigh = 6;

                    iFrameTime = 5;
                    iAnimationTime = 3;

                    // The only type with a 128 by 128 frame, so its centring origin is (64, 64).
                    iFrameWidth = 128;
                    iFrameHeight = 128;

                    iCollideWidth = 25;
                    iCollideHeight = 25;

                    iSpeed = 8;

                    HitChar = true;
                    HitEnemy = false;
                    Collide = true;
                    t2TempTexture = Game1.t2Bullets;

                    fTempRotation = 0;
                    fTempActiveDist = 0;

                    v2TempOffset = new Vector2(iFrameWidth / 2, iFrameHeight / 2);
                    SpeedMod = new Vector2(0f, .01f);
                    iExplosion = 13;
                    break;
            }
            // Built once after the switch from the locals that the chosen case filled in.
            Image = new Sprite(t2TempTexture,
                            location,
                            iFrameWidth, iFrameHeight, iFrameLow, iAnimationTime,
                            .002511f);
            // The animation runs from iFrameLow up to FrameLast, e.g. frames 0 to 5 for type 1.
            // Types 8 to 10 set low and high equal, so each shows a single frame.
            Image.FrameLast = iFrameHigh;
            Image.FrameDelay = iFrameTime;
            // The collision area is 1.5 times the listed size, truncated to int: 25 becomes 37 and
            // 50 becomes 75.
            Image.CollideWidth = (int)(iCollideWidth * 1.5f);
            Image.CollideHeight = (int)(iCollideHeight * 1.5f);
            Image.DepthScroll = false;
            Image.Rotation = fTempRotation;
            Image.Origin = v2TempOffset;
            Image.ActiveDist = fTempActiveDist;
            // Scales the caller's direction by the type's speed, e.g. type 1 with direction (1, 0)
            // gets speed (12, 0). Types with speed 0 stay still whatever the direction.
            Image.Speed = iSpeed * v2Direction;
            Image.Collide = bTempCollide;
            ElementType = iElementType;

            // Mirrors the sprite when it starts moving right, except for type 4, which keeps
            // SpriteEffects.None. The choice is made once here, and PlatCollision does not change
            // it when it reverses the speed.
            if (Image.Speed.X > 0 && type != 4)
            {
                Image.Effect = SpriteEffects.FlipHorizontally;
            }
            else
            {
                Image.Effect = SpriteEffects.None;
            }
        }

        public override void SpecialUpdate(Character chester)
        {
            // A positive timer counts down; at exactly zero, Die is called with the sprite's
            // location.
            if (iTimer > 0)
            {
                iTimer--;
            }
            else if (iTimer == 0)
            {
                Die(Image.Location);
            }

            // Ticks fire only when a timer sound is set, and they speed up near the end. From 120,
            // the first decrement gives 119, and ticks then fall at 100, 80, 60, 40, 30, 20, 10, 5
            // and 0, with the gaps shrinking from 20 to 10 to 5.
            if (!strTimerSound.ToString().Equals("")
                && (iTimer % 20 == 0
                    || (iTimer < 40
                        && iTimer % 10 == 0)
                    || (iTimer < 15
                        && iTimer % 5 == 0)))
            {
                SoundMan.PlaySound(1, strTimerSound.ToString());
            }

            // Runs on every call, including after the fuse has reached zero.
            base.SpecialUpdate(chester);
        }

        public override void PlatCollision()
        {
            // Checks the bomb against every active platform whose Solid value is 0 or 1; platforms
            // with any other value are ignored.
            for (int i = 0; i < Game1.lstActivePlats.Count; i++)
            {
                Platform platTemp = Game1.lstActivePlats[i];
                if (platTemp.Image.Active
                    && (platTemp.Solid == 1 || platTemp.Solid == 0))
                {
                    Rectangle recTempPlat = platTemp.Image.BoundBox();
                    // Any nonzero solDir counts as contact. Below, it is read together with the
                    // sign of the speed to decide which way to bounce.
                    int solDir = Phys.Collide(Image.BoundBox(), recTempPlat);
                    //Wall Collision
                    if (solDir != 0 && platTemp.Solid == 1
                        || (solDir == 4 && platTemp.Solid == 0 && Image.Speed.Y > 0))
                    {
                        // A Solid 1 platform counts on any side. A Solid 0 platform counts only
                        // for solDir 4 while the bomb moves down (positive Y); other contacts with
                        // it are ignored here. Each counted contact costs one life.
                        BulletLife--;
                        if (BulletLife <= 0)
                        {
                            // Out of life: only effect 0 is spawned here. This method does not
                            // deactivate the bomb, and the platform is still hit below.
                            Game1.AddEffect(0,
                                        new Vector2(Image.Location.X + Image.Offset.X, Image.Location.Y + Image.Offset.Y + 10));
                        }
                        else if (solDir == 4 && Image.Speed.Y > 0)
                        {
                            //Preserve Horizontal momentum and amp up the vertical
                            Image.Speed = new Vector2(Image.Speed.X, -BounceForce) + platTemp.v2Movement;
                            // Landing case: vertical speed becomes -BounceForce plus the
                            // platform's movement. For example, speed (5, 3) on a still platform
                            // with BounceForce 6 becomes (5, -6).
                            Game1.AddEffect(7,
                                        new Vector2(Image.Location.X + Image.Offset.X, Image.Location.Y + Image.Offset.Y + 10));

                            // Ids 1, 3, 4 and 5 drop a bullet 27 fragment with third argument 0,
                            // 10 pixels above the contact point.
                            if (iExplosion == 1
                                || iExplosion == 3
                                || iExplosion == 4
                                || iExplosion == 5)
                            {
                                Game1.AddBullets(true, 27, 0,
                                new Vector2(Image.Location.X + Image.Offset.X, Image.Location.Y + Image.Offset.Y - 10),
                                Vector2.Zero, ElementType);
                            }
                        }
                        else if (solDir == 3 && Image.Speed.Y < 0)
                        {
                            //Preserve Horizontal momentum and amp up the vertical
                            Image.Speed = new Vector2(Image.Speed.X, BounceForce) + platTemp.v2Movement;
                            // Upward contact sends the bomb down at BounceForce plus the
                            // platform's movement.
                            Game1.AddEffect(9,
                                        new Vector2(Image.Location.X + Image.Offset.X, Image.Location.Y + Image.Offset.Y + 10));
                            // Only id 5 spawns a fragment here, with third argument 2, 10 pixels
                            // below.
                            if (iExplosion == 5)
                            {
                                Game1.AddBullets(true, 27, 2,
                                    new Vector2(Image.Location.X + Image.Offset.X, Image.Location.Y + Image.Offset.Y + 10),
                                    Vector2.Zero, ElementType);
                            }
                        }
                        else if ((solDir == 2 && Image.Speed.X > 0)
                            || (solDir == 1 && Image.Speed.X < 0))
                        {
                            //Bounce off wall
                            Image.Speed = Image.Speed * new Vector2(-1, 1) + platTemp.v2Movement;
                            // A side contact reverses the bomb only when it is moving into the
                            // side (solDir 2 while moving right, 1 while moving left). X is
                            // negated, e.g. (5, 3) becomes (-5, 3), and then the platform's
                            // movement is added. A contact while moving away matches no branch but
                            // still costs life and hits the platform.
                            if (solDir == 1)
                            {
                                // For solDir 1 the bomb gets effect 6 and, for ids 3 to 5, a
                                // fragment with third argument 1 placed 30 pixels to the right.
                                Game1.AddEffect(6,
                                        new Vector2(Image.Location.X + Image.Offset.X, Image.Location.Y + Image.Offset.Y + 10));
                                if (iExplosion == 3
                                    || iExplosion == 4
                                    || iExplosion == 5)
                                {
                                    Game1.AddBullets(true, 27, 1,
                                        new Vector2(Image.Location.X + Image.Offset.X + 30, Image.Location.Y + Image.Offset.Y + 10),
                                        Vector2.Zero, ElementType);
                                }
                            }
                            else
                            {
                                // For solDir 2 the bomb gets effect 8 and, for ids 3 to 5, a
                                // fragment with third argument 3 placed 30 pixels to the left.
                                Game1.AddEffect(8,
                                        new Vector2(Image.Location.X + Image.Offset.X, Image.Location.Y + Image.Offset.Y + 10));
                                if (iExplosion == 3
                                    || iExplosion == 4
                                    || iExplosion == 5)
                                {
                                    Game1.AddBullets(true, 27, 3,
                                        new Vector2(Image.Location.X + Image.Offset.X - 30, Image.Location.Y + Image.Offset.Y + 10),
                                        Vector2.Zero, ElementType);
                                }
                            }
                        }
                        // Damages the platform by BulletPower on every counted contact, including
                        // the one that uses up the bomb's life.
                        platTemp.Hit(BulletPower);
                    }
                }
            }
        }

        /// <summary>
        /// Hides the sprite and plays strExplodeSound first, then spawns by iExplosion; ids 1 and 3
        /// have no case and stop there. The enemy-hitting types pass true as AddBullets' first
        /// argument, while ids 11 to 13, from the character-hitting types, pass false.
        /// </summary>
        public override void Die(Vector2 v2Location)
        {
            Image.Active = false;
            SoundMan.PlaySound(1, strExplodeSound.ToString());
            switch (iExplosion)
            {
                case 0:
                    // Both spawns are centred on the frame: Location plus Offset plus half the
                    // 64-pixel frame, i.e. 32 on each axis. Bullet 19 is raised a further 74
                    // pixels.
                    Game1.AddEffect(3,
                            new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2));
                    Game1.AddBullets(true, 19, 0,
                                new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2 - 74),
                                Vector2.Zero, ElementType);
                    break;
                // Ids 4 and 5 explode identically, into effect 15 and bullet 26.
                case 4:
                    Game1.AddEffect(15,
                            new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2));
                    Game1.AddBullets(true, 26, 0,
                                new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2),
                                Vector2.Zero, ElementType);
                    break;
                case 5:
                    Game1.AddEffect(15,
                            new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2));
                    Game1.AddBullets(true, 26, 0,
                                new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2),
                                Vector2.Zero, ElementType);
                    break;
                case 2:
                    Game1.AddEffect(14,
                            new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2));
                    Game1.AddBullets(true, 28, 0,
                                new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2),
                                Vector2.Zero, ElementType);
                    break;
                // The mines use the four-argument AddBullets overload, and the two extra numbers
                // differ per mine.
                case 8:
                    Game1.AddEffect(14,
                           new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2));
                    Game1.AddBullets(true, 34, 1, 1,
                                new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2),
                                Vector2.Zero, ElementType);
                    break;
                case 9:
                    Game1.AddEffect(14,
                           new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2));
                    Game1.AddBullets(true, 34, 3, 3,
                                new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2),
                                Vector2.Zero, ElementType);
                    break;
                case 10:
                    Game1.AddEffect(14,
                           new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2));
                    Game1.AddBullets(true, 34, 5, 5,
                                new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2),
                                Vector2.Zero, ElementType);
                    break;
                case 11:
                    Game1.AddEffect(14,
                           new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2));
                    Game1.AddBullets(false, 22, 0, 0,
                                new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2),
                                Vector2.Zero, ElementType);
                    break;
                case 12:
                    Game1.AddEffect(14,
                           new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2));
                    Game1.AddBullets(false, 25, 0, 0,
                                new Vector2(Image.Location.X + Image.Offset.X + Image.FrameWidth / 2, Image.Location.Y + Image.Offset.Y + Image.FrameHeight / 2),
                                Vector2.Zero, ElementType);
                    break;
                // Id 13 comes from type 14. Its 128-pixel frame is not centred here: both spawns
                // use Location plus Offset without the half-frame shift.
                case 13:
                    Game1.AddEffect(14,
                           new Vector2(Image.Location.X + Image.Offset.X, Image.Location.Y + Image.Offset.Y));
                    Game1.AddBullets(false, 29, 0, 0,
                                new Vector2(Image.Location.X + Image.Offset.X, Image.Location.Y + Image.Offset.Y),
                                Vector2.Zero, ElementType);
                    break;
            }
        }
    }

}
