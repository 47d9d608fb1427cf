/*
 * Keeps one process-wide set of sales-search filters in static fields and turns them into SQL text
 * for a drill-down that moves through a fixed sequence of steps. The filters are a date range,
 * region, ddd, supervisor, product and promoter. searchStepsInit builds that sequence from the
 * logged-in user's permission, and setCurrentStep and IsLastStepBeforeSales walk it. When a row is
 * picked at a step, GetStateValue stores its id in the matching filter; CreateQuery or
 * CreateQueryGrouping then fill a caller-supplied pattern with select, where, date, group-by and
 * order-by fragments built from the step and the filters. search passes the step to CollectionSal
 * or BehaviourSale to fetch the list to show.
 */
using System;
using System.Collections.Generic;
using telneza.util.strings;
using UpLive.Collection.Sal;
using UpLive.Behaviour.User;
using UpLive.Business.Core.Login;
using UpLive.Behaviour.Sale;

namespace UpLive.Behaviour.Search
{
	public static class BehaviourSearch
	{
		/// <summary>
		/// Ordered drill-down path. It stays null until searchStepsInit runs, and setCurrentStep
		/// and IsLastStepBeforeSales both read it.
		/// </summary>
		static List<SearchHierarchy> searchSteps;
		#region delegate
		/// <summary>
		/// None starts every path that searchStepsInit builds and Sales ends it. NoSales is never
		/// placed in a path, but search handles it.
		/// </summary>
		public enum SearchHierarchy
		{
			None,
			NoSales,
			Region,
			Ddd,
			Supervisor,
			Product,
			Promotor,
			Sales
		}

		public delegate void SearchParameterChanged();
		/// <summary>
		/// Raised only by the property setters below. init, SetToday, clear and clearState write
		/// the backing fields directly and raise nothing.
		/// </summary>
		public static event SearchParameterChanged OnSearchParameterChanged;
		#endregion

		#region properties
		/// <summary>
		/// A null filter adds no clause to the where fragments. _year and _month are set by init
		/// but are not read by any query builder here.
		/// </summary>
		private static int _year;
		private static int _month;
		private static int? _ddd = null;
		private static int? _region = null;
		private static int? _product = null;
		private static int? _promoter = null;
		private static int? _supervisor = null;
		private static DateTime? _dateEnd;
		private static DateTime? _dateBegin;

		/// <summary>
		/// Each setter stores the value and then raises OnSearchParameterChanged, even when the
		/// value did not change. Every property below works the same way.
		/// </summary>
		public static int? ddd
		{
			get
			{
				return _ddd;
			}
			set
			{
				_ddd = value;
				if (BehaviourSearch.OnSearchParameterChanged != null)
					BehaviourSearch.OnSearchParameterChanged();
			}
		}

		public static int year 
		{
			get
			{
				return _year;
			}
			set
			{
				_year = value;
				if (BehaviourSearch.OnSearchParameterChanged != null)
					BehaviourSearch.OnSearchParameterChanged();
			}
		}

		public static int month
		{
			get
			{
				return _month;
			}
			set
			{
				_month = value;
				if (BehaviourSearch.OnSearchParameterChanged != null)
					BehaviourSearch.OnSearchParameterChanged();
			}
		}

		public static int? region
		{
			get
			{
				return _region;
			}
			set
			{
				_region = value;
				if (BehaviourSearch.OnSearchParameterChanged != null)
					BehaviourSearch.OnSearchParameterChanged();
			}
		}

		public static int? product
		{
			get
			{
				return _product;
			}
			set
			{
				_product = value;
				if (BehaviourSearch.OnSearchParameterChanged != null)
					BehaviourSearch.OnSearchParameterChanged();
			}
		}

		public static int? promoter
		{
			get
			{
				return _promoter;
			}
			set
			{
				_promoter = value;
				if (BehaviourSearch.OnSearchParameterChanged != null)
					BehaviourSearch.OnSearchParameterChanged();
			}
		}

		public static int? supervisor
		{
			get
			{
				return _supervisor;
			}
			set
			{
				_supervisor = value;
				if (BehaviourSearch.OnSearchParameterChanged != null)
					BehaviourSearch.OnSearchParameterChanged();
			}
		}

		/// <summary>
		/// The date range applies only when dateBegin and dateEnd are both set. If either is null,
		/// the date fragments filter on the current day instead.
		/// </summary>
		public static DateTime? dateBegin
		{
			get
			{
				return _dateBegin;
			}
			set
			{
				_dateBegin = value;
				if (BehaviourSearch.OnSearchParameterChanged != null)
					BehaviourSearch.OnSearchParameterChanged();
			}
		}

