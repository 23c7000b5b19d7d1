/*
 * Provides a menu entry that sets the game difficulty and, while highlighted, draws a comparison
 * chart of what that difficulty changes. Activate plays a cue for the chosen level, stores it
 * through Global.SetDifficulty and moves the menu state back to menu 1 with the first item active.
 * Draw prints a fixed template with blank lines, then lays coloured words over the blanks. The
 * overlays line up with the template only through leading spaces and paired newlines.
 */
using System.Text;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace ChesterClean
{
    class MenuItemDifficulty : MenuItem
    {
        /// <summary>
        /// Difficulty this entry selects; values 0 to 3 have sounds and chart text, and other
        /// values get neither.
        /// </summary>
        private int iDifficulty;

        public MenuItemDifficulty(StringBuilder sbName, int iDifficulty)
            : base(-1, sbName, new StringBuilder())
        {
            this.iDifficulty = iDifficulty;
        }

        public override void Activate(ContInput contInput)
        {
            // Values outside 0..3 play no sound, but the difficulty is still stored below.
            switch(iDifficulty) 
            {
                case 0:
                    SoundMan.PlaySound(1, "sound_difEasy");
                    break;
                case 1:
                    SoundMan.PlaySound(1, "sound_difMedium");
                    break;
                case 2:
                    SoundMan.PlaySound(1, "sound_difHard");
                    break;
                case 3:
                    SoundMan.PlaySound(1, "sound_difD");
                    break;
            }

            // The menu state is changed before the base activation runs.
            GameStateMenu.ActiveMenu = 1;
            Global.SetDifficulty(iDifficulty);
            Menu.ActiveItem = 0;
            base.Activate(contInput);
        }

        public override void Draw(SpriteBatch spriteBatch, int iNumber, bool bSelected)
        { 
            if(bSelected)
            {
                // The description shows the difficulty now in force, not this entry's own value;
                // if Global.iDifficulty is outside 0..3, the previous text stays.
                if (Global.iDifficulty == 0)
                    sbDesc = new StringBuilder("Current Difficulty: EASY");
                else
                    if (Global.iDifficulty == 1)
                        sbDesc = new StringBuilder("Current Difficulty: MEDIUM");
                    else
                        if (Global.iDifficulty == 2)
                            sbDesc = new StringBuilder("Current Difficulty: HARD");
                        else
                            if (Global.iDifficulty == 3)
                                sbDesc = new StringBuilder("Current Difficulty: D:"); 

                ContentMan.DrawString(spriteBatch, ContentMan.getFont(0), sbDesc, new Vector2(275, 125), Color.White, Color.Black, 0.8f);

                // Each "\n\n" starts a new chart row: enemy damage, your damage, enemy attack
                // rate, enemy move rate, bullets, experience, and checkpoints as row 6.
                ContentMan.DrawString(spriteBatch, ContentMan.getFont(0),
                    new StringBuilder("-Enemies do ___________ damage\n\n" 
                    + "-Your attacks do ___________ damage\n\n-Enemies attack at a ____________ rate\n\n"
                    + "-Enemies move at a ____________ rate\n\n-Your bullets ______________________________________\n\n" 
                    + "-Enemies are worth ___________ experience\n\n-Checkpoints ____________"),
                    new Vector2(450, 220),
                    Color.White, Color.Black, 0.8f);

                // Overlays are drawn at Y 217, three pixels above the template's 220, so the words
                // sit on the underscores. Editing the template wording means re-counting the
                // spaces and newlines here.
                switch (iDifficulty)
                {
                    case 0:
                        ContentMan.DrawString(spriteBatch, ContentMan.getFont(0),
                        new StringBuilder("                           LESS\n\n                                    EXTRA\n\n"
                        + "                                           SLOWER\n\n                                         SLOWER\n\n" +
                        "                            DESTROY ENEMY BULLETS" + "\n\n\n\n                             ENABLED"),
                        new Vector2(450, 217),
                        Color.Green, Color.Black, 0.8f);

                    // Ten newlines skip five rows and land on the experience row, so that one
                    // value can be drawn in its own colour.
                    ContentMan.DrawString(spriteBatch, ContentMan.getFont(0), new StringBuilder("\n\n\n\n\n\n\n\n\n\n                                          LESS"),
                        new Vector2(450, 217), Color.Red, Color.Black, 0.8f);
                    break;
                    case 1:
                        ContentMan.DrawString(spriteBatch, ContentMan.getFont(0),
                            new StringBuilder("                           NORMAL\n\n                                    NORMAL\n\n"
                        + "                                           REGULAR\n\n                                         REGULAR\n\n" +
                        "                            PASS THROUGH ENEMY BULLETS\n\n                                          NORMAL"),
                            new Vector2(450, 217),
                            Color.Yellow, Color.Black, 0.8f);

                    // Twelve newlines reach the checkpoints row, which is drawn green for this
                    // difficulty.
                    ContentMan.DrawString(spriteBatch, ContentMan.getFont(0), new StringBuilder("\n\n\n\n\n\n\n\n\n\n\n\n                             ENABLED"),
                        new Vector2(450, 217), Color.Green, Color.Black, 0.8f);
                    break;
                    case 2:
                        ContentMan.DrawString(spriteBatch, ContentMan.getFont(0),
                        new StringBuilder("                           EXTRA\n\n                                    LESS\n\n"
                        + "                                           FASTER\n\n                                         FASTER\n\n" +
                        "                            ARE DESTROYED BY ENEMY BULLETS" + "\n\n"),
                        new Vector2(450, 217),
                        Color.Red, Color.Black, 0.8f);

                    // The second overlay covers both the experience and the checkpoint rows,
                    // because the first overlay stops after the bullets row.
                    ContentMan.DrawString(spriteBatch, ContentMan.getFont(0), new StringBuilder("\n\n\n\n\n\n\n\n\n\n                                          EXTRA\n\n"+
                        "                             ENABLED"),
                        new Vector2(450, 217), Color.Green, Color.Black, 0.8f);
                    break;
                    case 3:
                        ContentMan.DrawString(spriteBatch, ContentMan.getFont(0),
                        new StringBuilder("                           EXTRA-ER\n\n                                    LESS-ER\n\n"
                        + "                                           FASTER-ER\n\n                                         FASTER-ER\n\n" +
                        "                            ARE DESTROYED BY ENEMY BULLETS" + "\n\n\n\n                             DISABLED"),
                        new Vector2(450, 217),
                        Color.Red, Color.Black, 0.8f);

                    // In this case the first overlay already filled the checkpoint row with
                    // DISABLED in red, so only the experience row is left for this overlay.
                    ContentMan.DrawString(spriteBatch, ContentMan.getFont(0), new StringBuilder("\n\n\n\n\n\n\n\n\n\n                                          EXTRA-ER\n\n"),
                        new Vector2(450, 217), Color.Green, Color.Black, 0.8f);
                    break;
                }
            }

            // The base draw runs after the chart, whether or not the entry is selected.
            base.Draw(spriteBatch, iNumber, bSelected);
        }
    }
}
