using UpLive.UI.Constants;
using Xamarin.Forms;

namespace UpLive.UI.Components.Templates
{
    public class SimpleListTemplate : ViewCell
    {
        /// <summary>
        /// Named "Item" like the SingleListItem property.
        /// </summary>
        static string PROPERTY = "Item";

        public SimpleListTemplate()
        {
            var label = new Label
            {
                Margin = new Thickness(10, 0),
                TextColor = ColorPalette.RED,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.TextProperty, PROPERTY);

            View = label;
        }
    }
}
