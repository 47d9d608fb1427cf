/*
 * Builds centred title labels that fill their layout slot.
 */
using System;
using Xamarin.Forms;

namespace ValmeNia
{
    public static class UiLabel
    {
        /// <summary>
        /// The font size defaults to 18. Text and background colours are set only when supplied;
        /// otherwise the Label defaults apply. Returns null if construction throws.
        /// </summary>
        public static Label title(string text, int fontSize = 18, Color? color = null, Color? backcolor = null)
        {
            try
            {
                Label lbl = new Label
                {
                    Text = text,
                    FontSize = fontSize,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                };
                if (color.HasValue)
                    lbl.TextColor = color.Value;
                if (backcolor.HasValue)
                    lbl.BackgroundColor = backcolor.Value;

                return lbl;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
