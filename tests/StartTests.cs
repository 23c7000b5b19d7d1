/*
 * Checks that the shared game, after its first frame, starts on the title screen in trial mode
 * with a map loaded.
 */
using Xunit;

namespace ChesterClean.Tests
{
    public class StartTests
    {
        [Fact]
        public void GameStartsOnTheTitleScreen()
        {
            // Reading Game starts the shared game on first use; the asserts then read Game1's
            // static fields.
            Game1 game = TestGame.Game;

            Assert.Equal(Game1.GameState.PressStart, Game1.currentState);
            Assert.True(Game1.bIsTrialMode);
            Assert.NotNull(Game1.mapMain);
        }
    }
}
