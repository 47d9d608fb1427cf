/*
 * Supplies the year and month items for the grouping selector's pickers. Years span five values
 * around the current year, and months carry Portuguese names. The picker shows the text returned
 * by each item's ToString.
 */
using System;
using System.Collections.ObjectModel;

namespace UpLive.Util.YearMonth
{
	public static class UtilYearMonthPeriod
	{
		/// <summary>
		/// Gets the list year.
		/// </summary>
		/// <returns>The list year.</returns>
		public static ObservableCollection<UtilYear> getListYear()
		{
			try
			{
				var list 							= new ObservableCollection<UtilYear>();
				// The range is the current year minus two through plus two, five entries in all;
				// in 2024 that is 2022 to 2026.
				var year 							= DateTime.Now.Year - 2;
				do
					list.Add(new UtilYear(year));
				while(++year <= DateTime.Now.Year + 2);

				return list;
			}
			catch(Exception exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the list month.
		/// </summary>
		/// <returns>The list month.</returns>
		public static ObservableCollection<UtilMonth> getListMonth()
		{
			try
			{
				var list 							= new ObservableCollection<UtilMonth>();
				var month 							= 0;
				do
					list.Add(new UtilMonth(++month));
				while(month < 12);

				return list;
			}
			catch(Exception exception)
			{
				return null;
			}
		}
	}

	public class UtilYear
	{
		public int index;

		public UtilYear(int _year)
		{
			index = _year;
		}

		public override string ToString()
		{
			return index.ToString();
		}
	}

	public class UtilMonth
	{
		public int index;
		public string name;

		public UtilMonth(int _index)
		{
			index = _index;
			setName();
		}

		/// <summary>
		/// Sets the name.
		/// </summary>
		private void setName()
		{
			// Any index other than 1 to 11, including 0 or 13, gets Dezembro.
			if(index == 1)
				name = "Janeiro";
			else if(index == 2)
				name = "Fevereiro";
			else if(index == 3)
				name = "Março";
			else if(index == 4)
				name = "Abril";
			else if(index == 5)
				name = "Maio";
			else if(index == 6)
				name = "Junho";
			else if(index == 7)
				name = "Julho";
			else if(index == 8)
				name = "Agosto";
			else if(index == 9)
				name = "Setembro";
			else if(index == 10)
				name = "Outubro";
			else if(index == 11)
				name = "Novembro";
			else
				name = "Dezembro";
		}

		public override string ToString()
		{
			return name;
		}
	}
}