		public static DateTime? dateEnd
		{
			get
			{
				return _dateEnd;
			}
			set
			{
				_dateEnd = value;
				if (BehaviourSearch.OnSearchParameterChanged != null)
					BehaviourSearch.OnSearchParameterChanged();
			}
		}
		#endregion
		/// <summary>
		/// Uses the local clock. It writes the fields directly, so no change event fires.
		/// </summary>
		public static void init()
		{
			BehaviourSearch._year = DateTime.Now.Year;
			BehaviourSearch._month = DateTime.Now.Month;
		}

		/// <summary>
		/// With both ends set to today, Dates takes its between branch, giving a range of today to
		/// today. The fields are written directly, so no event is raised.
		/// </summary>
		public static void SetToday()
		{
			try
			{
				_dateEnd = DateTime.Today;
				_dateBegin = DateTime.Today;
			}
			catch (Exception e)
			{}
		}

		/// <summary>
		/// Resets every filter and both dates to null but leaves year and month as they are. No
		/// event is raised.
		/// </summary>
		public static void clear()
		{
			try
			{
				_dateEnd = null;
				_dateBegin = null;
				_ddd = null;
				_region = null;
				_product = null;
				_promoter = null;
				_supervisor = null;
			}
			catch (Exception e)
			{}
		}

		/// <summary>
		/// Nulls only the filter that belongs to the given step. None, NoSales and Sales leave
		/// every filter unchanged.
		/// </summary>
		public static void clearState(SearchHierarchy state)
		{
			try
			{
				if (state.Equals(SearchHierarchy.Region))
					_region = null;
				else if (state.Equals(SearchHierarchy.Ddd))
					_ddd = null;
				else if (state.Equals(SearchHierarchy.Supervisor))
					_supervisor = null;
				else if (state.Equals(SearchHierarchy.Product))
					_product = null;
				else if (state.Equals(SearchHierarchy.Promotor))
					_promoter = null;
			}
			catch (Exception e)
			{}
		}

		/// <summary>
		/// True when the step sits just before the last entry, which every built path makes Sales.
		/// Example: for a promoter the path is [None, Product, Sales], so Count - 2 = 1 and Product
		/// at index 1 gives true.
		/// </summary>
		public static bool IsLastStepBeforeSales(SearchHierarchy currentSearchState)
		{
			int? index = BehaviourSearch.searchSteps == null ? null : (int?)BehaviourSearch.searchSteps.IndexOf(currentSearchState);
			// searchSteps must be filled by searchStepsInit first. When it is null, index is
			// null, but Count is still read and throws. A step that is not in the list gives -1,
			// which can only match when the list has one entry.
			return index == BehaviourSearch.searchSteps.Count - 2 && index.HasValue;
		}

		/// <summary>
		/// Returns the step after the given one, or None at the end of the path or when the path is
		/// null. Example: for a supervisor, Product at index 1 returns Promotor, while Sales at
		/// index 3 fails 3 &lt; 3 and returns None. A step that is not in the list gives index -1,
		/// so the method returns entry 0, which is None.
		/// </summary>
		public static SearchHierarchy setCurrentStep(SearchHierarchy currentSearchState)
		{
			int? index = BehaviourSearch.searchSteps == null ? null : (int?)BehaviourSearch.searchSteps.IndexOf(currentSearchState);
			if (index.HasValue && index < BehaviourSearch.searchSteps.Count - 1)
				return BehaviourSearch.searchSteps[(int)index + 1];
			return SearchHierarchy.None;
		}

		#region search steps
		/// <summary>
		/// Reads BehaviourUser.permission, so it must run after that value is known and again
		/// whenever it changes. Promoter gets None, Product, Sales. Supervisor gets None, Product,
		/// Promotor, Sales. Any other permission gets the full seven-step path.
		/// </summary>
		public static void searchStepsInit()
		{
			searchSteps = new List<SearchHierarchy>();
			searchSteps.Add(SearchHierarchy.None);
			if (BehaviourUser.permission == LoginController.Permissions.Promoter)
			{
				searchSteps.Add(SearchHierarchy.Product);
				searchSteps.Add(SearchHierarchy.Sales);
			}
			else if (BehaviourUser.permission == LoginController.Permissions.Supervisor)
			{
				searchSteps.Add(SearchHierarchy.Product);
				searchSteps.Add(SearchHierarchy.Promotor);
				searchSteps.Add(SearchHierarchy.Sales);
			}
			else
			{
				searchSteps.Add(SearchHierarchy.Region);
				searchSteps.Add(SearchHierarchy.Product);
				searchSteps.Add(SearchHierarchy.Ddd);
				searchSteps.Add(SearchHierarchy.Supervisor);
				searchSteps.Add(SearchHierarchy.Promotor);
				searchSteps.Add(SearchHierarchy.Sales);
			}
		}
		#endregion

