/*
 * Base for game screens; subclasses override per-frame Update and Draw, which otherwise do
 * nothing.
 */
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    abstract class GameState
    {
        public virtual void Update(ContInput contInput)
        {
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
        }
    }
}
