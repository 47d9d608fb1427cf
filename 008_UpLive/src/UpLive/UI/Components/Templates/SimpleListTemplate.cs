/*
 * A list cell showing one red, vertically centered label bound to a property of its row. The
 * public constructor binds to Item, matching SingleListItem, while subclasses can pass another
 * property name.
 */
using UpLive.UI.Constants;
using Xamarin.Forms;

namespace UpLive.UI.Components.Templates
{
    public class SimpleListTemplate : ViewCell
    {
        static string PROPERTY = "Item";

        public SimpleListTemplate() : this(PROPERTY)
        {
        }

        /// <summary>
        /// One label showing the row's property of that name.
        /// </summary>
        protected SimpleListTemplate(string property)
        {
            var label = new Label
            {
                Margin = new Thickness(10, 0),
                TextColor = ColorPalette.RED,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The path resolves against the cell's BindingContext, so a row lacking that property
            // shows no text.
            label.SetBinding(Label.TextProperty, property);

            View = label;
        }
    }
}
