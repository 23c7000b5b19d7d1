/*
 * Draws the pop-up named by strPopup on top of the current frame, with one case per pop-up name.
 * Several cases work in two phases keyed on bLoading. While the flag is set, the first call adds
 * click regions to lstMouseClicks and loads the needed texture, then clears the flag and returns
 * without drawing, so the pop-up first appears on the next call. Many other cases draw at once
 * from a shared texture field inside a try, and when that Draw throws they load the texture so a
 * later frame can succeed. The fields t2Quit, t2Popup, t2Comic, iDisplayCredits and bLoading are
 * shared between cases, so what one pop-up loads or sets can be what another draws or reads. All
 * drawing goes through this.spriteBatch, which must already be between Begin and End, as
 * SpriteBatch requires.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ChesterClean
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Returns nothing. Its only effects are draw calls queued on spriteBatch and changes to
        /// the shared fields and to lstMouseClicks. Each case returns once it has been handled, so
        /// no case falls through into another.
        /// </summary>
        private void DrawPopup()
        {
            // The match is exact and case-sensitive, as C# string switches are. A null or unknown
            // name reaches the default case.
            switch (strPopup)
            {
                // The setup branch adds the two answer regions and loads the panel. The drawing
                // branch renders only the two key names and the panel.
                case "quitMap":
                    if (bLoading)
                    {
                        // The region is 679 to 794 wide and 260 to 285 high (115 by 25). It holds the
                        // bound "B" key name drawn at x 682. The id 9 is what a click in it reports.
                        lstMouseClicks.Add(new MouseClick(new Rectangle(679, 260, 115, 25), 9, 0));
                        // The region is 552 to 642 wide and 260 to 285 high. It contains
                        // the bound "A" key name drawn at x 554. SaveQuit sets this map prompt
                        // apart from the game prompt, which uses QuitGameCancel and QuitGame there.
                        lstMouseClicks.Add(new MouseClick(new Rectangle(552, 260, 90, 25), MouseClickAction.SaveQuit, 0));
                        // Both quit prompts load this same asset into t2Quit. ContentManager
                        // returns its cached instance when the same asset name is loaded again, so
                        // switching between the prompts does not reload it.
                        t2Quit = base.Content.Load<Texture2D>("menu//quit");
                        // Clearing the flag here moves the pop-up into its drawing branch. If it
                        // stayed set, every call would add another pair of regions to
                        // lstMouseClicks.
                        bLoading = false;
                        // Returning here means nothing of the prompt is drawn on the setup frame.
                        return;
                    }
                    // BoundKeys holds the key as a Keys value, and ToString shows the enum name, for
                    // example Keys.Escape shows as "Escape". The positions must stay inside the click
                    // regions added during setup.
                    this.spriteBatch.DrawString(fontBig, contInput.BoundKeys["A"].ToString(), new Vector2(554f, 260f), Color.Black, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    // Same style as the "A" label, placed 128 pixels further right (682 minus
                    // 554), over the region that starts at 679.
                    this.spriteBatch.DrawString(fontBig, contInput.BoundKeys["B"].ToString(), new Vector2(682f, 260f), Color.Black, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                    // Draws the 512 by 256 top-left part of the quit texture at
                    // 384,118, so it covers x 384 to 896 and y 118 to 374. The key names at y 260
                    // fall inside it. The panel uses layer depth 1E-08, while the key text uses 0.
                    // Which one ends up on top depends on the sort mode given to the sprite
                    // batch's Begin.
                    this.spriteBatch.Draw(t2Quit, new Vector2(384f, 118f), new Rectangle(0, 0, 512, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    // The prompt has no timer or input handling here; it stays on screen for as
                    // long as strPopup keeps this name.
                    return;

                // Same layout, regions and texture as the map prompt. Only the actions reported by
                // the two regions and the text scale differ.
                case "quitGame":
                    if (bLoading)
                    {
                        // Region over the "B" label. A click in it reports QuitGameCancel.
                        lstMouseClicks.Add(new MouseClick(new Rectangle(679, 260, 115, 25), MouseClickAction.QuitGameCancel, 0));
                        // Region over the "A" label. A click in it reports QuitGame.
                        lstMouseClicks.Add(new MouseClick(new Rectangle(552, 260, 90, 25), MouseClickAction.QuitGame, 0));
                        // Same asset as quitMap, so t2Quit holds the same texture whichever prompt
                        // ran setup.
                        t2Quit = base.Content.Load<Texture2D>("menu//quit");
                        bLoading = false;
                        return;
                    }
                    // Scale 0.55 here, against 0.5 in the map prompt, makes the key names ten
                    // percent larger (0.55 / 0.5 = 1.1) from the same anchor. Long key names grow
                    // to the right, while the click regions keep their widths of 90 and 115.
                    this.spriteBatch.DrawString(fontBig, contInput.BoundKeys["A"].ToString(), new Vector2(554f, 260f), Color.Black, 0f, Vector2.Zero, 0.55f, SpriteEffects.None, 0f);
                    this.spriteBatch.DrawString(fontBig, contInput.BoundKeys["B"].ToString(), new Vector2(682f, 260f), Color.Black, 0f, Vector2.Zero, 0.55f, SpriteEffects.None, 0f);
                    // Same 512 by 256 slice, position and depth as the map prompt's panel.
                    this.spriteBatch.Draw(t2Quit, new Vector2(384f, 118f), new Rectangle(0, 0, 512, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    return;

                // This case has no setup branch and adds no click regions. It only draws the quit
                // panel, and it loads t2Quit itself when that Draw throws.
                case "newComic":
                    try
                    {
                        // Draws from t2Quit, which is filled either by a quit prompt's setup or by
                        // the catch below.
                        this.spriteBatch.Draw(t2Quit, new Vector2(384f, 118f), new Rectangle(0, 0, 512, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    }
                    catch
                    {
                        // Runs when the Draw above throws, for example while t2Quit is still null,
                        // which SpriteBatch.Draw rejects. The load lets the next frame's Draw
                        // succeed. Nothing is drawn on the frame that failed.
                        t2Quit = base.Content.Load<Texture2D>("menu//quit");
                        // Clears the flag on this path, as the setup branches do.
                        bLoading = false;
                    }
                    return;

                // The setup branch plays the open sound and returns without drawing the bestiary.
                case "bestiary":
                    if (bLoading)
                    {
                        SoundMan.PlaySound(1, "sound_bstOpen");
                        bLoading = true;
                        return;
                    }
                    // All bestiary drawing is handed to bst, which receives this frame's sprite
                    // batch.
                    bst.Draw(this.spriteBatch);
                    return;

                // Same pattern as the bestiary: setup plays the same open sound, and later calls
                // hand drawing to shop.
                case "shop":
                    if (bLoading)
                    {
                        SoundMan.PlaySound(1, "sound_bstOpen");
                        bLoading = true;
                        return;
                    }
                    // The shop draws itself with the shared sprite batch.
                    shop.Draw(this.spriteBatch);
                    return;

                // Setup loads the comic page selected by iDisplayCredits, so that field must hold
                // the wanted page number before this pop-up opens.
                case "comic":
                    if (bLoading)
                    {
                        // The number is appended to the asset name, so a value of 3 loads
                        // "Story//Comic_3". The credits case reads the same field to choose its
                        // page.
                        t2Comic = base.Content.Load<Texture2D>("Story//Comic_" + iDisplayCredits);
                        bLoading = false;
                        return;
                    }
                    // Drawn at 129,104 at the texture's own size, with no source rectangle, tint
                    // or depth, so the whole page appears.
                    this.spriteBatch.Draw(t2Comic, new Vector2(129f, 104f), Color.White);
                    return;

                case "credits":
                    // Setup for the credits. Both click regions are added once and load the large
                    // panel into t2Popup. Later pop-ups may draw that same texture.
                    if (bLoading)
                    {
                        // Full-screen region of 1280 by 720 with id 9. It overlaps the page-turn
                        // region added next. Which one wins where they overlap is decided by the code
                        // that reads lstMouseClicks.
                        lstMouseClicks.Add(new MouseClick(new Rectangle(0, 0, 1280, 720), 9, 0));
                        // Page-turn region from x 878 to 1063 and y 532 to 557 (185 by 25). It sits
                        // on the page-switch label drawn at 880,530.
                        lstMouseClicks.Add(new MouseClick(new Rectangle(878, 532, 185, 25), MouseClickAction.CreditsPage, 0));
                        this.t2Popup = base.Content.Load<Texture2D>("Map//popupLarge");
                        // Clearing the flag moves the credits into the drawing branch and stops
                        // the two regions from being added again.
                        bLoading = false;
                        // Nothing is drawn on the setup frame.
                        return;
                    }
                    // The 1024 by 512 panel covers x 128 to 1152 and y 128 to 640. The 180,180,180
                    // tint scales every channel to about 0.7 (180 / 255), which darkens the panel
                    // behind the text. Its depth of 1E-08 is larger than the text depths of 1E-09
                    // and 1.1E-09.
                    this.spriteBatch.Draw(this.t2Popup, new Vector2(128f, 128f), new Rectangle(0, 0, 1024, 512), new Color(180, 180, 180), 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    // Footer line shown on both credit pages. This white copy at 600,570 is the
                    // fill. The eight black copies that follow sit one pixel away in each
                    // direction and form an outline at depth 1.1E-09, just above the fill's 1E-09.
                    // Which of the two ends up in front depends on the batch's sort mode.
                    this.spriteBatch.DrawString(fontUnlockBody, "A Sample Studio Game // sample-games.example", new Vector2(600f, 570f), Color.White, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 1E-09f);
                    // The outline offsets cover every pair of x 599 to 601 and y 569 to 571 except
                    // the centre 600,570, which the white fill uses.
                    this.spriteBatch.DrawString(fontUnlockBody, "A Sample Studio Game // sample-games.example", new Vector2(599f, 569f), Color.Black, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 1.1E-09f);
                    this.spriteBatch.DrawString(fontUnlockBody, "A Sample Studio Game // sample-games.example", new Vector2(600f, 569f), Color.Black, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 1.1E-09f);
                    this.spriteBatch.DrawString(fontUnlockBody, "A Sample Studio Game // sample-games.example", new Vector2(601f, 569f), Color.Black, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 1.1E-09f);
                    this.spriteBatch.DrawString(fontUnlockBody, "A Sample Studio Game // sample-games.example", new Vector2(599f, 571f), Color.Black, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 1.1E-09f);
                    this.spriteBatch.DrawString(fontUnlockBody, "A Sample Studio Game // sample-games.example", new Vector2(600f, 571f), Color.Black, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 1.1E-09f);
                    this.spriteBatch.DrawString(fontUnlockBody, "A Sample Studio Game // sample-games.example", new Vector2(601f, 571f), Color.Black, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 1.1E-09f);
                    this.spriteBatch.DrawString(fontUnlockBody, "A Sample Studio Game // sample-games.example", new Vector2(599f, 570f), Color.Black, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 1.1E-09f);
                    this.spriteBatch.DrawString(fontUnlockBody, "A Sample Studio Game // sample-games.example", new Vector2(601f, 570f), Color.Black, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 1.1E-09f);
                    // Only pages 0 and 1 have content. Any other value leaves just the panel and
                    // the footer on screen.
                    switch (iDisplayCredits)
                    {
                        // Page 0 lists the credits and ends with the page-turn label that sits on
                        // the CreditsPage click region.
                        case 0:
                            // Heading in 234,118,118 with an outline built from the eight
                            // offsets around 220,200.
                            this.spriteBatch.DrawString(this.fontUnlockHead, "THE CREDITS!", new Vector2(220f, 200f), new Color(234, 118, 118), 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                            this.spriteBatch.DrawString(this.fontUnlockHead, "THE CREDITS!", new Vector2(219f, 199f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(this.fontUnlockHead, "THE CREDITS!", new Vector2(220f, 199f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(this.fontUnlockHead, "THE CREDITS!", new Vector2(221f, 199f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(this.fontUnlockHead, "THE CREDITS!", new Vector2(219f, 200f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(this.fontUnlockHead, "THE CREDITS!", new Vector2(221f, 200f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(this.fontUnlockHead, "THE CREDITS!", new Vector2(219f, 201f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(this.fontUnlockHead, "THE CREDITS!", new Vector2(220f, 201f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(this.fontUnlockHead, "THE CREDITS!", new Vector2(221f, 201f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            // Role heading in 129,192,220, outlined like the title.
                            this.spriteBatch.DrawString(fontUnlockBody, "Music/Sound FX", new Vector2(250f, 270f), new Color(129, 192, 220), 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "Music/Sound FX", new Vector2(249f, 269f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "Music/Sound FX", new Vector2(250f, 269f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "Music/Sound FX", new Vector2(251f, 269f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "Music/Sound FX", new Vector2(249f, 271f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "Music/Sound FX", new Vector2(250f, 271f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "Music/Sound FX", new Vector2(251f, 271f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "Music/Sound FX", new Vector2(249f, 270f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "Music/Sound FX", new Vector2(251f, 270f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            // Name lines use a light grey fill placed 30 pixels right of and 30
                            // pixels below their heading (250,270 to 280,300), with the same
                            // eight-copy black outline.
                            this.spriteBatch.DrawString(fontUnlockBody, "-Alex Doe ( @AlexDoe )", new Vector2(280f, 300f), new Color(233, 234, 235), 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "-Alex Doe ( @AlexDoe )", new Vector2(279f, 299f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "-Alex Doe ( @AlexDoe )", new Vector2(280f, 299f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "-Alex Doe ( @AlexDoe )", new Vector2(281f, 299f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "-Alex Doe ( @AlexDoe )", new Vector2(279f, 301f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "-Alex Doe ( @AlexDoe )", new Vector2(280f, 301f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "-Alex Doe ( @AlexDoe )", new Vector2(281f, 301f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "-Alex Doe ( @AlexDoe )", new Vector2(279f, 300f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "-Alex Doe ( @AlexDoe )", new Vector2(281f, 300f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            // Second role heading, 100 pixels below the first (270 to 370), filled
                            // in yellow 237,236,154 and outlined the same way.
                            this.spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(250f, 370f), new Color(237, 236, 154), 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(249f, 369f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(250f, 369f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(251f, 369f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(249f, 371f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(250f, 371f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(251f, 371f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(249f, 370f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(251f, 370f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "Everything Else", new Vector2(250f, 370f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            // Second name line, again offset 30,30 from its heading at 250,370, in
                            // the same light grey.
                            this.spriteBatch.DrawString(fontUnlockBody, "-Jamie Roe ( @JamieRoe )", new Vector2(280f, 400f), new Color(233, 234, 235), 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "-Jamie Roe ( @JamieRoe )", new Vector2(279f, 399f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "-Jamie Roe ( @JamieRoe )", new Vector2(280f, 399f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "-Jamie Roe ( @JamieRoe )", new Vector2(281f, 399f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "-Jamie Roe ( @JamieRoe )", new Vector2(279f, 401f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "-Jamie Roe ( @JamieRoe )", new Vector2(280f, 401f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "-Jamie Roe ( @JamieRoe )", new Vector2(281f, 401f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "-Jamie Roe ( @JamieRoe )", new Vector2(279f, 400f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, "-Jamie Roe ( @JamieRoe )", new Vector2(281f, 400f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            // Drawn at scale 0.7 in plain black with no outline, unlike the text
                            // above. The CreditsPage region starting at 878,532 lies over it, so a
                            // click on the label reports that action.
                            this.spriteBatch.DrawString(fontUnlockBody, ">Special Thanks>", new Vector2(880f, 530f), Color.Black, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 1E-09f);
                            break;

                        // Page 1 keeps the label at the same position with the arrows reversed, so
                        // the single CreditsPage region serves both directions.
                        case 1:
                            this.spriteBatch.DrawString(fontUnlockBody, "< < <Credits< < <", new Vector2(880f, 530f), Color.Black, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 1E-09f);
                            // Title at the same spot, in the same font and colour as the page 0
                            // title, outlined with the same eight offsets.
                            this.spriteBatch.DrawString(this.fontUnlockHead, "SUpER SPECIAL THANKS!", new Vector2(220f, 200f), new Color(234, 118, 118), 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                            this.spriteBatch.DrawString(this.fontUnlockHead, "SUpER SPECIAL THANKS!", new Vector2(219f, 199f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(this.fontUnlockHead, "SUpER SPECIAL THANKS!", new Vector2(220f, 199f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(this.fontUnlockHead, "SUpER SPECIAL THANKS!", new Vector2(221f, 199f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(this.fontUnlockHead, "SUpER SPECIAL THANKS!", new Vector2(219f, 200f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(this.fontUnlockHead, "SUpER SPECIAL THANKS!", new Vector2(221f, 200f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(this.fontUnlockHead, "SUpER SPECIAL THANKS!", new Vector2(219f, 201f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(this.fontUnlockHead, "SUpER SPECIAL THANKS!", new Vector2(220f, 201f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(this.fontUnlockHead, "SUpER SPECIAL THANKS!", new Vector2(221f, 201f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1.1E-09f);
                            // The embedded newlines split the list into four lines. SpriteFont
                            // text rendering starts a new line at each \n, using the font's line
                            // spacing, so the block needs no separate positions per line.
                            System.Text.StringBuilder builder = new System.Text.StringBuilder("Pat Example, Chris Sample, Robin Tester, Casey Demo, Morgan Placeholder, \nTaylor Fictional, Jordan Mock, Riley Stub, Drew Dummy, \nAvery Sample, Quinn Example, Sky Tester, Rowan Demo, \nSam Placeholder, Kit Fictional, Lee Mock");
                            // Drawn in white at 195,250 and scale 0.75. The black copies below
                            // form a one-pixel outline around the whole multi-line block.
                            this.spriteBatch.DrawString(fontUnlockBody, builder, new Vector2(195f, 250f), new Color(255, 255, 255), 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 1E-09f);
                            // The outline copies cover every pair of x 194 to 196 and y 249 to 251
                            // except the centre 195,250.
                            this.spriteBatch.DrawString(fontUnlockBody, builder, new Vector2(196f, 249f), new Color(0, 0, 0), 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, builder, new Vector2(195f, 249f), new Color(0, 0, 0), 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, builder, new Vector2(194f, 249f), new Color(0, 0, 0), 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, builder, new Vector2(196f, 251f), new Color(0, 0, 0), 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, builder, new Vector2(195f, 251f), new Color(0, 0, 0), 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, builder, new Vector2(194f, 251f), new Color(0, 0, 0), 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, builder, new Vector2(196f, 250f), new Color(0, 0, 0), 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 1.1E-09f);
                            this.spriteBatch.DrawString(fontUnlockBody, builder, new Vector2(194f, 250f), new Color(0, 0, 0), 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 1.1E-09f);
                            break;
                    }
                    // Both credit pages return here once drawing is done.
                    return;

                // Draws a thin panel from whatever t2Popup currently holds, then two text lines.
                // The shop panel is loaded into t2Popup only when that Draw throws.
                case "buyChar":
                    try
                    {
                        // Thin panel of 1024 by 256 at 129,250, covering y 250 to
                        // 506. The two text lines at y 335 and 390 sit inside it.
                        this.spriteBatch.Draw(this.t2Popup, new Vector2(129f, 250f), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    }
                    catch (Exception)
                    {
                        // The 512 by 128 top-left part of t2LoadingSm, drawn at 340,300 with depth
                        // 0. It takes the panel's place on the frame where the panel failed.
                        this.spriteBatch.Draw(this.t2LoadingSm, new Vector2(340f, 300f), new Rectangle(0, 0, 512, 128), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                        // Storing the loaded texture in t2Popup lets the next frame's Draw inside
                        // the try succeed.
                        this.t2Popup = base.Content.Load<Texture2D>("Story//Shop//shopPopup");
                    }
                    // The two text lines are drawn even on the frame that failed, at depth 1E-09,
                    // across the area of the loading image.
                    this.spriteBatch.DrawString(fontBig, "You have enough stamps to unlock a new character!", new Vector2(230f, 335f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                    // Prompt at 575,390 with scale 0.8, on the right side of the panel, which
                    // spans x 129 to 1153.
                    this.spriteBatch.DrawString(fontBig, "Press ~, 'A'-KEY, or Click to open the shop", new Vector2(575f, 390f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                // First of five explanation pop-ups. It is the only one of the five with the try
                // and loader, so it is the one that fills t2Popup when no texture is loaded.
                case "spaceExplain1":
                    try
                    {
                        // Same thin 1024 by 256 panel at 129,250 as buyChar.
                        this.spriteBatch.Draw(this.t2Popup, new Vector2(129f, 250f), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    }
                    catch (Exception)
                    {
                        // Same loading image, position and depth as the buyChar fallback.
                        this.spriteBatch.Draw(this.t2LoadingSm, new Vector2(340f, 300f), new Rectangle(0, 0, 512, 128), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                        // Loads the same shop panel as buyChar and the unlock pop-ups, so once it
                        // is loaded they all draw one texture.
                        this.t2Popup = base.Content.Load<Texture2D>("Story//Shop//shopPopup");
                    }
                    // Message at 200,335 with scale 0.9. The prompt that follows sits at 650,390
                    // with scale 0.8. Every thin-panel pop-up after this uses these two positions
                    // and scales.
                    this.spriteBatch.DrawString(fontBig, "Welcome to spaaaaace!!", new Vector2(200f, 335f), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(650f, 390f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                case "spaceExplain2":
                    // There is no try here. The case needs t2Popup to hold a texture already, and
                    // a throw from this Draw is not handled in this method.
                    this.spriteBatch.Draw(this.t2Popup, new Vector2(129f, 250f), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    this.spriteBatch.DrawString(fontBig, "You can tackle the following worlds in any order you desire.", new Vector2(200f, 335f), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(650f, 390f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                case "spaceExplain3":
                    // Same thin panel, text positions and need for a loaded t2Popup as the
                    // previous step.
                    this.spriteBatch.Draw(this.t2Popup, new Vector2(129f, 250f), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    this.spriteBatch.DrawString(fontBig, "Each has a difficulty rating though, might be best to go in order.", new Vector2(200f, 335f), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(650f, 390f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                case "spaceExplain4":
                    // Same layout again; only the message line changes.
                    this.spriteBatch.Draw(this.t2Popup, new Vector2(129f, 250f), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    this.spriteBatch.DrawString(fontBig, "Once you beat a world you will be able to use that style on any level!", new Vector2(200f, 335f), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(650f, 390f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                case "spaceExplain5":
                    // Last of the five explanation steps, with the same panel and positions.
                    this.spriteBatch.Draw(this.t2Popup, new Vector2(129f, 250f), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    this.spriteBatch.DrawString(fontBig, "Have fun; don't forget to buy new characters from the shop to help out!", new Vector2(200f, 335f), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(650f, 390f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                // Large-panel layout: the full 1024 by 512 panel at 128,128, untinted, unlike the
                // grey-tinted credits panel.
                case "welcome1.1":
                    try
                    {
                        this.spriteBatch.Draw(this.t2Popup, new Vector2(128f, 128f), new Rectangle(0, 0, 1024, 512), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    }
                    catch (Exception)
                    {
                        // Same loading image as the thin pop-ups, drawn over the middle of where
                        // the large panel would be.
                        this.spriteBatch.Draw(this.t2LoadingSm, new Vector2(340f, 300f), new Rectangle(0, 0, 512, 128), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                        // Falls back to the large panel asset used by the credits, not the shop
                        // panel used by the thin pop-ups.
                        this.t2Popup = base.Content.Load<Texture2D>("Map//popupLarge");
                    }
                    // Title in fontHuge at 220,170, about 42 pixels below the panel's top edge at
                    // 128.
                    this.spriteBatch.DrawString(this.fontHuge, "Welcome to Chester 1.1!", new Vector2(220f, 170f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                    // Body lines start at x 225 and are 40 pixels apart (270, 310), with a
                    // 60-pixel step (310 to 370) between paragraphs.
                    this.spriteBatch.DrawString(fontBig, "The game has seen a large number of improvemenets I'm", new Vector2(225f, 270f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "sure you'll (hopefully) notice while playing.", new Vector2(225f, 310f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Styles now affect gameplay, characters and enemies have", new Vector2(225f, 370f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "elements, collect a number of new items, unlock everything", new Vector2(225f, 410f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "in whatever order you like using the Stamp Shop,", new Vector2(225f, 450f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "explore new and redesigned levels, and much more.", new Vector2(225f, 490f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                    // Prompt at 825,560 with scale 0.8, in the lower right inside the panel, which
                    // ends at x 1152 and y 640.
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(825f, 560f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                // Second welcome page, with the same panel, title, fallback and prompt position as
                // the first.
                case "welcome1.1p2":
                    try
                    {
                        this.spriteBatch.Draw(this.t2Popup, new Vector2(128f, 128f), new Rectangle(0, 0, 1024, 512), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    }
                    catch (Exception)
                    {
                        this.spriteBatch.Draw(this.t2LoadingSm, new Vector2(340f, 300f), new Rectangle(0, 0, 512, 128), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                        this.t2Popup = base.Content.Load<Texture2D>("Map//popupLarge");
                    }
                    this.spriteBatch.DrawString(this.fontHuge, "Welcome to Chester 1.1!", new Vector2(220f, 170f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                    // Lines step by 40 from 270 to 350, then by 60 to 410 where the next paragraph
                    // starts.
                    this.spriteBatch.DrawString(fontBig, "Unfortunately with the drastic changes to the layout", new Vector2(225f, 270f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "of the levels and worlds only your stamps and character", new Vector2(225f, 310f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "experience have carried over.", new Vector2(225f, 350f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "To make up for your lost data I've given you some extra", new Vector2(225f, 410f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Stamps and experience for all Characters.", new Vector2(225f, 450f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(825f, 560f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                // Same large-panel layout and fallback as the welcome pages.
                case "styles":
                    try
                    {
                        this.spriteBatch.Draw(this.t2Popup, new Vector2(128f, 128f), new Rectangle(0, 0, 1024, 512), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    }
                    catch (Exception)
                    {
                        this.spriteBatch.Draw(this.t2LoadingSm, new Vector2(340f, 300f), new Rectangle(0, 0, 512, 128), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                        this.t2Popup = base.Content.Load<Texture2D>("Map//popupLarge");
                    }
                    // Title in fontHuge at 220,170, the same place as the welcome titles.
                    this.spriteBatch.DrawString(this.fontHuge, "You've unlocked a new STYLE!", new Vector2(220f, 170f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "-You can now use this style on every level of Chester!", new Vector2(225f, 280f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "-Each style provides a unique gameplay benefit", new Vector2(225f, 350f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                    // A detail line under the one above, indented 10 pixels (235 against 225) and
                    // drawn at scale 0.8.
                    this.spriteBatch.DrawString(fontBig, "(Weaker enemies, slower platforms, cheaper specials, and many more!)", new Vector2(235f, 390f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "-Scroll between your available styles using", new Vector2(225f, 450f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                    // Also indented to x 235, as the continuation of the line at y 450.
                    this.spriteBatch.DrawString(fontBig, "the Left and Right bumpers", new Vector2(235f, 490f), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(825f, 560f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                // Unlock pop-ups come in pairs: one case names the style, and its "p2" case states
                // the effect. Each uses the thin panel with the same fallback loader as buyChar.
                case "unlockStyle1":
                    try
                    {
                        this.spriteBatch.Draw(this.t2Popup, new Vector2(129f, 250f), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    }
                    catch (Exception)
                    {
                        this.spriteBatch.Draw(this.t2LoadingSm, new Vector2(340f, 300f), new Rectangle(0, 0, 512, 128), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                        this.t2Popup = base.Content.Load<Texture2D>("Story//Shop//shopPopup");
                    }
                    // Message and prompt positions match the thin-panel layout of the explanation
                    // pop-ups.
                    this.spriteBatch.DrawString(fontBig, "You've unlocked the SKETCH style for use on all levels!", new Vector2(200f, 335f), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(650f, 390f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                // Effect page for the first pair, with the same panel, loader and positions.
                case "unlockStyle1p2":
                    try
                    {
                        this.spriteBatch.Draw(this.t2Popup, new Vector2(129f, 250f), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    }
                    catch (Exception)
                    {
                        this.spriteBatch.Draw(this.t2LoadingSm, new Vector2(340f, 300f), new Rectangle(0, 0, 512, 128), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                        this.t2Popup = base.Content.Load<Texture2D>("Story//Shop//shopPopup");
                    }
                    this.spriteBatch.DrawString(fontBig, "The SKETCH style slows down enemy firing rates.", new Vector2(200f, 335f), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(650f, 390f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                // Second pair, built the same way as the first. Only the message line differs.
                case "unlockStyle2":
                    try
                    {
                        this.spriteBatch.Draw(this.t2Popup, new Vector2(129f, 250f), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    }
                    catch (Exception)
                    {
                        this.spriteBatch.Draw(this.t2LoadingSm, new Vector2(340f, 300f), new Rectangle(0, 0, 512, 128), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                        this.t2Popup = base.Content.Load<Texture2D>("Story//Shop//shopPopup");
                    }
                    this.spriteBatch.DrawString(fontBig, "You've unlocked the BIT style for use on all levels!", new Vector2(200f, 335f), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(650f, 390f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                // Effect page for the second pair.
                case "unlockStyle2p2":
                    try
                    {
                        this.spriteBatch.Draw(this.t2Popup, new Vector2(129f, 250f), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    }
                    catch (Exception)
                    {
                        this.spriteBatch.Draw(this.t2LoadingSm, new Vector2(340f, 300f), new Rectangle(0, 0, 512, 128), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                        this.t2Popup = base.Content.Load<Texture2D>("Story//Shop//shopPopup");
                    }
                    this.spriteBatch.DrawString(fontBig, "The BIT style slows down enemy movement.", new Vector2(200f, 335f), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(650f, 390f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                // Third pair, with the same panel and fallback.
                case "unlockStyle3":
                    try
                    {
                        this.spriteBatch.Draw(this.t2Popup, new Vector2(129f, 250f), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    }
                    catch (Exception)
                    {
                        this.spriteBatch.Draw(this.t2LoadingSm, new Vector2(340f, 300f), new Rectangle(0, 0, 512, 128), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                        this.t2Popup = base.Content.Load<Texture2D>("Story//Shop//shopPopup");
                    }
                    this.spriteBatch.DrawString(fontBig, "You've unlocked the L.C.D. style for use on all levels!", new Vector2(200f, 335f), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(650f, 390f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                // Effect page for the third pair.
                case "unlockStyle3p2":
                    try
                    {
                        this.spriteBatch.Draw(this.t2Popup, new Vector2(129f, 250f), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    }
                    catch (Exception)
                    {
                        this.spriteBatch.Draw(this.t2LoadingSm, new Vector2(340f, 300f), new Rectangle(0, 0, 512, 128), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                        this.t2Popup = base.Content.Load<Texture2D>("Story//Shop//shopPopup");
                    }
                    this.spriteBatch.DrawString(fontBig, "The L.C.D. style slows down platform movement.", new Vector2(200f, 335f), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(650f, 390f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                // Fourth pair, with the same panel and fallback.
                case "unlockStyle4":
                    try
                    {
                        this.spriteBatch.Draw(this.t2Popup, new Vector2(129f, 250f), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    }
                    catch (Exception)
                    {
                        this.spriteBatch.Draw(this.t2LoadingSm, new Vector2(340f, 300f), new Rectangle(0, 0, 512, 128), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                        this.t2Popup = base.Content.Load<Texture2D>("Story//Shop//shopPopup");
                    }
                    this.spriteBatch.DrawString(fontBig, "You've unlocked the BLOCK style for use on all levels!", new Vector2(200f, 335f), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(650f, 390f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                // Effect page for the fourth pair.
                case "unlockStyle4p2":
                    try
                    {
                        this.spriteBatch.Draw(this.t2Popup, new Vector2(129f, 250f), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    }
                    catch (Exception)
                    {
                        this.spriteBatch.Draw(this.t2LoadingSm, new Vector2(340f, 300f), new Rectangle(0, 0, 512, 128), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                        this.t2Popup = base.Content.Load<Texture2D>("Story//Shop//shopPopup");
                    }
                    this.spriteBatch.DrawString(fontBig, "The BLOCK style reduces falling speeds.", new Vector2(200f, 335f), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(650f, 390f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                // Fifth pair, with the same panel and fallback.
                case "unlockStyle5":
                    try
                    {
                        this.spriteBatch.Draw(this.t2Popup, new Vector2(129f, 250f), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    }
                    catch (Exception)
                    {
                        this.spriteBatch.Draw(this.t2LoadingSm, new Vector2(340f, 300f), new Rectangle(0, 0, 512, 128), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                        this.t2Popup = base.Content.Load<Texture2D>("Story//Shop//shopPopup");
                    }
                    this.spriteBatch.DrawString(fontBig, "You've unlocked the Blueprint style for use on all levels!", new Vector2(200f, 335f), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(650f, 390f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                // Effect page for the fifth pair.
                case "unlockStyle5p2":
                    try
                    {
                        this.spriteBatch.Draw(this.t2Popup, new Vector2(129f, 250f), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    }
                    catch (Exception)
                    {
                        this.spriteBatch.Draw(this.t2LoadingSm, new Vector2(340f, 300f), new Rectangle(0, 0, 512, 128), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                        this.t2Popup = base.Content.Load<Texture2D>("Story//Shop//shopPopup");
                    }
                    this.spriteBatch.DrawString(fontBig, "The Blueprint style increases rare enemy drops!", new Vector2(200f, 335f), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(650f, 390f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                // This pair follows the same thin-panel layout and loader as the others.
                case "unlockStyle7":
                    try
                    {
                        this.spriteBatch.Draw(this.t2Popup, new Vector2(129f, 250f), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    }
                    catch (Exception)
                    {
                        this.spriteBatch.Draw(this.t2LoadingSm, new Vector2(340f, 300f), new Rectangle(0, 0, 512, 128), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                        this.t2Popup = base.Content.Load<Texture2D>("Story//Shop//shopPopup");
                    }
                    this.spriteBatch.DrawString(fontBig, "You've unlocked The End style for use on all levels!", new Vector2(200f, 335f), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(650f, 390f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                // Effect page for this pair.
                case "unlockStyle7p2":
                    try
                    {
                        this.spriteBatch.Draw(this.t2Popup, new Vector2(129f, 250f), new Rectangle(0, 0, 1024, 256), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1E-08f);
                    }
                    catch (Exception)
                    {
                        this.spriteBatch.Draw(this.t2LoadingSm, new Vector2(340f, 300f), new Rectangle(0, 0, 512, 128), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                        this.t2Popup = base.Content.Load<Texture2D>("Story//Shop//shopPopup");
                    }
                    // The message does not name a style; the unlockStyle7 case is the one that
                    // names it.
                    this.spriteBatch.DrawString(fontBig, "Enemies are slightly faster but give bonus exp!", new Vector2(200f, 335f), Color.Black, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 1E-09f);
                    this.spriteBatch.DrawString(fontBig, "Press _, X, or Click to Continue", new Vector2(650f, 390f), Color.Black, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1E-09f);
                    return;

                // Any other name, including null, draws nothing and adds no click regions.
                default:
                    return;
            }
        }
    }
}
