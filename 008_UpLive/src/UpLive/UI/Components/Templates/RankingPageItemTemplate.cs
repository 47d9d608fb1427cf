/*
 * Builds each ranking list cell in code: a grid, laid out with the PclUI AddColumns and AddChild
 * extensions, holds red labels bound by name to Name and Amount, with the amount centred. The row
 * object that becomes the cell's BindingContext needs properties with those names, or the labels
 * stay empty.
 */
using PclUI.Extensions;
using UpLive.UI.Constants;
using Xamarin.Forms;

namespace UpLive.UI.Components.Templates
{
    /// <summary>
    /// One RankingListItem row: the name and the amount, in the columns of the ranking headers.
    /// </summary>
    public class RankingPageItemTemplate : ViewCell
    {
        public RankingPageItemTemplate()
        {
            var grid = new Grid { Margin = new Thickness(10, 0) };
            grid.AddColumns(GridUnitType.Star, 2);

            var name = new Label { TextColor = ColorPalette.RED, VerticalTextAlignment = TextAlignment.Center };
            name.SetBinding(Label.TextProperty, "Name");

            var amount = new Label { TextColor = ColorPalette.RED, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center };
            amount.SetBinding(Label.TextProperty, "Amount");

            grid.AddChild(name, 1, 1);
            grid.AddChild(amount, 1, 2);

            View = grid;
        }
    }
}
