/*
 * Sets up a playable character on the shared Character base with its own sprite, movement, sound
 * and ammo settings. Its special attack spawns one bullet, and its level raises how many jumps it
 * may chain.
 */
using System.IO.Compression;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace ChesterClean
{
    public class CharacterBlock : Character
    {
        private bool bTripleJump = false;

        public CharacterBlock(Texture2D t2Texture, int iType)
            : base(t2Texture, 0)
        {
            CharId = iType;
            bstPage = 4;
            t2Texture.Name = "Block";
            strItemId = "Block";
            LevelRow = 6;
            LevelCol = 0;

            JumpForce = 9;
            JumpHeight = 8;
            StepCount = 5;
            StandDelay = 5;
            RunDelay = 3;
            JumpDelay = 5;
            RunFrame = 9;
            MaxFallSpeed = 15;
            StandardBullet = 11;
            
            NameFrame = 3;
            NameRow = 24;
            LifeIcon = 3;
            MaxSpeed = 4f;

            HitSound = "chester_blockHit";

            // The preview's x position steps by 90 per type, so type 2 gives 2*90+75 = 255, with y
            // at -100.
            SelectPrev = new Sprite(t2Texture, new Vector2((iType * 90) + 75, -100), 105, 105, 0, 0, 0.0000011200f);
            SelectPrev.Scrolling = false;

            Image = new Sprite(t2Texture, Vector2.Zero, 105, 105, 0, 0, 0.0025f);
            Image.DepthScroll = false;
            Image.Scrolling = false;
            Image.Collide = true;
            Image.CollideWidth = 40;
            Image.CollideHeight = 65;
            Image.Speed = Vector2.Zero;
            Image.CenterCol = false;
            Image.Origin = new Vector2(00, 15);

            AmmoFill = Color.Yellow;
            UpdateAmmo();
            UpdateAmmoBar();

            // This replaces the 4 set above, so the final top speed is 6.
            MaxSpeed = 6f;
            JumpMax = 1;

            Image.DrawRave = new Color(254, 254, 254);
        }

        public override void SpecialAttack(ContInput contInput)
        {
            // The spawn point is the sprite location made level-relative and shifted by (50, 50).
            // Ammo is charged only when AddBullets reports that a bullet was added.
            if(Game1.AddBullets(true, 33, CurrentLevel, 1, Image.Location-Global.levelOffset+new Vector2(50, 50), Vector2.Zero, ElementType))
            {
                Ammo -= Global.iStyleSpecialCost;
                UpdateAmmo();
            }

            // The base handler runs whether or not the bullet spawned.
            base.SpecialAttack(contInput);
        }

        public override void SetLevel(int lev)
        {
            // Levels 2 to 4 allow two chained jumps and level 5 allows three. Any other level
            // leaves JumpMax as it was, which is 1 after construction.
            if(lev == 2)
                JumpMax = 2;
            else if(lev == 3)
                JumpMax = 2;
            else if(lev == 4)
                JumpMax = 2;
            else if (lev == 5)
                JumpMax = 3;
        }
    }
}
