/*
 * Computes sales totals and chart series for indicator screens from srp_sales_report in the local
 * SQLite store. The scalar methods sum one product's sales for a year and month, choosing a query
 * by the role in BehaviourUser. The chart methods run a per-period or per-promoter query filtered
 * by region and DDD from BehaviourSearch and turn each IndicatorData row into a Syncfusion
 * ChartDataPoint. Every chart method creates its collection before the try block, so a failure
 * returns an empty collection or the points added before the error, never null. The Control series
 * cover sub-products 1 and 2 and the Recharge series sub-product 3.
 */
using Syncfusion.SfChart.XForms;
using System;
using System.Collections.ObjectModel;
using UpLive.Behaviour.Search;
using UpLive.Behaviour.User;
using UpLive.Business.Core.Login;
using UpLive.Util.Date;

using telneza.data.sqlite;
namespace UpLive.Collection.Srp
{
    public static class CollectionSrp
    {
        /// <summary>
        /// Manager totals filter on the report's own region, DDD and supervisor columns. A null
        /// placeholder matches every row that has a value in that column, so leaving all three null
        /// sums the product across all such rows for the month.
        /// </summary>
        private const String QUERY_SALES_MANAGER = "select ifnull(sum(srp.srp_value), 0) from srp_sales_report srp where srp.srp_year = ? and srp.srp_month = ? and srp.srp_sub_product in (select sbp.sbp_id from sbp_subproduct sbp where sbp.prd_id = ?) and srp.srp_reg = ifnull(?, srp.srp_reg) and srp.srp_ddd = ifnull(?, srp.srp_ddd) and srp.srp_supervisor = ifnull(?, srp.srp_supervisor);";
        /// <summary>
        /// Like the goal query in CollectionSlg, the promoter's own id is bound here, so the sum
        /// covers only that promoter's rows for the year, month and product.
        /// </summary>
        private const String QUERY_SALES_PROMOTER = "select ifnull(sum(srp.srp_value), 0) from srp_sales_report srp where srp.srp_year = ? and srp.srp_month = ? and srp.srp_sub_product in (select sbp.sbp_id from sbp_subproduct sbp where prd_id = ?) and srp.srp_promoter = ?;";
        /// <summary>
        /// After year, month and product, only the promoter filter is bound, so a null promoter
        /// sums every promoter's rows for the product.
        /// </summary>
        private const String QUERY_SALES_SUPERVISOR = "select ifnull(sum(srp.srp_value), 0) from srp_sales_report srp where srp.srp_year = ? and srp.srp_month = ? and srp.srp_sub_product in (select sbp.sbp_id from sbp_subproduct sbp where sbp.prd_id = ?) and srp.srp_promoter = ifnull(?, srp.srp_promoter);";

