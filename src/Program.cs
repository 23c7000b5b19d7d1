using System;
using System.IO;

namespace ChesterClean
{
    public static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Data files are read through System.IO as "Content/...", so the game's own folder is
            // the working directory wherever it is started from.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);

            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}

namespace Chester
{
    // The game's earlier namespace; four files still name it in a using line.
}
