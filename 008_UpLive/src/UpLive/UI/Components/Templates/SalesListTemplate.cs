using UpLive.Entities.List;
using UpLive.UI.Constants;
using Xamarin.Forms;

namespace UpLive.UI.Components.Templates
{
    /// <summary>
    /// One ListItem row of a sales level: its title followed by its count, "name (count)".
    /// </summary>
    public class SalesListTemplate : ViewCell
    {
        public SalesListTemplate()
        {
            var label = new Label
            {
                Margin = new Thickness(10, 0),
                TextColor = ColorPalette.RED,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.TextProperty, new MultiBinding
            {
                Bindings = { new Binding(ListItem.PROPERTY_TITLE), new Binding(ListItem.PROPERTY_AMOUNT) },
                StringFormat = "{0} ({1})"
            });

            View = label;
        }
    }
}
