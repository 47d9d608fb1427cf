/*
 * Builds the menu's header as a vertical stack: the logged-in user's name in bold, the role in
 * italics below it, and a one-unit white line at the bottom. Both texts are read from
 * LoginController once, in the constructor, so a header built before login, or kept across a user
 * change, shows stale values.
 */
using PclUI;
using PclUI.Extensions;
using UpLive.Business.Core.Login;
using UpLive.UI.Constants;
using Xamarin.Forms;

namespace UpLive.UI.Pages.Menu
{
    public class MenuPageHeader : StackLayout
    {
        public Label Name;
        public Label Role;
        public BoxView Separator;

        /// <summary>
        /// The layout properties are set before the children are added.
        /// </summary>
        public MenuPageHeader()
        {
            InitDefinitions();
            InitComponents();
        }

        private void InitDefinitions()
        {
            Orientation = StackOrientation.Vertical;
            VerticalOptions = LayoutOptions.Start;
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        private void InitComponents()
        {
            Name = new Label
            {
                Text = LoginController.Name,
                Margin = new Thickness(10, 0),
                FontSize = 16,
                TextColor = ColorPalette.WHITE,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
            };

            // The larger margin than Name's sets the role slightly further in than the name.
            Role = new Label
            {
                Text = LoginController.Role,
                Margin = new Thickness(15, 0),
                FontSize = 14,
                TextColor = ColorPalette.WHITE,
                FontAttributes = FontAttributes.Italic,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
            };

            Separator = UISeparator.Horizontal(ColorPalette.WHITE, 1);

            // The order of these calls sets the top-to-bottom order inside the vertical stack.
            this.AddChild(Name);
            this.AddChild(Role);
            this.AddChild(Separator);
        }
    }
}
