/*
 * Date helpers that work in local time: yesterday's date as text, a date moved forward by working
 * days, and parsing of day/month/year text. Abbreviated month names are kept for the month-year
 * formatting in UtilString.
 */
using System;
using XLabs;

namespace telneza.util.dates
{
    public static class UtilDate
    {
        public static string[] MonthsAbbreviated = new string[] { "JAN", "FEV", "MAR", "ABR", "MAI", "JUN", "JUL", "AGO", "SET", "OUT", "NOV", "DEZ" };

        public static string yesterday(string format = "dd/MM/yyyy")
        {
            var oDtm = DateTime.Now;
            oDtm = oDtm.AddDays(-1);
            return oDtm.ToString(format);
        }

        /// <summary>
        /// Counts only Monday to Friday days that isHolyday does not flag. With days 0 or less the
        /// loop never runs and startDate is returned.
        /// </summary>
        public static DateTime? addWeekDays(DateTime startDate, int days)
        {
            try
            {
                var counter = 0;
                var workingDay = startDate.AddDays(1);
                while (counter < days)
                {
                    if (workingDay.DayOfWeek > DayOfWeek.Sunday && workingDay.DayOfWeek < DayOfWeek.Saturday && !isHolyday(workingDay))
                        counter++;
                    workingDay = workingDay.AddDays(1);
                }
                // The loop stops one day past the last counted working day, e.g. Friday with 1 day
                // gives Monday.
                return workingDay.AddDays(-1);
            }
            catch (Exception)
            {
                return startDate;
            }
        }

        private static bool isHolyday(DateTime date)
        {
            return false;
        }
        /// <summary>
        /// Expects "dd/MM/yyyy"; any text that does not split and parse into a valid date gives the
        /// current date and time.
        /// </summary>
        public static DateTime GetDateTimeFromDateBr(string dateBr)
        {
            try
            {
                var dateCut = dateBr.Split('/');
                return new DateTime(int.Parse(dateCut[2]), int.Parse(dateCut[1]), int.Parse(dateCut[0]));
            }
            catch (Exception)
            {
                return DateTime.Now;
            }
        }
    }
}
