/*
 * Builds a Label styled as a button, with white centred text on red, filling its space in both
 * directions. A negative heightRequest, including the default -1, gives a height of 40; zero or
 * more is used as given.
 */
using UpLive.UI.Constants;
using Xamarin.Forms;

namespace UpLive
{
    public static class DefaultButton
    {
        public static Label GetLabelButton(string label, int heightRequest = -1)
        {
            return new Label
            {
                Text = label,
                TextColor = ColorPalette.WHITE,
                HeightRequest = heightRequest < 0 ? 40 : heightRequest,
                BackgroundColor = ColorPalette.RED,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
        }
    }
}
