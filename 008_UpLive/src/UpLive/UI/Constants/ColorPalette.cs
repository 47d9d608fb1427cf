
/*
 * Shared colours: two custom hex shades plus three built-in colours, used as the defaults for
 * navigation and page styling.
 */
namespace UpLive.UI.Constants
{
    using Xamarin.Forms;

    public static class ColorPalette
    {
        public static Color RED = Color.FromHex("#B22A3E");
        public static Color BLUE = Color.FromHex("#3577E0");

        public static Color GRAY = Color.Gray;
        public static Color WHITE = Color.White;
        public static Color BLACK = Color.Black;
    }
}