		#region queries
		/// <summary>
		/// Stores item.id through the property setter, so the change event fires. Steps that have
		/// no filter leave everything unchanged.
		/// </summary>
		public static void GetStateValue(SearchData item, SearchHierarchy state)
		{
			if (state.Equals(SearchHierarchy.Region))
				region = item.id;
			else if (state.Equals(SearchHierarchy.Ddd))
				ddd = item.id;
			else if (state.Equals(SearchHierarchy.Supervisor))
				supervisor = item.id;
			else if (state.Equals(SearchHierarchy.Product))
				product = item.id;
			else if (state.Equals(SearchHierarchy.Promotor))
				promoter = item.id;
		}

		/// <summary>
		/// Promoters and supervisors have their own filter forced to BehaviourUser.id, through the
		/// setters, before any fragment is built. The pattern takes select, where, dates, group and
		/// order as placeholders {0} to {4}. Any exception returns the pattern unchanged.
		/// </summary>
		public static string CreateQuery(string queryPattern, SearchHierarchy state)
		{
			try
			{
				if (BehaviourUser.permission == LoginController.Permissions.Promoter)
					promoter = BehaviourUser.id;
				else if (BehaviourUser.permission == LoginController.Permissions.Supervisor)
					supervisor = BehaviourUser.id;
				
				string result = string.Empty;
				string select = BehaviourSearch.Select(state);
				string where = BehaviourSearch.Where(state);
				string dates = BehaviourSearch.Dates();
				string group = BehaviourSearch.GroupBy(state);
				string order = BehaviourSearch.OrderBy(state);

				result = string.Format(queryPattern, select, where, dates, group, order);
				// Spaces must be collapsed first so that "where  and" becomes "where and" before
				// the replacements. Example: where " and reg.reg_id = 3 " after "where" becomes
				// "where reg.reg_id = 3", and the leading " and " of dates is absorbed the same
				// way.
				while (result.Contains("  "))
					result = result.Replace("  ", " ");
				result = result.Replace("and and", "and");
				result = result.Replace("where and", "where");

				return result;
			}
			catch(Exception e)
			{return queryPattern;}
		}

		#region create generic query
		/// <summary>
		/// Grouped steps return id, display and a row count called amount. Sales returns listing
		/// columns instead. None and NoSales return an empty string, which leaves the select list
		/// empty. The pattern must define the aliases reg, sal, usr_super, prd and usr_prom.
		/// </summary>
		private static string Select(SearchHierarchy state)
		{
			try
			{
				string result = string.Empty;
				if (state.Equals(SearchHierarchy.Region))
					result += " reg.reg_id [id], reg.reg_name [display], count(0) [amount] ";
				else if (state.Equals(SearchHierarchy.Ddd))
					result += " sal.sal_ddd [id], sal.sal_ddd [display], count(0) [amount] ";
				else if (state.Equals(SearchHierarchy.Supervisor))
					result += " usr_super.usr_id [id], usr_super.usr_name [display], count(0) [amount] ";
				else if (state.Equals(SearchHierarchy.Product))
					result += " prd.prd_id [id], prd.prd_name [display], count(0) [amount]  ";
				else if (state.Equals(SearchHierarchy.Promotor))
					result += " usr_prom.usr_id [id], usr_prom.usr_name [display], count(0) [amount] ";
				else if (state.Equals(SearchHierarchy.Sales))
					result += " prd.prd_name [Product], sal.sal_ddd [Ddd], sal.sal_number [Number] ";
				return result;
			}
			catch(Exception e)
			{return string.Empty;}
		}

		/// <summary>
		/// Ignores the step. It adds one " and ..." clause for each non-null filter, in a fixed
		/// order. Example: region 3 and product 2 give " and reg.reg_id = 3 " followed by " and
		/// prd.prd_id = 2 ".
		/// </summary>
		private static string Where(SearchHierarchy state)
		{
			try
			{
				string result = string.Empty;
				if (region.HasValue)
					result += string.Format(" and reg.reg_id = {0} ", region);
				if (ddd.HasValue)
					result += string.Format(" and sal.sal_ddd = {0} ", ddd);
				if (supervisor.HasValue)
					result += string.Format(" and sal.usr_supervisor = {0} ", supervisor);
				if (product.HasValue)
					result += string.Format(" and prd.prd_id = {0} ", product);
				if (promoter.HasValue)
					result += string.Format(" and sal.usr_id = {0} ", promoter);
				return result;
			}
			catch(Exception e)
			{return string.Empty;}
		}

