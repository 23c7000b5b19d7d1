/*
 * Sets up one playable character's animation, movement, collision and ammo values in the
 * constructor, then refreshes the ammo display. Its special attack spawns bullet type 31 at the
 * character's level near the sprite and charges ammo only when that spawn succeeds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace ChesterClean
{
    public class CharacterChesty : Character
    {
        private int iCharge = 0;
        public CharacterChesty(Texture2D t2Texture, int iType)
            : base(t2Texture, 0)
        {
            // The base constructor receives 0, and the real type is stored in CharId here.
            CharId = iType;
            bstPage = 6;

            t2Texture.Name = "Chesty";
            strItemId = "Chesty";

            LevelRow = 7;
            LevelCol = 0;
            JumpForce = 10;
            JumpHeight = 12;
            StepCount = 5;

            StandDelay = 5;
            RunDelay = 4;
            JumpDelay = 5;
            RunFrame = 9;
            AttackLoop = false;

            StandardBullet = 7;
            LifeIcon = 8;
            NameFrame = 3;
            NameRow = 22;

            MaxSpeed = 5;

            HitSound = "chester_normHit";

            // Selection preview placed along X by type: type 2 sits at x = 2 * 90 + 75 = 255,
            // starting above the screen at y = -100.
            SelectPrev = new Sprite(t2Texture,
                                                        new Vector2(iType * 90 + 75, -100),
                                                        105, 105, 0, 0,
                                                        .00000112f);
            SelectPrev.Scrolling = false;

            Image = new Sprite(t2Texture,
                                    Vector2.Zero,
                                    105, 105, 0, 0,
                                    .0025f);
            Image.DepthScroll = false;
            Image.Scrolling = false;
            Image.Collide = true;
            Image.CollideWidth = 40;
            Image.CollideHeight = 65;
            Image.Speed = Vector2.Zero;
            Image.CenterCol = false;

            Image.Origin = new Vector2(0, 15);

            AmmoFill = Color.Yellow;
            // Called after AmmoFill is set, so both ammo refreshes use the yellow fill.
            UpdateAmmo();
            UpdateAmmoBar();

            // This later assignment leaves MaxSpeed at 6.
            MaxSpeed = 6;
            Image.DrawRave = new Color(254,254,254);
        }
        public override void SpecialAttack(ContInput contInput)
        {
            // Ammo is charged only when AddBullets reports success. The spawn point subtracts
            // Global.levelOffset from the sprite location and adds (65, 50).
            if (Game1.AddBullets(true, 31, CurrentLevel, 1,
                Image.Location - Global.levelOffset +
                new Vector2(65, 50), Vector2.Zero, ElementType))
            {
                Ammo -= Global.iStyleSpecialCost;
                UpdateAmmo();
            }
            // The base special attack runs whether or not the spawn succeeded.
            base.SpecialAttack(contInput);
        }
    }
}
