/*
 * Sets up the Chegami character's stats, sounds, preview sprite and main sprite, and turns attack
 * input into bullet spawns through Game1.AddBullets. Attack fires the standard bullet in a
 * direction code taken from facing and wall sliding, and starts the attack cooldown and animation
 * only when a bullet was created. SpecialAttack fires bullet type 25 with the current level as its
 * subtype, and charges ammo only when that spawn succeeds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    public class CharacterChegami : Character
    {
        int iCharge = 0;

        public CharacterChegami(Texture2D t2Texture, int iType)
            : base(t2Texture, 0)
        {
            CharId = iType;
            bstPage = 5;
            t2Texture.Name = "Chegami";
            strItemId = "Chegami";
            LevelRow = 2;
            LevelCol = 0;
            JumpForce = 10;
            JumpHeight = 12;
            StepCount = 5;
            StandDelay = 5;
            RunDelay = 5;
            JumpDelay = 1;
            RunFrame = 9;
            MaxFallSpeed = 9;
            AttackLoop = true;
            StandardBullet = 6;
            LifeIcon = 11;
            NameFrame = 3;
            NameRow = 21;

            MaxSpeed = 7f;

            // Each type gets its own preview slot 90 apart along X; for example, type 2 sits at x
            // 255. All slots start at y -100.
            SelectPrev = new Sprite(t2Texture, new Vector2(iType * 90 + 75, -100), 105, 105, 0, 0, .00000112f);
            SelectPrev.Scrolling = false;

           
            Image = new Sprite(t2Texture, Vector2.Zero, 105, 105, 0, 0, .0025f);
            Image.DepthScroll = false;
            Image.Scrolling = false;
            Image.Collide = true;
            Image.CollideWidth = 40;
            Image.CollideHeight = 65;
            Image.Speed = Vector2.Zero;
            Image.CenterCol = false;
            Image.Origin = new Vector2(0, 15);

            AmmoFill = new Color(226, 135, 176);

            UpdateAmmo();
            UpdateAmmoBar();

            // This later assignment replaces the 7f set above, so the top speed ends at 6.
            MaxSpeed = 6;

            HitSound = "chegami_hit";
            DeathSound = "chegami_death";
            JumpSound = "chegami_jump";
            JumpDoubleSound = "chegami_jump";

            JumpPitch = -.35f;
            JumpDoublePitch = -.5f;

            Image.DrawRave = new Color(254,254,254);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }

        public override void Attack(ContInput contInput)
        {
            bool bFired = false;
            Vector2 v2LevelOffset = Global.levelOffset;

            // Direction code is 1 when the sprite is unflipped and 3 when it is flipped. During a
            // wall slide it is negated to -1 or -3.
            int iDir;
            if (Image.Effect == SpriteEffects.None)
                iDir = 1;
            else
                iDir = 3;
            if (WallSlide != 0)
                iDir *= -1;

            int iType = 0;
            if (iCharge > 15)
                iType = 1;

            // The bullet spawns 25 pixels right of the sprite's location, with the level offset
            // subtracted. The bool result says whether a bullet was created, and only true starts
            // the cooldown and animation below.
            bFired = Game1.AddBullets(true, StandardBullet, iType, iDir, new Vector2(Image.Location.X + 25 - v2LevelOffset.X, Image.Location.Y - v2LevelOffset.Y), Vector2.Zero, ElementType);

            if (bFired)
            {
                // Resets the cooldown to its full limit.
                AttackCounter = AttackLimit;
                Attacked = true;

                // Looping attacks push the frame counter to 999 and use animation 26. Other
                // attacks restart at frame 0 with counter 1 and use animation 15.
                if (AttackLoop)
                {
                    Image.FrameCounter = 999;
                    AttackAnim = 26;
                }
                else
                {
                    Image.FrameCounter = 1;
                    Image.CurrentFrame = 0;
                    AttackAnim = 15;
                }
            }
            else
                Attacked = false;
        }

        public override void SpecialAttack(ContInput contInput)
        {
            bool bAttack = false;
            if (Image.Effect == SpriteEffects.None)
                bAttack = Game1.AddBullets(true, 25, CurrentLevel, 1,
                    Image.Location - Global.levelOffset, Vector2.Zero, ElementType);
            else
                bAttack = Game1.AddBullets(true, 25, CurrentLevel, 3,
                    Image.Location - Global.levelOffset, Vector2.Zero, ElementType);

            // Ammo is reduced by the style cost only for a bullet that was actually spawned. The
            // base special attack runs either way.
            if (bAttack)
            {
                Ammo -= Global.iStyleSpecialCost;
                UpdateAmmo();
            }

            base.SpecialAttack(contInput);
        }




    }
}
