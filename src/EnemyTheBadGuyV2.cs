/*
 * Runs a boss as a state machine keyed by strState. It drops onto a platform while its life bar
 * fills, then alternates between idling, pacing along that platform and two timed attacks. Finally
 * it plays a long death that spawns the next boss form. SpecialUpdate plays health yells,
 * dispatches on strState, then calls the base update; the state methods share iActionCounter, ac
 * and the movement counters, and each resets the counters it relies on when handing over. Reset
 * puts the fields back to their starting values so the fight restarts from Intro.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChesterClean
{
    public class EnemyTheBadGuyV2 : EnemyBoss
    {
        /// <summary>
        /// 3 goes with leftward movement and 1 with rightward, the same numbers Attacking passes to
        /// AddBullets for an unflipped and a flipped sprite.
        /// </summary>
        private int iDirection = 3;
        /// <summary>
        /// Horizontal bounds of the landing platform, widened by 5 on each side; CheckTurn reverses
        /// the boss at them.
        /// </summary>
        private int iPlatStart = 0, iPlatEnd = 0;

        private int iSpeed = 0;
        private int iDeathCounter = 0;
        /// <summary>
        /// Last health threshold yelled at; each yell fires once as life drops past 54, 36, 19 and
        /// 8 of the 72 starting life. 10 leaves none to yell while the bar fills from empty.
        /// </summary>
        private int iLastYell = 10;

        private bool bMoving = false;
        /// <summary>
        /// True until CheckPlatforms finds a landing; Fall does nothing once it is false.
        /// </summary>
        private bool bFalling = true;

        public EnemyTheBadGuyV2(Vector2 v2Location)
            : base(v2Location, false)
        {
            Image = new Sprite(Game1.t2Enemies["theBadGuyV2"], v2Location, 256, 256, 0, 0, 0.0025f);
            Save = false;
            // Stays invincible until FillLife has filled the bar.
            bInvincible = true;
            Type = "theBadGuyV2";
            ElementType = 0;
            iActionDelay = 0;
            Image.FrameLast = 2;
            Image.FrameDelay = 5;
            // Truncated to an int, so an fEnemySpeed of 1.5 gives 4, not 4.5.
            iSpeed = (int)(3 * Global.fEnemySpeed);

            iMovementBase = 65;

            iStartLife = 72;

            spLifeIcon = new Sprite(Game1.t2Enemies["theBadGuy"], new Vector2(1080, 110), 256, 256, 7, 0, 0f);
            spLifeIcon.Scrolling = false;
            spLifeBarFull = new Sprite(Game1.t2Enemies["theBadGuy"], new Vector2(1100, 300), 64, 256, 27, 0, 0.001f);
            spLifeBarFull.Scrolling = false;
            spLifeBarEmpty = new Sprite(Game1.t2Enemies["theBadGuy"], new Vector2(1100, 300), 64, 256, 26, 0, 0.0011f);
            spLifeBarEmpty.Scrolling = false;

            Image.Collide = true;
            Image.CollideHeight = 100;
            Image.CollideWidth = 100;
            Image.Origin = new Vector2(0, 42);
            spImage.ActiveDist = 0;

            SoundMan.PlaySound(1, "enemy_tbg2Yell");
        }

        public override void Die(Character chester)
        {            
            // While strState is Death, SpecialUpdate calls this every update, so motion is cleared
            // on each of them and the boss stays put.
            spImage.Speed = Vector2.Zero;
            spImage.SpeedMod = Vector2.Zero;
            Image.Speed = Vector2.Zero;
            Image.Collide = false;

            // Only the first call sets the Death state, sprite and sounds, and it stops a charge
            // sound that may still be playing.
            if(iDeathCounter == 0){
                strState = "Death";
                SetSprite("ChargeForwardAttack");

                SoundMan.PlaySound(1, "enemy_tbg2YellDeath");
                SoundMan.StopSound("enemy_tbg2Charge");
            }

            iDeathCounter++;

            // Every 8th call adds two effects at random points; Next(256) - 128 gives offsets from
            // -128 to 127 around a point 128 px into the sprite.
            if (iDeathCounter % 8 == 0)
            {
                int i = Global.random.Next(256) - 128;
                int j = Global.random.Next(256) - 128;

                Game1.AddEffect(3, new Vector2((int)spImage.Location.X + (int)spImage.Offset.X + 128 + i, (int)spImage.Location.Y + (int)spImage.Offset.Y + 128 + j));

                i = Global.random.Next(256) - 128;
                j = Global.random.Next(256) - 128;

                Game1.AddEffect(3, new Vector2((int)spImage.Location.X + (int)spImage.Offset.X + 128 + i, (int)spImage.Location.Y + (int)spImage.Offset.Y + 128 + j));
            }

            // After 180 calls, with 22 effect rounds in all, it drops an item, spawns theBadGuyV3
            // 128 px higher and hands over to the base death.
            if(iDeathCounter == 180){
                Game1.AddItem(4, 0, new Vector2((int)spImage.Location.X + (int)spImage.Offset.X + 128, (int)spImage.Location.Y + (int)spImage.Offset.Y + 128));
                Game1.AddEnemy("theBadGuyV3", new Vector2((int)spImage.Location.X + (int)spImage.Offset.X, (int)spImage.Location.Y + (int)spImage.Offset.Y - 128), 0, false);
                base.Die(chester);
            }
        }

        public override void Reset()
        {            
            bInvincible = true;
            ac = 0;
            iActionCounter = 0;
            strState = "Intro";
            iNextAction = 0;
            iDirection = 3;
            bMoving = false;
            bFalling = true;
            // Life starts at zero so that the Intro state refills it from empty.
            iLife = 0;
            spImage.ActiveDist = 0;
            spImage.Active = false;
            Image.FrameLast = 2;
            Image.FrameDelay = 5;
            iDirection = 3;
            iPlatStart = 0;
            iPlatEnd = 0;
            iDeathCounter = 0;
            iLastYell = 10;

            SetSprite("Idle");

            base.Reset();
        }

        /// <summary>
        /// Switches the sprite, state and attack; the charge sound keeps playing until Attacking
        /// stops it on the last frame of the attack, or the boss dies.
        /// </summary>
        public void LaunchAttack(string attack){
            // A name with no case here changes nothing, not even the sprite.
            switch (attack)
            {
                case "ForwardAttack":
                    SetSprite("ChargeForwardAttack");
                    iActionCounter = 0;
                    strState = "Attacking";
                    strAttack = "ForwardAttack";

                    SoundMan.PlaySound(1, "enemy_tbg2Charge");
                    break;
                case "EyeAttack":
                    SetSprite("ChargeEyeAttack");
                    iActionCounter = 0;
                    strState = "Attacking";
                    strAttack = "EyeAttack";

                    SoundMan.PlaySound(1, "enemy_tbg2Charge");
                    break;
            }
        }

        public override void SpecialUpdate(Character chester, GameTime gameTime)
        {
            // Counts every update in every state; LaunchAttack, Idle and Attacking reset it, so
            // attack timings are measured from their own start.
            iActionCounter++;

            // The else-if chain plays at most one yell per update, so a hit that takes life from
            // 60 to 5 plays the four yells over the next four updates.
            if (iLife <= 54 && iLastYell == 100){
                iLastYell = 75;
                SoundMan.PlaySound(1, "enemy_tbg2Yell75");
            } else if(Life <= 36 && iLastYell == 75) { 
                iLastYell = 50;
                SoundMan.PlaySound(1, "enemy_tbg2Yell50");
            } else if (iLife <= 19 && iLastYell == 50){
                iLastYell = 25;
                SoundMan.PlaySound(1, "enemy_tbg2Yell25");
            } else if (iLife <= 8 && iLastYell == 25){
                iLastYell = 10;
                SoundMan.PlaySound(1, "enemy_tbg2Yell10");
            }

            switch (strState)
            {
                // During Intro both run on each update: the boss falls while the bar fills, and
                // landing here does not change the state.
                case "Intro":
                    Fall();
                    FillLife();
                    break;
                case "Idle":
                    Idle(chester);
                    break;
                case "Moving":
                    Move(chester);
                    break;
                case "Attacking":
                    Attacking();
                    break;
                case "Falling":
                    Fall();
                    break;
                // Each update of the death sequence goes through Die, which advances its own
                // counter.
                case "Death":
                    Die(chester);
                    break;
            }

            base.SpecialUpdate(chester, gameTime);
        }

        private void Attacking(){
            switch (strAttack)
            {
                case "ForwardAttack":
                    // Timed from LaunchAttack's reset: launch sprite at 23, bullet at 26, back to
                    // Idle at 31.
                    if (iActionCounter == 23)
                        SetSprite("LaunchForwardAttack");
                    else if (iActionCounter == 26)
                    {
                        // Elsewhere in this class an unflipped sprite goes with leftward movement,
                        // so 3 is passed for it and 1 for a flipped one.
                        if (spImage.Effect == SpriteEffects.None)
                            Game1.AddBullets(false, 30, 3, Image.Location + new Vector2(128, 128), Vector2.Zero, 0);
                        else
                            Game1.AddBullets(false, 30, 1, Image.Location + new Vector2(128, 128), Vector2.Zero, 0);
                            }
                    else if (iActionCounter == 31)
                        {   
                        SoundMan.StopSound("enemy_tbg2Charge");
                        strState = "Idle";
                        SetSprite("Idle");
                        iActionCounter = 0;
                    }
                    break;
                case "EyeAttack":
                    // The eye attack charges longer, with launch at 40, bullet at 45 and idle at
                    // 50, and its bullet starts 28 px higher than the forward one.
                    if (iActionCounter == 40)
                        SetSprite("LaunchEyeAttack");
                    else if (iActionCounter == 45)
                    {
                        if (spImage.Effect == SpriteEffects.None)
                            Game1.AddBullets(false, 31, 3, Image.Location + new Vector2(128, 100), Vector2.Zero, 0);
                        else
                            Game1.AddBullets(false, 31, 1, Image.Location + new Vector2(128, 100), Vector2.Zero, 0);
                    }
                    else if (iActionCounter == 50)
                    {
                        SoundMan.StopSound("enemy_tbg2Charge");
                        strState = "Idle";
                        SetSprite("Idle");
                        iActionCounter = 0;
                    }
                    break;
            }
        }

        private void Fall(){
            if (bFalling){
                // Moves 15 px down on each update, then looks for a landing.
                Image.Location += new Vector2(0, 15);
                CheckPlatforms();
            }
        }

        private void CheckPlatforms()
        {
            for (int i = 0; i < Game1.lstActivePlats.Count; i++)
            {

                Platform p = Game1.lstActivePlats[i];
                // Later platforms are still visited but ignored once bFalling is false, so the
                // first landing in list order sets the bounds.
                if (p.Image.Active && (p.Solid == 1 || p.Solid == 0))
                {
                    Rectangle rPlat = p.Image.BoundBox();
                    // A result of 4 is the case this method treats as landing on top.
                    int iWay = Phys.Collide(Image.BoundBox(), rPlat);

                    if (iWay == 4 && bFalling)
                    {
                        bFalling = false;
                        iPlatStart = (int)(p.Location.X - 5);
                        iPlatEnd = (int)(p.Location.X + p.Size.X + 5);

                        // Snaps the sprite to 174 px above the platform's top.
                        Image.Location = new Vector2(Image.Location.X, p.Location.Y - 174);
                        // A landing mid-fight ends the fall with an impact bullet, while a landing
                        // during Intro leaves the change of state to FillLife.
                        if (strState.Equals("Falling"))
                        {
                            SetSprite("MoveStop");
                            strState = "Idle";

                            Game1.AddBullets(false, 20, 0, Image.Location + new Vector2(128, 100), Vector2.Zero, 0);
                        }
                    }
                }
            }
        }

        private void FillLife()
        {            
            // 72 is a multiple of 4, so from zero the bar reaches exactly 72 in 18 updates, and
            // then the else branch ends the Intro.
            if (Life < iStartLife)
            {
                Life += 4;
                UpdateHealthbar();

                SoundMan.PlaySound(1, "tick", (int)(Image.Location.X + Global.levelOffset.X));
            }
            else
            {
                // Invincibility ends here and Idle takes over from the next update.
                Image.ActiveDist = 1;
                Invincible = false;
                strState = "Idle";
                ac = 0;

                SetSprite("Idle");

                // Starts the yell chain, so the 75 percent yell waits for real damage.
                iLastYell = 100;
            }
        }

        private void SetSprite(string strSet){

            // Every set restarts its animation. Idle and moving use row 0, the forward charge row
            // 1, both launches row 2 (the eye launch on frames 2 to 3) and the eye charge row 3.
            Image.FrameCounter = 0;
            switch (strSet)
            {
                case "Idle":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 1;
                    Image.FrameFirst = 0;
                    Image.FrameLast = 3;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 0;
                    Image.Collide = true;
                    Image.Loop = true;
                    Image.ReverseAnimate = false;
                    break;
                case "Moving":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 1;
                    Image.FrameFirst = 0;
                    Image.FrameLast = 3;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 0;
                    Image.Loop = true;
                    Image.Collide = true;
                    Image.ReverseAnimate = false;
                    break;
                case "ChargeForwardAttack":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 0;
                    Image.FrameFirst = 0;
                    Image.FrameLast = 2;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 1;
                    Image.Loop = true;
                    Image.Collide = true;
                    Image.ReverseAnimate = false;
                    break;
                case "LaunchForwardAttack":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 0;
                    Image.FrameFirst = 0;
                    Image.FrameLast = 1;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 2;
                    Image.Loop = true;
                    Image.Collide = true;
                    Image.ReverseAnimate = false;
                    break;
                case "ChargeEyeAttack":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 0;
                    Image.FrameFirst = 0;
                    Image.FrameLast = 2;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 3;
                    Image.Loop = true;
                    Image.Collide = true;
                    Image.ReverseAnimate = false;
                    break;
                case "LaunchEyeAttack":
                    Image.FrameDelay = 5;
                    Image.CurrentFrame = 2;
                    Image.FrameFirst = 2;
                    Image.FrameLast = 3;
                    Image.RowAnimate = false;
                    Image.CurrentRow = 2;
                    Image.Loop = true;
                    Image.Collide = true;
                    Image.ReverseAnimate = false;
                    break;
            }
        }

        private void Move(Character chester)
        {
            iMovementCounter++;

            // Starting and stopping are exclusive branches; with iActionDelay 0 and the counter
            // reset to 0 by the last stop, a walk starts on the first call and, for a length of
            // 80, stops when the counter reaches 80.
            if (iMovementCounter >= iActionDelay && !bMoving)
            {
                bMoving = true;
                // Picks a length from 65 to 96 updates, since Next(32) adds 0 to 31.
                iMovementLength = iMovementBase + Global.random.Next(iMovementBase / 2);

                // Compares the sprite's horizontal centre with the character's position in level
                // coordinates and walks toward it; CheckTurn can still reverse the boss at a
                // platform edge.
                if (Image.Location.X + Image.FrameWidth / 2 > chester.Image.Location.X - Global.levelOffset.X)
                {
                    iDirection = 3;
                    Image.Speed = new Vector2(-iSpeed, 0);
                    Image.Effect = SpriteEffects.None;
                }
                else
                {
                    iDirection = 1;
                    Image.Speed = new Vector2(iSpeed, 0);
                    Image.Effect = SpriteEffects.FlipHorizontally;
                }
            }
            else if (iMovementCounter >= iMovementLength + iActionDelay)
            {
                bMoving = false;
                Image.Speed = Vector2.Zero;

                strState = "Idle";
                ac = 0;
                iActionCounter = 0;

                FaceCharacter(chester);

                iMovementCounter = 0;
            }

            if (bMoving)
                CheckMovement(chester);
        }

        private void CheckMovement(Character chester)
        {
            CheckTurn();
        }

        private void CheckTurn()
        {
            // Offset from the sprite's left edge to the centred hit box; a 256-wide frame with the
            // 100-wide box gives 78.
            int iOffset = (Image.FrameWidth - Image.CollideWidth) / 2;
            // Turns only when the hit box crosses a bound in the direction of travel, so a boss
            // that has just turned is not flipped back on the next update.
            if (Image.Location.X + iOffset < iPlatStart && iDirection == 3)
            {
                iDirection = 1;
                Image.Speed *= new Vector2(-1, 1);
                Image.Effect = SpriteEffects.FlipHorizontally;
            }
            else if (Image.Location.X + iOffset + Image.CollideWidth > iPlatEnd && iDirection == 1)
            {
                iDirection = 3;
                Image.Speed *= new Vector2(-1, 1);
                Image.Effect = SpriteEffects.None;
            }
        }

        private void Idle(Character chester){
            // Decides whenever ac is a multiple of 50, including 0. Half the time it moves;
            // otherwise it faces the character and picks either attack with even odds, a quarter
            // overall for each.
            if(ac % 50 == 0){

                iActionCounter = 0;

                int i = Global.random.Next(2);

                if (i == 1)
                {
                    FaceCharacter(chester);

                    // Next(2) + 1 gives 1 or 2, and 1 is the eye attack.
                    i = Global.random.Next(2);
                    i++;

                    strState = "Attacking";

                    if (i == 1)
                        LaunchAttack("EyeAttack");
                    else
                        LaunchAttack("ForwardAttack");
                }
                else
                    strState = "Moving";

            }
        }

        private void FaceCharacter(Character chester)
        {

            // Same centre test as Move, but it sets only the facing.
            if (Image.Location.X + Image.FrameWidth / 2 > chester.Image.Location.X - Global.levelOffset.X)
                Image.Effect = SpriteEffects.None;
            else
                Image.Effect = SpriteEffects.FlipHorizontally;

        }

        public override void Draw(SpriteBatch spriteBatch, Color cOverlay)
        {
            base.Draw(spriteBatch, cOverlay);
        }
    }
}
