/*
 * Builds the side menu as a red page whose only content is a vertical stack with no spacing,
 * holding a header, body and footer section in that order.
 */
using PclUI.Extensions;
using UpLive.UI.Constants;
using Xamarin.Forms;

namespace UpLive.UI.Pages.Menu
{
    public class MenuPage : ContentPage
    {
        private StackLayout Container;

        public MenuPage()
        {
            Title = "Menu";
            // Must run before the AddChild calls below, because Container is only created there.
            InitContainer();

            Container.AddChild(new MenuPageHeader());
            Container.AddChild(new MenuPageBody());
            Container.AddChild(new MenuPageFooter());
        }

        private void InitContainer()
        {
            BackgroundColor = ColorPalette.RED;

            Container = new StackLayout()
            {
                Margin = new Thickness(0, 20, 0, 5),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            Content = Container;
        }
    }
}
