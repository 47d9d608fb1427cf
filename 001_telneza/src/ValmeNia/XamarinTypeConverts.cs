using System;
using telneza.culture;
using Xamarin.Forms;

namespace ValmeNia
{
    /// <summary>
    /// Converter between int values and their text
    /// </summary>
    public class ConverterInt : IValueConverter
    {
        public ConverterInt()
        {

        }

        /// <summary>
        /// Receives an int and returns it as text
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Overwriting the parameter has no effect on the output, since the value is formatted
            // without it.
            culture = UtilCulture.culture;
            if (value is int)
            {
                return String.Format("{0}", value.ToString());
            }
            return value;
        }

        /// <summary>
        /// Parses the text back to an int
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            culture = UtilCulture.culture;
            int result;
            var oValue = value.ToString();
            if(int.TryParse(oValue, out result))
                return result;
            return value;
        }
    }
    public class ConverterDecimal : IValueConverter
    {
        public ConverterDecimal()
        {

        }

        /// <summary>
        /// Receives a decimal and returns it as text
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            culture = UtilCulture.culture;
            if (value is decimal)
            {
                // The value is already a string, so ":C" does not apply any currency format and
                // the plain number text is returned.
                return String.Format("{0:C}", value.ToString());
            }
            return value;
        }

        /// <summary>
        /// Parses the text back to a decimal
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            culture = UtilCulture.culture;
            decimal result;
            // Parsed with the converter's culture, e.g. "1.234,56" becomes 1234.56 under pt-BR.
            var oValue = value.ToString();
            if (decimal.TryParse(oValue, System.Globalization.NumberStyles.Number, culture, out result))
                return result;
            return value;
        }
    }
}
