using UpLive.UI.Constants;
using Xamarin.Forms;

namespace UpLive
{
    /// <summary>
    /// One PromoterLocationData row: the promoter's name.
    /// </summary>
    public class PromoterLocationTemplate : ViewCell
    {
        public PromoterLocationTemplate()
        {
            var label = new Label
            {
                Margin = new Thickness(10, 0),
                TextColor = ColorPalette.RED,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.TextProperty, "Name");

            View = label;
        }
    }
}
