/*
 * Holds the app's base colors, and init sets two of them as UiButton's default text and background
 * colors.
 */
using ValmeNia;
using Xamarin.Forms;

namespace UpLive.UI
{
    public static class UiColorPallete
    {
        public static Color WHITE = Color.White;
        public static Color BLACK = Color.Black;
        public static Color RED = Color.FromHex("#BA2A40");

        /// <summary>
        /// Color is a struct, so UiButton gets copies; reassigning WHITE or RED after init leaves
        /// those defaults unchanged.
        /// </summary>
        public static void init()
        {
            UiButton.textDefault = WHITE;
            UiButton.backgroundDefault = RED;
        }
    }
}
