/*
 * Lists months as MM/yyyy strings, newest first, from the current month back to the start month
 * set by YEAR and MONTH, inclusive.
 */
using System;
using System.Collections.Generic;

namespace UpLive
{
	public static class YearMonth
	{
		private static int YEAR = 2017;
		private static int MONTH = 3;

		public static List<String> GetYearMonthList()
		{
			DateTime today = DateTime.Today;
			List<String> list = new List<String>();

			while (today.Year >= YEAR)
			{
				if ((today.Year == YEAR) && (today.Month < MONTH))
					break;
				else
					list.Add(today.ToString("MM/yyyy"));

				today = today.AddMonths(-1);
			}

			return list;
		}
	}
}
