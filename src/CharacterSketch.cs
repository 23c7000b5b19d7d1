/*
 * Sets up a playable character with its own frame layout, movement tuning and ammo colour, and
 * overrides its attacks. Attack turns the left stick or the pressed direction keys into an aim
 * vector and asks Game1.AddBullets for bullet type 29. Only if a bullet was added does it reset
 * the attack timer and pick an animation. SpecialAttack spawns type 30, charges ammo only on
 * success, and then hands on to the base class.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    public class CharacterSketch : Character
    {
        int iCharge = 0;

        public CharacterSketch(Texture2D t2Texture, int iType) :
            base(t2Texture, 0)
        {
            CharId = iType;
            bstPage = 1;
            t2Texture.Name = "Sketch";
            strItemId = "Sketch";

            LevelRow = 5;
            LevelCol = 0;

            JumpForce = 9;
            JumpHeight = 13;
            StepCount = 5;
            StandDelay = 5;
            RunDelay = 3;
            JumpDelay = 5;
            RunFrame = 9;
            MaxFallSpeed = 15;
            StandardBullet = 12;
            LifeIcon = 1;
            NameFrame = 3;
            NameRow = 23;
            MaxSpeed = 5f;

            HitSound = "chester_normHit";

            // Preview sprites are spaced 90 pixels apart by type, starting at x 75; for example,
            // type 2 sits at 255.
            SelectPrev = new Sprite(t2Texture, new Vector2((iType * 90) + 75, -100f), 105, 105, 0, 0, 0.00000112f);
            SelectPrev.Scrolling = false;

            Image = new Sprite(t2Texture, Vector2.Zero, 105, 105, 0, 0, 0.0025f);
            Image.DepthScroll = false;
            Image.Scrolling = false;
            Image.Collide = true;
            Image.CollideWidth = 40;
            Image.CollideHeight = 65;
            Image.Speed = Vector2.Zero;
            Image.CenterCol = false;
            Image.Origin = new Vector2(0f, 15f);

            AmmoFill = Color.Yellow;
            UpdateAmmo();
            UpdateAmmoBar();

            // This later assignment is the value in effect, replacing the 5 set above.
            MaxSpeed = 6f;
            Image.DrawRave = new Color(254, 254, 254);

        }

        public override void Attack(ContInput contInput)
        {
            bool bAttack = false;
            Vector2 cameraPos = Global.levelOffset;
            Vector2 vecDir = Vector2.Zero;

            // controller
            if (contInput.GamepadState.ThumbSticks.Left.X != 0 || contInput.GamepadState.ThumbSticks.Left.Y != 0)
            {
                // Stick Y is inverted because screen Y grows downward. Normalizing gives unit
                // length, so a half-pushed stick aims the same way as a full push.
                vecDir = contInput.GamepadState.ThumbSticks.Left * new Vector2(1f, -1f);
                vecDir.Normalize();
            }
            // keyboard
            else
            {
                if (contInput.PressDir("Up", true) && contInput.PressDir("Left", true))
                    vecDir = new Vector2(-0.75f, -0.75f);
                else if (contInput.PressDir("Up", true) && contInput.PressDir("Right", true))
                    vecDir = new Vector2(0.75f, -0.75f);
                else if (contInput.PressDir("Down", true) && contInput.PressDir("Right", true))
                    vecDir = new Vector2(0.75f, 0.75f);
                else if (contInput.PressDir("Down", true) && contInput.PressDir("Left", true))
                    vecDir = new Vector2(-0.75f, 0.75f);
                else if (contInput.PressDir("Up", true))
                    vecDir = new Vector2(0f, -1f);
                else if (contInput.PressDir("Down", true))
                    vecDir = new Vector2(0f, 1f);
                else if (contInput.PressDir("Left", true))
                    vecDir = new Vector2(-1f, 0f);
                else if (contInput.PressDir("Right", true))
                    vecDir = new Vector2(1f, 0f);
                else if (Image.Effect == SpriteEffects.None)
                    vecDir = new Vector2(1f, 0f);
                else
                    vecDir = new Vector2(-1f, 0);
            }

            // The spawn point is 80 pixels right of and 58 pixels below the sprite's location,
            // converted to screen space by subtracting the camera offset.
            bAttack = Game1.AddBullets(true, 29, CurrentLevel, 3, new Vector2(Image.Location.X + 80F - cameraPos.X, Image.Location.Y - cameraPos.Y + 58), vecDir, ElementType);

            if (bAttack)
            {
                AttackCounter = AttackLimit;
                Attacked = true;

                // Looping attacks jump FrameCounter to 999 and use animation 26. Other attacks
                // restart at frame 0 with animation 15.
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
            Vector2 cameraPos = Global.levelOffset;

            if (Game1.AddBullets(true, 30, CurrentLevel, 1, new Vector2(Image.Location.X + 80F - cameraPos.X, Image.Location.Y - cameraPos.Y + 58), Vector2.Zero, ElementType))
            {
                // The cost is paid only after the bullet was actually added; the base call runs
                // either way.
                Ammo -= Global.iStyleSpecialCost;
                UpdateAmmo();
            }

            base.SpecialAttack(contInput);
        }


    }
}
