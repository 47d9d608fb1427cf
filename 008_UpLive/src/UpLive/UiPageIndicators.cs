/*
 * Builds an indicators menu page: a red header label beside a horizontal row of coloured buttons,
 * one per production report. Each button passes its own caption to a handler, which pushes the
 * matching report page through UiPageManager with that caption as its title. The supervisor report
 * button is added only for users whose permission is Manager. The header label is created by init
 * before the layout that holds it is assembled.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using ValmeNia;

using UpLive.Business.Core.Login;
using UpLive.Mvc;
using UpLive.UI;
using UpLive.Util;
using UpLive.Util.DataState;
using UpLive.UI.Pages.Indicators;

namespace UpLive
{
    public class UiPageIndicators : ContentPage
    {
        /// <summary>
        /// Handler type for the menu buttons; it receives the caption of the button that was
        /// tapped.
        /// </summary>
        private delegate Task ClickAction(string title);

        /// <summary>
        /// Set by init and placed first in the page content; it must be assigned before Content is
        /// built.
        /// </summary>
        private Label lblTitle;

        public UiPageIndicators()
        {
            Title = "UpLive!";
            UiNavigationPage.clearBackText(this);

            // Has to run before the Content initializer below, or that layout would get a null
            // lblTitle as its first child.
            init();

            var topContent = new StackLayout
            {
                Padding = new Thickness(15),
                Children = 
                {
                    createButton("MoM", Color.Teal, async (title) => await showProductionMoM(title)),
                    createButton("Produção Mensal", Color.Gray, async (title) => await showProductionPerMonth(title)),
                    createButton("Produção Por Promotor", Color.Silver, async (title) => await showProductionPerPromoter(title)),
                },
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The permission is read once, at construction, so a change to it later does not add
            // or remove this button.
            if (Behaviour.User.BehaviourUser.permission == LoginController.Permissions.Manager)
                topContent.Children.Add(createButton("Produção Por Supervisor", Color.Silver, async (title) => await showProductionPerSupervisor(title)));

            Content = new StackLayout
            {
                Padding = new Thickness(0),
                Children =
                {
                    lblTitle,
                    topContent
                },
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }

        private void init()
        {
            lblTitle = new Label
            {
                Text = "Indicadores",
                TextColor = UiColorPallete.WHITE,
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = UiColorPallete.RED,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
        }

        /// <summary>
        /// The Command captures title, so tapping a "MoM" button calls the action with "MoM", and
        /// that becomes the pushed page's title.
        /// </summary>
        private Button createButton(string title, Color color, ClickAction actionCommand)
        {
            return new Button
            {
                Text = title,
                Command = new Command(async () => await actionCommand(title)),
                FontSize = 22,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = color,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }

        /// <summary>
        /// Each show method creates a new report page per tap, so tapping twice pushes two pages.
        /// </summary>
        private async Task showProductionMoM(string title)
        {
            await UiPageManager.push(new UIPageIndicatorsMoM(title));
        }
        private async Task showProductionPerMonth(string title)
        {
            await UiPageManager.push(new UIPageIndicatorsProductionPerMonth(title));
        }
        private async Task showProductionPerPromoter(string title)
        {
            await UiPageManager.push(new UIPageIndicatorsProductionPerPromoter(title));
        }
        private async Task showProductionPerSupervisor(string title)
        {
            await UiPageManager.push(new UIPageIndicatorsProductionPerSupervisor(title));
        }
    }

}
