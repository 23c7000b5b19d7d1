// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices namespace, which MonoGame does not have.
// Only what the game calls: the trial answer behind Game1.bIsTrialMode. There is no store here to
// buy the full game from, so it answers "trial"; only the tests may set it otherwise.

using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("ChesterClean.Tests")]

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static bool IsTrialMode { get; internal set; } = true;
    }
}
