/*
 * Extension methods that give a UINavigationPage its default styling. DefaultIndicator sets the
 * colours of the loading indicator and the page background. DefaultNavigation builds the
 * navigation bar, wires the back and menu buttons to UIActions, and can add a "Nova Venda" label
 * that starts a new sale when tapped.
 */
namespace UpLive.UI.Extensions
{
    using System;
    using Actions;
    using Constants;
    using PclUI.Extensions;
    using PclUI.Pages.Navigation;
    using Xamarin.Forms;

    public static class Extensions
    {
        #region Page

        public static void DefaultIndicator(this UINavigationPage page, Color? foregroundColor = null, Color? backgroundColor = null, Color? pageBackground = null)
        {
            // Any colour left null falls back to the palette: a white indicator background, a red
            // foreground and a red page background.
            page.IndicatorBackgroundColor = backgroundColor ?? ColorPalette.WHITE;
            page.IndicatorForegroundColor = foregroundColor ?? ColorPalette.RED;
            // The indicator colours are assigned before InitIndicator runs.
            page.InitIndicator();

            page.Grid.BackgroundColor = pageBackground ?? ColorPalette.RED;
        }

        public static void DefaultNavigation(this UINavigationPage page, bool hasBack = true, bool addNewSaleButton = true)
        {
            // A null page is ignored instead of throwing.
            if (page == null)
                return;

            page.InitNavigation(page.Title, hasBack, "back", "menu", string.Empty, 20, ColorPalette.WHITE, ColorPalette.RED, ColorPalette.GRAY);

            if (page.NavigationBar?.LeftIcon != null)
                page.NavigationBar.LeftIcon.TintColor = ColorPalette.WHITE;

            // The back handler is attached only when a back button was requested. The menu handler
            // below is always attached.
            if (hasBack)
                page.NavigationBar.OnBackButtonClicked += UIActions.Back;

            page.NavigationBar.OnMenuButtonClicked += UIActions.Menu;

            if (addNewSaleButton)
                AddNewSaleButton(page);
        }

        private static void AddNewSaleButton(UINavigationPage page)
        {
            var label = new Label
            {
                Text = "Nova Venda",
                TextColor = ColorPalette.WHITE,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };

            // Two tap handlers are registered: the first plays the highlight and the second starts
            // a new sale.
            label.AddTapHandler(new Command(async () =>
                                            {
                                                await label.ClickHighlight();
                                            }), 1);

            label.AddTapHandler(new Command(async () =>
                                            {
                                                await UIActions.NewSale();
                                            }), 1);

            page.NavigationBar.AddChild(label, 1, 3);
        }
        
        #endregion
    }
}
