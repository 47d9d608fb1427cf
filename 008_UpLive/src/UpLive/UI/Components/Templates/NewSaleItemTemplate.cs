using UpLive.UI.Constants;
using Xamarin.Forms;

namespace UpLive
{
    /// <summary>
    /// One queued sal_sale row: its line number as "(ddd) number".
    /// </summary>
    public class NewSaleItemTemplate : ViewCell
    {
        public NewSaleItemTemplate()
        {
            var label = new Label
            {
                Margin = new Thickness(10, 0),
                TextColor = ColorPalette.RED,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.TextProperty, "GetNumber");

            View = label;
        }
    }
}
