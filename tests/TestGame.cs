using System;
using System.IO;

using Microsoft.Xna.Framework.Graphics;

using Xunit;

// Game1's members are static and there is one GraphicsDevice, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ChesterClean.Tests
{
    /// <summary>
    /// The one Game1 the tests share: started as Program starts it, run for one frame so that
    /// Initialize and LoadContent have run, with saves kept in a fresh temporary folder.
    /// </summary>
    public static class TestGame
    {
        static Game1 game;

        public static string SaveRoot { get; private set; }

        public static Game1 Game
        {
            get
            {
                if (game == null)
                {
                    SaveRoot = Path.Combine(Path.GetTempPath(), "chester-tests-" + Guid.NewGuid().ToString("N"));
                    Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveRoot);
                    Directory.SetCurrentDirectory(AppContext.BaseDirectory);

                    game = new Game1();
                    game.RunOneFrame();
                }
                return game;
            }
        }

        public static GraphicsDevice GraphicsDevice { get { return Game.GraphicsDevice; } }
    }
}
