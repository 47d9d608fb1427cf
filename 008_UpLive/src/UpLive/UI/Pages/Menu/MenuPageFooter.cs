/*
 * Shows a fixed bold, white, centered "UpLive!" label with a 10-unit margin on every side.
 */
using Xamarin.Forms;
using UpLive.UI.Constants;

namespace UpLive.UI.Pages.Menu
{
    public class MenuPageFooter : Label
    {
        public MenuPageFooter()
        {
            this.Text = "UpLive!";
            this.Margin = new Thickness(10.0);
            this.FontSize = 20;
            this.TextColor = ColorPalette.WHITE;
            this.FontAttributes = FontAttributes.Bold;
            // End places the label at the bottom only when its parent gives it more height than
            // the text needs.
            this.VerticalOptions = LayoutOptions.End;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.VerticalTextAlignment = TextAlignment.Center;
            this.HorizontalTextAlignment = TextAlignment.Center;
        }
    }
}
