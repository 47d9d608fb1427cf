/*
 * Builds Xamarin.Forms labels that all share one style: 16-point text, centred both ways, filling
 * and expanding in both directions. The first two overloads use white text on red from
 * ColorPalette, and the second also fixes the height. The third takes both colours from the
 * caller.
 */
using UpLive.UI.Constants;
using Xamarin.Forms;

namespace UpLive.UI.Components.Sections
{
	public static class SectionHelpers
	{
		public static Label InitLabel(string title)
		{
			return new Label()
			{
				Text = title,
				FontSize = 16,
				TextColor = ColorPalette.WHITE,
				BackgroundColor = ColorPalette.RED,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center
			};
		}

		/// <summary>
		/// Same as the one-argument overload, except that HeightRequest asks the layout for a fixed
		/// height. The label can still stretch, because it keeps FillAndExpand.
		/// </summary>
		public static Label InitLabel(string title, int heightRequest)
		{
			return new Label()
			{
				Text = title,
				FontSize = 16,
				TextColor = ColorPalette.WHITE,
				HeightRequest = heightRequest,
				BackgroundColor = ColorPalette.RED,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center
			};
		}

		/// <summary>
		/// The caller picks the colours here, and no height is requested.
		/// </summary>
		public static Label InitLabelButton(string title, Color backgroundColor, Color foregroundColor)
		{
			return new Label()
			{
				Text = title,
				FontSize = 16,
				TextColor = foregroundColor,
				BackgroundColor = backgroundColor,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center
			};
		}
	}
}
