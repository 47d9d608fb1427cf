/*
 * Date helpers for display in Portuguese: today's date in Brazilian form, three-letter month
 * names, a period label built from two period strings, and a count of working days in a month.
 * Every method catches errors and returns null or 1 instead.
 */
using telneza.util.strings;
using System;
using UpLive.Collection.Hly;

namespace UpLive.Util.Date
{
	public static class UtilDate
	{
		public static string getToday()
		{
			try
			{
				return UtilString.formatDatetimeToBrazil(DateTime.Now);
			}
			catch (Exception e)
			{
				return null;
			}
		}

		public static string GetPeriodName(string previous, string current)
		{
			try
			{
				// A period is read as a four-digit year, one separator, then the month. So a year
				// ending in 05 with month 3 prints as "MAR5".
				int previousYear = int.Parse(previous.Substring(2, 2));
				int currentYear = int.Parse(current.Substring(2, 2));

				int previousMonth = int.Parse(previous.Substring(5));
				int currentMonth = int.Parse(current.Substring(5));

				return string.Format("{0}{1}/{2}{3}", GetMonthName(previousMonth), previousYear, GetMonthName(currentMonth), currentYear);
			}
			catch (Exception e)
			{
				return null;
			}
		}

		public static string GetMonthName(int month)
		{
			try
			{
				string[] monthFormat = new string[] { "JAN", "FEV", "MAR", "ABR", "MAI", "JUN", "JUL", "AGO", "SET", "OUT", "NOV", "DEZ" };

				if (month >= 1 && month <= 12)
					return monthFormat[month - 1];

				return string.Empty;
			}
			catch (Exception e)
			{
				return null;
			}
		}
		
		public static int GetValidDays(string period)
		{
			try
			{
				int year = int.Parse(period.Substring(0, 4));
				int month = int.Parse(period.Substring(5));
				
				int validDays = 0;
				for (DateTime day = new DateTime(year, month, 1); day.Month == month; day = day.AddDays(1))
				{
					// Working days skip Sundays and any day CollectionHly marks as a holiday.
					if (day.DayOfWeek != DayOfWeek.Sunday && !CollectionHly.IsHolyday(day))
						validDays++;
				}
				
				// Never returns zero: a month with no working days, or bad input, gives 1.
				return validDays == 0 ? 1 : validDays;
			}
			catch (Exception e)
			{
				return 1;
			}
		}
	}
}
