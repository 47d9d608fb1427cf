/*
 * Builds Xamarin.Forms buttons in three preset styles (default, negative, positive) and one
 * variant driven entirely by its arguments. The public static fields form one shared, mutable
 * theme. The preset factories read that theme when a button is made, so changing it affects only
 * buttons created afterwards. The two flags decide whether border and corner-radius values are
 * applied at all; the colour, width and radius fields supply the values for each style. Every
 * factory returns null instead of throwing if construction fails.
 */
using System;
using Xamarin.Forms;

namespace ValmeNia
{
    public static class UiButton
    {
        /// <summary>
        /// When false, the preset factories leave BorderColor and BorderWidth at the Button's own
        /// defaults, so the border* fields have no effect.
        /// </summary>
        public static bool hasBorder = false;
        /// <summary>
        /// Controls whether the radius* fields are used; with the default true, preset buttons get
        /// a corner radius of 15.
        /// </summary>
        public static bool hasRadius = true;
        public static Color textDefault = Color.White;
        public static Color textNegative = Color.White;
        public static Color textPositive = Color.White;
        public static Color borderDefault = Color.Red;
        public static Color borderNegative = Color.Red;
        public static Color borderPositive = Color.Red;
        public static Color backgroundDefault = Color.Black;
        public static Color backgroundNegative = Color.Black;
        public static Color backgroundPositive = Color.Black;
        public static double borderWidthDefault = 1;
        public static double borderWidthNegative = 1;
        public static double borderWidthPositive = 1;
        public static int radiusDefault = 15;
        public static int radiusNegative = 15;
        public static int radiusPositive = 15;

        /// <summary>
        /// Uses the *Default theme fields and fills its layout slot in both directions. Callers
        /// must handle a null result, which is returned if any step throws.
        /// </summary>
        public static Button getButton(string label, Command com)
        {
            try
            {
                Button btn = new Button
                {
                    Text = label,
                    Command = com,
                    TextColor = textDefault,
                    BackgroundColor = backgroundDefault,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                if (hasBorder)
                {
                    btn.BorderColor = borderDefault;
                    btn.BorderWidth = borderWidthDefault;
                }
                if (hasRadius)
                    btn.BorderRadius = radiusDefault;
                return btn;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Ignores the static theme: only the arguments supplied are applied, so omitted colours
        /// keep the Button's built-in look. Layout options are required because this variant does
        /// not force FillAndExpand.
        /// </summary>
        public static Button getButtonCustom(
            string label,
            Command com,
            LayoutOptions verticalOptions,
            LayoutOptions horizontalOptions,
            Color? textColor = null,
            Color? backgroundColor = null,
            Color? borderColor = null,
            int borderRadius = 0,
            double borderWidth = 0
            )
        {
            try
            {
                Button btn = new Button
                {
                    Text = label,
                    Command = com,
                    VerticalOptions = verticalOptions,
                    HorizontalOptions = horizontalOptions
                };
                
                if (textColor.HasValue)
                    btn.TextColor = textColor.Value;
                if (backgroundColor.HasValue)
                    btn.BackgroundColor = backgroundColor.Value;

                if (borderColor.HasValue)
                    btn.BorderColor = borderColor.Value;
                // Zero or negative width and radius count as not given, so passing borderRadius 0
                // cannot force square corners; it leaves the Button's default radius.
                if (borderWidth > 0)
                    btn.BorderWidth = borderWidth;
                if (borderRadius > 0)
                    btn.BorderRadius = borderRadius;

                return btn;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Built the same way as getButton but from the *Negative fields; hasBorder and hasRadius
        /// are shared by all the styles.
        /// </summary>
        public static Button getButtonNegative(string label, Command com)
        {
            try
            {
                Button btn = new Button
                {
                    Text = label,
                    Command = com,
                    TextColor = textNegative,
                    BackgroundColor = backgroundNegative,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                if (hasBorder)
                {
                    btn.BorderColor = borderNegative;
                    btn.BorderWidth = borderWidthNegative;
                }
                if (hasRadius)
                    btn.BorderRadius = radiusNegative;
                return btn;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Same as getButtonNegative, using the *Positive fields.
        /// </summary>
        public static Button getButtonPositive(string label, Command com)
        {
            try
            {
                Button btn = new Button
                {
                    Text = label,
                    Command = com,
                    TextColor = textPositive,
                    BackgroundColor = backgroundPositive,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                if (hasBorder)
                {
                    btn.BorderColor = borderPositive;
                    btn.BorderWidth = borderWidthPositive;
                }
                if (hasRadius)
                    btn.BorderRadius = radiusPositive;

                return btn;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