        /// <summary>
        /// Sums each year and month into one row whose Period is the year, a dot and the month.
        /// Months below 10 get a leading zero, so the text sort of order by 1 is also time order
        /// and month 9 comes before month 10.
        /// </summary>
        private const String QUERY_INDICATORS_MOM_CONTROL =
            "select srp_year || '.' || case when srp_month < 10 then '0' || srp_month else srp_month end as [Period], " +
                   "sum (srp_value) as [Amount] " +
            "from srp_sales_report " +
            "where srp_reg = ifnull(?, srp_reg) " +
              "and srp_ddd = ifnull(?, srp_ddd) " +
              "and srp_sub_product in (1, 2) " +
            "group by srp_year || '.' || case when srp_month < 10 then '0' || srp_month else srp_month end " +
            "order by 1";
        /// <summary>
        /// Recharge counterpart of the control month-over-month query, restricted to sub-product 3.
        /// </summary>
        private const String QUERY_INDICATORS_MOM_RECHARGE =
            "select srp_year || '.' || case when srp_month < 10 then '0' || srp_month else srp_month end as [Period], " +
                   "sum (srp_value) as [Amount] " +
            "from srp_sales_report " +
            "where srp_reg = ifnull(?, srp_reg) " +
              "and srp_ddd = ifnull(?, srp_ddd) " +
              "and srp_sub_product = 3 " +
            "group by srp_year || '.' || case when srp_month < 10 then '0' || srp_month else srp_month end " +
            "order by 1";
        /// <summary>
        /// Same text and result as QUERY_INDICATORS_MOM_CONTROL, but ProductionPerMonthControl
        /// plots these sums directly rather than as changes between periods.
        /// </summary>
        private const String QUERY_INDICATORS_PRODUCTION_PER_MONTH_CONTROL =
            "select srp_year || '.' || case when srp_month < 10 then '0' || srp_month else srp_month end as [Period], " +
                   "sum (srp_value) as [Amount] " +
            "from srp_sales_report " +
            "where srp_reg = ifnull(?, srp_reg) " +
              "and srp_ddd = ifnull(?, srp_ddd) " +
              "and srp_sub_product in (1, 2) " +
            "group by srp_year || '.' || case when srp_month < 10 then '0' || srp_month else srp_month end " +
            "order by 1";
        /// <summary>
        /// Same per-period recharge sums as QUERY_INDICATORS_MOM_RECHARGE, plotted as they are by
        /// ProductionPerMonthRecharge.
        /// </summary>
        private const String QUERY_INDICATORS_PRODUCTION_PER_MONTH_RECHARGE =
            "select srp_year || '.' || case when srp_month < 10 then '0' || srp_month else srp_month end as [Period], " +
                   "sum (srp_value) as [Amount] " +
            "from srp_sales_report " +
            "where srp_reg = ifnull(?, srp_reg) " +
              "and srp_ddd = ifnull(?, srp_ddd) " +
              "and srp_sub_product = 3 " +
            "group by srp_year || '.' || case when srp_month < 10 then '0' || srp_month else srp_month end " +
            "order by 1";
        /// <summary>
        /// A plain per-period sum again; the per-day scaling happens afterwards in
        /// ProductionPerPromoterControl, not in SQL.
        /// </summary>
        private const String QUERY_INDICATORS_PRODUCTION_PER_PROMOTER_CONTROL =
            "select srp_year || '.' || case when srp_month < 10 then '0' || srp_month else srp_month end as [Period], " +
          "sum (srp_value) as [Amount] " +
          "from srp_sales_report " +
          "where srp_reg = ifnull(?, srp_reg) " +
          "and srp_ddd = ifnull(?, srp_ddd) " +
          "and srp_sub_product in (1, 2) " +
          "group by srp_year || '.' || case when srp_month < 10 then '0' || srp_month else srp_month end " +
          "order by 1";
        /// <summary>
        /// Recharge version of the per-period sum above, divided per day by
        /// ProductionPerPromoterRecharge.
        /// </summary>
        private const String QUERY_INDICATORS_PRODUCTION_PER_PROMOTER_RECHARGE =
            "select srp_year || '.' || case when srp_month < 10 then '0' || srp_month else srp_month end as [Period], " +
          "sum (srp_value) as [Amount] " +
          "from srp_sales_report " +
          "where srp_reg = ifnull(?, srp_reg) " +
          "and srp_ddd = ifnull(?, srp_ddd) " +
          "and srp_sub_product = 3 " +
          "group by srp_year || '.' || case when srp_month < 10 then '0' || srp_month else srp_month end " +
          "order by 1";
        /// <summary>
        /// The monthly sum is divided by the number of distinct supervisors in the region and DDD,
        /// so one supervisor out of four with 1000 gives 250.00. The subquery binds DDD before
        /// region, the reverse of the outer filters, so callers pass ddd, region, region, ddd. An
        /// integer sum over an integer count truncates before round(), and a count of zero yields
        /// NULL. Grouping by period alone gives one average per period.
        /// </summary>
        private const String QUERY_INDICATORS_PRODUCTION_PER_SUPERVISOR_CONTROL =
            "select srp_year || '.' || case when srp_month < 10 then '0' || srp_month else srp_month end as [Period], " +
                "round(sum (srp_value) / (select count(distinct spv.usr_supervisor) " +
                                          "from spv_supervisor spv " +
                                          "join stn_station stn on spv.stn_id = stn.stn_id " +
                                          "join are_area are on stn.are_id = are.are_id " +
                                          "join cty_city cty on are.cty_id = cty.cty_id " +
                                          "join sta_state sta on cty.sta_id = sta.sta_id " +
                                          "where cty.cty_ddd = ifnull(?, cty.cty_ddd) " +
                                            "and sta.reg_id = ifnull(?, sta.reg_id)), 2) as [Amount] " +
            "from srp_sales_report " +
            "where srp_reg = ifnull(?, srp_reg) " +
              "and srp_ddd = ifnull(?, srp_ddd) " +
              "and srp_sub_product in (1, 2) " +
            "group by srp_year || '.' || case when srp_month < 10 then '0' || srp_month else srp_month end " +
            "order by 1";
        /// <summary>
        /// Only the sub-product filter differs from the control version, so any change to the
        /// supervisor-count subquery must be made in both.
        /// </summary>
        private const String QUERY_INDICATORS_PRODUCTION_PER_SUPERVISOR_RECHARGE =
            "select srp_year || '.' || case when srp_month < 10 then '0' || srp_month else srp_month end as [Period], " +
                "round(sum (srp_value) / (select count(distinct spv.usr_supervisor) " +
                                          "from spv_supervisor spv " +
                                          "join stn_station stn on spv.stn_id = stn.stn_id " +
                                          "join are_area are on stn.are_id = are.are_id " +
                                          "join cty_city cty on are.cty_id = cty.cty_id " +
                                          "join sta_state sta on cty.sta_id = sta.sta_id " +
                                          "where cty.cty_ddd = ifnull(?, cty.cty_ddd) " +
                                            "and sta.reg_id = ifnull(?, sta.reg_id)), 2) as [Amount] " +
            "from srp_sales_report " +
            "where srp_reg = ifnull(?, srp_reg) " +
            "and srp_ddd = ifnull(?, srp_ddd) " +
            "and srp_sub_product = 3 " +
            "group by srp_year || '.' || case when srp_month < 10 then '0' || srp_month else srp_month end " +
            "order by 1";

