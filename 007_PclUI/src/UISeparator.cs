/*
 * Creates a horizontally stretching BoxView of the given color and height, used as a divider line.
 */
using Xamarin.Forms;

namespace PclUI
{
    public static class UISeparator
    {
        public static BoxView Horizontal(Color color, int height = 1)
        {
            return new BoxView()
            {
                HeightRequest = height,
                BackgroundColor = color,

                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }
    }
}