		/// <summary>
		/// When a range is set, both ends are formatted by formatDatetimeToServer and quoted inside
		/// datetime(). Otherwise the clause compares the sale date with the database's current
		/// date.
		/// </summary>
		private static string Dates()
		{
			try
			{
				string result = string.Empty;
				if (dateEnd.HasValue && dateBegin.HasValue)
					result += string.Format(" and date(sal.sal_date) between date(datetime('{0}')) and date(datetime('{1}')) ", UtilString.formatDatetimeToServer(dateBegin.Value), UtilString.formatDatetimeToServer(dateEnd.Value));
				else
					result += " and date(sal.sal_date) = date(datetime()) ";
				return result;
			}
			catch(Exception e)
			{return string.Empty;}
		}

		/// <summary>
		/// The checks are separate ifs, but because each compares the same enum value, at most one
		/// can match. Sales, None and NoSales add no group by.
		/// </summary>
		private static string GroupBy(SearchHierarchy state)
		{
			try
			{
				string result = string.Empty;
				if (state.Equals(SearchHierarchy.Region))
					result += " group by reg.reg_id, reg.reg_name ";
				if (state.Equals(SearchHierarchy.Ddd))
					result += " group by sal.sal_ddd";
				if (state.Equals(SearchHierarchy.Supervisor))
					result += " group by usr_super.usr_id, usr_super.usr_name ";
				if (state.Equals(SearchHierarchy.Product))
					result += " group by prd.prd_id, prd.prd_name ";
				if (state.Equals(SearchHierarchy.Promotor))
					result += " group by usr_prom.usr_id, usr_prom.usr_name ";
				return result;
			}
			catch(Exception e)
			{return string.Empty;}
		}

		/// <summary>
		/// Ordinals 2 and 3 refer to display and amount in the grouped select. For Sales, rows are
		/// ordered by a case on prd_id values 1 and 2, otherwise by product name, then by Number.
		/// </summary>
		private static string OrderBy(SearchHierarchy state)
		{
			try
			{
				string result = string.Empty;
				if (!state.Equals(SearchHierarchy.Sales))
					result += " order by 2, 3 ";
				else
					result += " order by case when prd.prd_id = 1 then 1 when prd.prd_id = 2 then 2 else prd.prd_name end, 3 ";
				return result;
			}
			catch(Exception e)
			{return string.Empty;}
		}
		#endregion
		
		#region create grouping query
		/// <summary>
		/// Same column shape as Select, but amount sums srp.srp_value over the srp rows. There is
		/// no Sales branch, so Sales yields an empty select.
		/// </summary>
		private static string SelectGrouping(SearchHierarchy state)
		{
			try
			{
				string result = string.Empty;
				if (state.Equals(SearchHierarchy.Region))
					result += " reg.reg_id [id], reg.reg_name [display], sum(srp.srp_value) [amount] ";
				else if (state.Equals(SearchHierarchy.Ddd))
					result += " srp.srp_ddd [id], srp.srp_ddd [display], sum(srp.srp_value) [amount] ";
				else if (state.Equals(SearchHierarchy.Supervisor))
					result += " usr_super.usr_id [id], usr_super.usr_name [display], sum(srp.srp_value) [amount] ";
				else if (state.Equals(SearchHierarchy.Product))
					result += " prd.prd_id [id], prd.prd_name [display], sum(srp.srp_value) [amount]  ";
				else if (state.Equals(SearchHierarchy.Promotor))
					result += " usr_prom.usr_id [id], usr_prom.usr_name [display], sum(srp.srp_value) [amount] ";
				return result;
			}
			catch(Exception e)
			{return string.Empty;}
		}

		/// <summary>
		/// Same filters as Where, but ddd, supervisor and promoter are matched against srp columns.
		/// Region and product still use reg and prd.
		/// </summary>
		private static string WhereGrouping(SearchHierarchy state)
		{
			try
			{
				string result = string.Empty;
				if (region.HasValue)
					result += string.Format(" and reg.reg_id = {0} ", region);
				if (ddd.HasValue)
					result += string.Format(" and srp.srp_ddd = {0} ", ddd);
				if (supervisor.HasValue)
					result += string.Format(" and srp.srp_supervisor = {0} ", supervisor);
				if (product.HasValue)
					result += string.Format(" and prd.prd_id = {0} ", product);
				if (promoter.HasValue)
					result += string.Format(" and srp.srp_promoter = {0} ", promoter);
				return result;
			}
			catch(Exception e)
			{return string.Empty;}
		}