        /// <summary>
        /// Period carries the promoter's name here so that rows fit IndicatorData. Only the current
        /// local calendar month from SQLite's strftime counts, compared with the stored year and month.
        /// Grouping by product name as well as user name can give one promoter more than one row.
        /// </summary>
        private const String QUERY_RANKING_CONTROL =
            "select usr.usr_name as [Period], " +
                   "sum (srp.srp_value) as [Amount] " +
            "from srp_sales_report srp " +
            "join usr_user usr on usr.usr_id = srp.srp_promoter " +
            "join sbp_subproduct sbp on sbp.sbp_id = srp.srp_sub_product " +
            "join prd_product prd on prd.prd_id = sbp.prd_id " +
            "where srp.srp_year = strftime ('%Y', 'now', 'localtime') " +
              "and srp.srp_month = strftime ('%m', 'now', 'localtime') " +
              "and srp.srp_sub_product in (1, 2) " +
              "and srp_reg = ifnull(?, srp_reg) " +
              "and srp_ddd = ifnull(?, srp_ddd) " +
            "group by usr.usr_name, prd.prd_name " +
            "order by sum (srp.srp_value) desc";
        /// <summary>
        /// Recharge ranking with the same shape as QUERY_RANKING_CONTROL. Sorting by descending sum
        /// puts the top seller first in the chart.
        /// </summary>
        private const String QUERY_RANKING_RECHARGE =
            "select usr.usr_name as [Period], " +
                   "sum (srp.srp_value) as [Amount] " +
            "from srp_sales_report srp " +
            "join usr_user usr on usr.usr_id = srp.srp_promoter " +
            "join sbp_subproduct sbp on sbp.sbp_id = srp.srp_sub_product " +
            "join prd_product prd on prd.prd_id = sbp.prd_id " +
            "where srp.srp_year = strftime ('%Y', 'now', 'localtime') " +
              "and srp.srp_month = strftime ('%m', 'now', 'localtime') " +
              "and srp.srp_sub_product = 3 " +
              "and srp_reg = ifnull(?, srp_reg) " +
              "and srp_ddd = ifnull(?, srp_ddd) " +
            "group by usr.usr_name, prd.prd_name " +
            "order by sum (srp.srp_value) desc";
        // methods
        public static int currentSalesByProduct(int prdId)
        {
            try
            {
                // Uses the year and month held in BehaviourSearch, and any exception below becomes
                // 0.
                return salesByProduct(prdId, BehaviourSearch.year, BehaviourSearch.month);
            }
            catch (Exception _e) { }
            return 0;
        }
        /// <summary>
        /// Returns 0 for any role other than the three handled, and also when the query throws.
        /// </summary>
        public static int salesByProduct(int prdId, int year, int month)
        {
            try
            {
                // Promoters see only their own sales. Supervisors and managers get sums shaped by
                // the search filters, passed in placeholder order after year, month and product.
                if (BehaviourUser.permission == LoginController.Permissions.Promoter) { return SQLiteModel.scalar(QUERY_SALES_PROMOTER, year, month, prdId, BehaviourUser.id); }
                else if (BehaviourUser.permission == LoginController.Permissions.Supervisor) { return SQLiteModel.scalar(QUERY_SALES_SUPERVISOR, year, month, prdId, BehaviourSearch.promoter); }
                else if (BehaviourUser.permission == LoginController.Permissions.Manager) { return SQLiteModel.scalar(QUERY_SALES_MANAGER, year, month, prdId, BehaviourSearch.region, BehaviourSearch.ddd, BehaviourSearch.supervisor); }
                else return 0;
            }
            catch (Exception _e) { }
            return 0;
        }
        /// <summary>
        /// Month-over-month change in control sales, as a percentage for each consecutive pair of
        /// periods.
        /// </summary>
        public static ObservableCollection<ChartDataPoint> MomControl()
        {
            // Created outside try, so the catch path returns the same collection, possibly partly
            // filled.
            var points = new ObservableCollection<ChartDataPoint>();
            try
            {
                var data = SQLiteModel.getObjectsByQuery<IndicatorData>(QUERY_INDICATORS_MOM_CONTROL, BehaviourSearch.region, BehaviourSearch.ddd);
                // Each point compares a period with the one before it as a percentage change, so N
                // periods give N-1 points and a single period gives none. For example, 100
                // followed by 120 gives (120/100 - 1) * 100 = 20, rounded to two places.
                if (data != null) { for (int i = 1; i < data.Count; i++) { var previous = data[i - 1]; var current = data[i]; points.Add(new ChartDataPoint(UtilDate.GetPeriodName(previous.Period, current.Period), Math.Round(((((double)current.Amount / (double)previous.Amount)) - 1) * 100, 2))); } }
                return points;
            }
            catch (Exception _e) { }
            return points;
        }
        public static ObservableCollection<ChartDataPoint> MomRecharge()
        {
            var points = new ObservableCollection<ChartDataPoint>();
            try
            {
                var data = SQLiteModel.getObjectsByQuery<IndicatorData>(QUERY_INDICATORS_MOM_RECHARGE, BehaviourSearch.region, BehaviourSearch.ddd);
                // Same month-over-month arithmetic as MomControl, over recharge sums, so a fall
                // from 200 to 150 gives -25.
                if (data != null) { for (int i = 1; i < data.Count; i++) { var previous = data[i - 1]; var current = data[i]; points.Add(new ChartDataPoint(UtilDate.GetPeriodName(previous.Period, current.Period), Math.Round(((((double)current.Amount / (double)previous.Amount)) - 1) * 100, 2))); } }
                return points;
            }
            catch (Exception _e) { }
            return points;
        }
        
