// Stand-in for the bloom post-process (XNA's BloomComponent and BloomSettings). Its shaders need
// Windows' effect compiler, so this stand-in renders the scene to its own target and draws that
// target to the screen unchanged; Settings only remembers which preset is chosen.

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChesterClean
{
    /// <summary>
    /// A named bloom preset; one for each style id 0..7.
    /// </summary>
    public class BloomSettings
    {
        public readonly string Name;

        public BloomSettings(string name)
        {
            Name = name;
        }

        public static BloomSettings[] PresetSettings =
        {
            new BloomSettings("Norm"),
            new BloomSettings("Sketch"),
            new BloomSettings("Bit"),
            new BloomSettings("Lcd"),
            new BloomSettings("Block"),
            new BloomSettings("Blue"),
            new BloomSettings("Sprk"),
            new BloomSettings("End"),
        };
    }

    public class BloomComponent : DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        RenderTarget2D sceneRenderTarget;

        public BloomSettings Settings { get; set; }

        public BloomComponent(Game game)
            : base(game)
        {
            Settings = BloomSettings.PresetSettings[0];
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            SetRenderTarget();
        }

        protected override void UnloadContent()
        {
            if (sceneRenderTarget != null)
                sceneRenderTarget.Dispose();
        }

        /// <summary>
        /// Recreates the scene target at the back buffer's current size.
        /// </summary>
        public void SetRenderTarget()
        {
            PresentationParameters pp = GraphicsDevice.PresentationParameters;

            if (sceneRenderTarget != null)
                sceneRenderTarget.Dispose();
            sceneRenderTarget = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight, false, pp.BackBufferFormat, pp.DepthStencilFormat);
        }

        /// <summary>
        /// Call before drawing the scene, so it lands in the bloom's target.
        /// </summary>
        public void BeginDraw()
        {
            if (Visible)
                GraphicsDevice.SetRenderTarget(sceneRenderTarget);
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(null);
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque);
            spriteBatch.Draw(sceneRenderTarget, Vector2.Zero, Color.White);
            spriteBatch.End();
        }
    }
}
