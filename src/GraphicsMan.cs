/*
 * Keeps the back buffer in line with the display settings and computes the scale that fits a
 * 1280x720 layout into it. UpdateGraphics reads the fullscreen flag from Global.dictSettings[0]
 * and the resolution pair from Global.dictSettings[3], then applies whatever changed. It then
 * recomputes fRenderScale and calls the bloom's SetRenderTarget last, once the buffer size is
 * settled.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework.Input;

namespace ChesterClean {
    public static class GraphicsMan {
        public static float fRenderScale = 1f;

        public static void SetRenderScale() {
            float screenHeight = Game1.graphics.PreferredBackBufferHeight;
            float screenWidth = Game1.graphics.PreferredBackBufferWidth;

            // Screens taller than 16:9 scale by width and others by height; for example, 1280x1024
            // gives 1.0 and 1920x1080 gives 1.5.
            if ((screenHeight / screenWidth) > 0.5625f)
                fRenderScale = screenWidth / 1280f;
            else
                fRenderScale = screenHeight / 720f;
        }

        public static void ToggleFullscreen() {
            int x;
            int y;


            // Leaving fullscreen applies the saved resolution; entering it uses 1280x720.
            if (Game1.graphics.IsFullScreen) {
                KeyValuePair<int, int> resolution = (KeyValuePair<int, int>)Global.dictSettings[3].GetValue();
                x = resolution.Key;
                y = resolution.Value;
            } else {
                x = 1280;
                y = 720;
            }

            Game1.graphics.PreferredBackBufferWidth = x;
            Game1.graphics.PreferredBackBufferHeight = y;
            Game1.graphics.ToggleFullScreen();
        }

        public static void UpdateGraphics() {
            int x;
            int y;

            // True when the current mode differs from the saved fullscreen setting.
            bool bToggleFullscreen = (Game1.graphics.IsFullScreen != (bool)Global.dictSettings[0].GetValue());

            KeyValuePair<int,int> resolution = (KeyValuePair<int, int>)Global.dictSettings[3].GetValue();
            x = resolution.Key;
            y = resolution.Value;

            if (!bToggleFullscreen && Game1.graphics.PreferredBackBufferWidth == x && Game1.graphics.PreferredBackBufferHeight == y)
                return;

            // A resolution change on its own is not applied while fullscreen.
            if (!bToggleFullscreen && Game1.graphics.IsFullScreen)
                return;

            Game1.graphics.PreferredBackBufferWidth = x;
            Game1.graphics.PreferredBackBufferHeight = y;


            if (bToggleFullscreen)
                ToggleFullscreen();
            else
                ResetResolution();

            SetRenderScale();

            ResetResolution();

            SetRenderScale();

            Game1.bloom.SetRenderTarget();
        }

        public static void ResetResolution() {
            // Toggling twice applies the preferred size. While windowed in between, the size is
            // forced to 1280x720.
            Game1.graphics.ToggleFullScreen();
            if (!Game1.graphics.IsFullScreen) {
                Game1.graphics.PreferredBackBufferWidth = 1280;
                Game1.graphics.PreferredBackBufferHeight = 720;
            }
            Game1.graphics.ToggleFullScreen();
        }

    }
}