        /// <summary>
        /// Total control sales per period, filtered by the search region and DDD.
        /// </summary>
        public static ObservableCollection<ChartDataPoint> ProductionPerMonthControl()
        {
            var points = new ObservableCollection<ChartDataPoint>();
            try
            {
                var data = SQLiteModel.getObjectsByQuery<IndicatorData>(QUERY_INDICATORS_PRODUCTION_PER_MONTH_CONTROL, BehaviourSearch.region, BehaviourSearch.ddd);
                // Each period's total becomes one point labelled with its Period text.
                if (data != null) { foreach (var obj in data) { points.Add(new ChartDataPoint(obj.Period, obj.Amount)); } }
                return points;
            }
            catch (Exception _e) { }
            return points;
        }
        public static ObservableCollection<ChartDataPoint> ProductionPerMonthRecharge()
        {
            var points = new ObservableCollection<ChartDataPoint>();
            try
            {
                var data = SQLiteModel.getObjectsByQuery<IndicatorData>(QUERY_INDICATORS_PRODUCTION_PER_MONTH_RECHARGE, BehaviourSearch.region, BehaviourSearch.ddd);
                // One point per period, in the query's time order.
                if (data != null) { foreach (var obj in data) { points.Add(new ChartDataPoint(obj.Period, obj.Amount)); } }
                return points;
            }
            catch (Exception _e) { }
            return points;
        }
        