		/// <summary>
		/// Builds a yyyy-mm-dd text from srp_year, srp_month and srp_date, padding month and day
		/// below 10 with a leading zero. Example: month 3 and day 7 become "-03-07", which
		/// datetime() can parse.
		/// </summary>
		private static string DatesGrouping()
		{
			try
			{
				string result = string.Empty;
				if (dateEnd.HasValue && dateBegin.HasValue)
					result += string.Format(" and date(datetime(srp.srp_year || '-' || case when srp.srp_month < 10 then '0' || srp.srp_month else srp.srp_month end || '-' || case when srp.srp_date < 10 then '0' || srp.srp_date else srp.srp_date end)) between date(datetime('{0}')) and date(datetime('{1}')) ", UtilString.formatDatetimeToServer(dateBegin.Value), UtilString.formatDatetimeToServer(dateEnd.Value));
				else
					result += " and date(datetime(srp.srp_year || '-' || case when srp.srp_month < 10 then '0' || srp.srp_month else srp.srp_month end || '-' || case when srp.srp_date < 10 then '0' || srp.srp_date else srp.srp_date end)) = date(datetime()) ";
				return result;
			}
			catch(Exception e)
			{return string.Empty;}
		}

		private static string GroupByGrouping(SearchHierarchy state)
		{
			try
			{
				string result = string.Empty;
				if (state.Equals(SearchHierarchy.Region))
					result += " group by reg.reg_id, reg.reg_name ";
				if (state.Equals(SearchHierarchy.Ddd))
					result += " group by srp.srp_ddd";
				if (state.Equals(SearchHierarchy.Supervisor))
					result += " group by usr_super.usr_id, usr_super.usr_name ";
				if (state.Equals(SearchHierarchy.Product))
					result += " group by prd.prd_id, prd.prd_name ";
				if (state.Equals(SearchHierarchy.Promotor))
					result += " group by usr_prom.usr_id, usr_prom.usr_name ";
				return result;
			}
			catch(Exception e)
			{return string.Empty;}
		}

		/// <summary>
		/// Produces exactly the same text as OrderBy for every step.
		/// </summary>
		private static string OrderByGrouping(SearchHierarchy state)
		{
			try
			{
				string result = string.Empty;
				if (!state.Equals(SearchHierarchy.Sales))
					result += " order by 2, 3 ";
				else
					result += " order by case when prd.prd_id = 1 then 1 when prd.prd_id = 2 then 2 else prd.prd_name end, 3 ";
				return result;
			}
			catch(Exception e)
			{return string.Empty;}
		}
		#endregion

		/// <summary>
		/// Follows the same steps as CreateQuery: it applies the own-id filter, fills placeholders
		/// {0} to {4}, and cleans up spaces and "and" joins. The difference is that it takes its
		/// fragments from the srp-based grouping builders.
		/// </summary>
		public static string CreateQueryGrouping(string queryPattern, SearchHierarchy state)
		{
			try
			{
				if (BehaviourUser.permission == LoginController.Permissions.Promoter)
					promoter = BehaviourUser.id;
				else if (BehaviourUser.permission == LoginController.Permissions.Supervisor)
					supervisor = BehaviourUser.id;
				
				string result = string.Empty;
				string select = BehaviourSearch.SelectGrouping(state);
				string where = BehaviourSearch.WhereGrouping(state);
				string dates = BehaviourSearch.DatesGrouping();
				string group = BehaviourSearch.GroupByGrouping(state);
				string order = BehaviourSearch.OrderByGrouping(state);

				result = string.Format(queryPattern, select, where, dates, group, order);
				while (result.Contains("  "))
					result = result.Replace("  ", " ");
				result = result.Replace("and and", "and");
				result = result.Replace("where and", "where");

				return result;
			}
			catch(Exception e)
			{return queryPattern;}
		}
		#endregion

		/// <summary>
		/// Sales is passed to CollectionSal.getSales, NoSales returns
		/// BehaviourSale.promotersWithoutSaleToday, and every other step goes to
		/// CollectionSal.getGrouping. Any exception is turned into null, so callers must check the
		/// result.
		/// </summary>
		public static System.Collections.IList search(SearchHierarchy state)
		{
			try
			{
				if (state.Equals(SearchHierarchy.Sales))
					return CollectionSal.getSales(state);
				else if (state.Equals(SearchHierarchy.NoSales))
					return BehaviourSale.promotersWithoutSaleToday;
				return CollectionSal.getGrouping(state);
			}
			catch (Exception e)
			{return null;}
		}
	}
}
