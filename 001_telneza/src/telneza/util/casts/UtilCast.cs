/*
 * Lenient conversions between objects, numbers, dates and strings that return a default instead of
 * throwing on bad text: 0 for the numbers, null for toDateTime. dateTimeToMySQLString builds a
 * quoted SQL date literal, or the bare word null.
 */
using System;

namespace telneza.util.casts
{
    public static class UtilCast
    {
        public static int toInt(object value)
        {
            int result = 0;
            // The result of TryParse is ignored; text that does not parse gives 0, e.g. "12a"
            // gives 0.
            int.TryParse(value.ToString(), out result);
            return result;
        }
        public static float toFloat(object value)
        {
            float result = 0;
            float.TryParse(value.ToString(), out result);
            return result;
        }
        public static decimal toDecimal(object value)
        {
            decimal result = 0;
            decimal.TryParse(value.ToString(), out result);
            return result;
        }
        public static string toString(object value)
        {
            string result = string.Empty;
            try
            {
                result = value.ToString();
            }
            catch (Exception)
            {
                result = null;
            }
            return result;
        }
        public static DateTime? toDateTime(object value)
        {
            DateTime? result = null;
            try
            {
                result = DateTime.Parse(value.ToString());
            }
            catch (Exception)
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Parts are not zero-padded. A time of 9:05:00 becomes "9:5:0". Midnight gives "0:0:0", so
        /// only the date is written even when booDatetime is true.
        /// </summary>
        public static string dateTimeToMySQLString(DateTime? date, bool booDatetime)
        {
            // Unquoted "null", so it can go straight into SQL text as a null value.
            if(date == null)
                return "null";

            string result = string.Empty;
            try
            {
                result += date.Value.Year.ToString();
                result += "-" + date.Value.Month.ToString();
                result += "-" + date.Value.Day.ToString();

                var time = date.Value.Hour.ToString();
                time += ":" + date.Value.Minute.ToString();
                time += ":" + date.Value.Second.ToString();
                if(!time.Equals("0:0:0") && booDatetime)
                    result += " " + time;

                result = "'" + result + "'";
            }
            catch (Exception)
            {
                result = "null";
            }
            return result;
        }
    }
}