        /// <summary>
        /// Average daily control production per period.
        /// </summary>
        public static ObservableCollection<ChartDataPoint> ProductionPerPromoterControl()
        {
            var points = new ObservableCollection<ChartDataPoint>();
            try
            {
                var data = SQLiteModel.getObjectsByQuery<IndicatorData>(QUERY_INDICATORS_PRODUCTION_PER_PROMOTER_CONTROL, BehaviourSearch.region, BehaviourSearch.ddd);
                // Each total is divided by what UtilDate.GetValidDays returns for its period and
                // rounded to two places, so 440 over a period where it returns 22 gives 20.00.
                if (data != null) { foreach (var obj in data) { points.Add(new ChartDataPoint(obj.Period, Math.Round((double)obj.Amount / UtilDate.GetValidDays(obj.Period), 2))); } }
                return points;
            }
            catch (Exception _e) { }
            return points;
        }
        public static ObservableCollection<ChartDataPoint> ProductionPerPromoterRecharge()
        {
            var points = new ObservableCollection<ChartDataPoint>();
            try
            {
                var data = SQLiteModel.getObjectsByQuery<IndicatorData>(QUERY_INDICATORS_PRODUCTION_PER_PROMOTER_RECHARGE, BehaviourSearch.region, BehaviourSearch.ddd);
                // Same per-day scaling as the control series, applied to recharge totals.
                if (data != null) { foreach (var obj in data) { points.Add(new ChartDataPoint(obj.Period, Math.Round((double)obj.Amount / UtilDate.GetValidDays(obj.Period), 2))); } }
                return points;
            }
            catch (Exception _e) { }
            return points;
        }
        public static ObservableCollection<ChartDataPoint> ProductionPerSupervisorControl()
        {
            var points = new ObservableCollection<ChartDataPoint>();
            try
            {
                // The Amount values are already averaged and rounded by the query, so the points
                // use them unchanged.
                var data = SQLiteModel.getObjectsByQuery<IndicatorData>(QUERY_INDICATORS_PRODUCTION_PER_SUPERVISOR_CONTROL, BehaviourSearch.ddd, BehaviourSearch.region, BehaviourSearch.region, BehaviourSearch.ddd);
                if (data != null) { foreach (var obj in data) { points.Add(new ChartDataPoint(obj.Period, obj.Amount)); } }
                return points;
            }
            catch (Exception _e) { }
            return points;
        }
        public static ObservableCollection<ChartDataPoint> ProductionPerSupervisorRecharge()
        {
            var points = new ObservableCollection<ChartDataPoint>();
            try
            {
                var data = SQLiteModel.getObjectsByQuery<IndicatorData>(QUERY_INDICATORS_PRODUCTION_PER_SUPERVISOR_RECHARGE, BehaviourSearch.ddd, BehaviourSearch.region, BehaviourSearch.region, BehaviourSearch.ddd);
                // Points take the query's per-supervisor recharge averages unchanged.
                if (data != null) { foreach (var obj in data) { points.Add(new ChartDataPoint(obj.Period, obj.Amount)); } }
                return points;
            }
            catch (Exception _e) { }
            return points;
        }

        /// <summary>
        /// Ranks promoters by this month's control sales within the region and DDD filters.
        /// </summary>
        public static ObservableCollection<ChartDataPoint> RankingControl()
        {
            var points = new ObservableCollection<ChartDataPoint>();
            try
            {
                // Only region and DDD are bound; the month comes from SQLite's local clock inside
                // the query, not from BehaviourSearch.
                var data = SQLiteModel.getObjectsByQuery<IndicatorData>(QUERY_RANKING_CONTROL, BehaviourSearch.region, BehaviourSearch.ddd);
                // Rows arrive sorted by descending total, so collection order is ranking order,
                // and one promoter's name may label several points.
                if (data != null) { foreach (var obj in data) { points.Add(new ChartDataPoint(obj.Period, obj.Amount)); } }
                return points;
            }
            catch (Exception _e) { }
            return points;
        }
        public static ObservableCollection<ChartDataPoint> RankingRecharge()
        {
            var points = new ObservableCollection<ChartDataPoint>();
            try
            {
                // As in RankingControl, the period is fixed to the current local month whatever
                // year and month the search holds.
                var data = SQLiteModel.getObjectsByQuery<IndicatorData>(QUERY_RANKING_RECHARGE, BehaviourSearch.region, BehaviourSearch.ddd);
                if (data != null) { foreach (var obj in data) { points.Add(new ChartDataPoint(obj.Period, obj.Amount)); } }
                return points;
            }
            catch (Exception _e) { }
            return points;
        }
    }
    /// <summary>
    /// Row shape for every indicator query here. Period receives the period text or, for the
    /// rankings, a promoter name, and Amount receives the summed or averaged value, matching the
    /// query aliases.
    /// </summary>
    public class IndicatorData
    {
        // constructors
        public IndicatorData() { }
        // properties
        public String Period { get; set; }
        public Int32 Amount { get; set; }
    }
    /// <summary>
    /// Adds an integer promoter id to the period and amount of IndicatorData.
    /// </summary>
    public class IndicatorDataPromoter
    {
        // constructors
        public IndicatorDataPromoter() { }
        // properties
        public String Period { get; set; }
        public Int32 Promoter { get; set; }
        public Int32 Amount { get; set; }
    }
    /// <summary>
    /// Adds an integer supervisor id to the period and amount of IndicatorData.
    /// </summary>
    public class IndicatorDataSupervisor
    {
        // constructors
        public IndicatorDataSupervisor() { }
        // properties
        public String Period { get; set; }
        public Int32 Supervisor { get; set; }
        public Int32 Amount { get; set; }
    }
}
