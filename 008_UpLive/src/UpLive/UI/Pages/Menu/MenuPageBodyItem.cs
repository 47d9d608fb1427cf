/*
 * Draws one tappable menu row: a horizontal row holding an 8-unit highlight bar and a title label,
 * optionally followed by a 1-unit white separator. A tap runs the supplied command, then plays the
 * label and bar highlight animations together, and hides the master page menu only after both
 * finish. The constructor must build Content before InitHighlight and InitLabel, because both add
 * their views into it.
 */
using System;
using System.Threading.Tasks;
using PclUI;
using PclUI.Extensions;
using Xamarin.Forms;
using UpLive.UI.Constants;
using UpLive.UI.Extensions;
using PclUI.Managers.Pages;

namespace UpLive.UI.Pages.Menu
{
    public class MenuPageBodyItem : StackLayout
    {
        private Label Title;
        private Command Command;
        private BoxView Highlight;
        private StackLayout Content;

        public MenuPageBodyItem(Command command, string title, bool hasSeparator = true)
        {
            this.Command = command;

            this.InitDefinitions();
            this.InitContent();
            this.InitHighlight();
            this.InitLabel(title);

            if (hasSeparator)
                this.AddChild(UISeparator.Horizontal(ColorPalette.WHITE, 1), -1);
        }

        private async Task ClickAction()
        {
            // Execute does not wait for an async command, so navigation started by the command
            // runs alongside the highlight; a null command simply skips this step.
            if (this.Command != null)
                this.Command.Execute(null);

            await this.Select();
            UIPageManager.HideMasterPageMenu();
        }

        private void InitDefinitions()
        {
            this.AddTapHandler(new Command(async () => { await this.ClickAction(); }), 1);

            this.Spacing = 0;
            this.Orientation = StackOrientation.Vertical;
            // Start keeps each row at its natural height, so rows stack from the top of the menu
            // body instead of stretching to fill it.
            this.VerticalOptions = LayoutOptions.Start;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        private void InitContent()
        {
            this.Content = new StackLayout()
            {
                Spacing = 10,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            this.AddChild(this.Content, -1);
        }

        private void InitHighlight()
        {
            this.Highlight = new BoxView()
            {
                Color = ColorPalette.WHITE,
                WidthRequest = 8,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };
            this.Content.AddChild(this.Highlight, -1);
        }

        private void InitLabel(string title)
        {
            this.Title = new Label()
            {
                Text = title,
                TextColor = ColorPalette.WHITE,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            this.Content.AddChild(this.Title, -1);
        }

        public async Task Select()
        {
            // Both animations start at once, and the returned task completes only when the slower
            // one finishes.
            await Task.WhenAll(
                this.Title.ClickHighlight(),
                this.Highlight.ClickHighlightOnView()
            );
        }
    }
}
