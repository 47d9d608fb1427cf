/*
 * Returns the monthly sales goal for one product, summed over the cities the current user can
 * reach through supervisor, station and area links. The role in BehaviourUser picks one of three
 * queries, and the filters in BehaviourSearch (region, DDD, supervisor, promoter) narrow it, with
 * a null filter leaving that condition open. Any exception is swallowed and reported as 0, so a 0
 * result can mean either no goal rows or a failed query.
 */
using System;
using UpLive.Behaviour.Search;
using UpLive.Behaviour.User;
using UpLive.Business.Core.Login;

using telneza.data.sqlite;
namespace UpLive.Collection.Slg
{
    public static class CollectionSlg
    {
        /// <summary>
        /// Goals are stored per city and reached through the supervisor, station and area chain.
        /// The sum runs over slg_sales_goal rows, so a city's goal is counted once however many
        /// matching supervisor/promoter pairs it has. Null filters are skipped through ifnull.
        /// </summary>
        private const String QUERY_SALES_GOAL_MANAGER = "select ifnull(sum(slg.slg_value), 0) from slg_sales_goal slg join cty_city cty on cty.cty_id = slg.cty_id join sta_state sta on sta.sta_id = cty.sta_id join reg_region reg on reg.reg_id = sta.reg_id where slg.slg_year = ? and slg.slg_month = ? and slg.prd_id = ? and reg.reg_id = ifnull(?, reg.reg_id) and cty.cty_ddd = ifnull(?, cty.cty_ddd) and slg.cty_id in (select are.cty_id from spv_supervisor spv join stn_station stn on stn.stn_id = spv.stn_id join are_area are on are.are_id = stn.are_id where spv.usr_supervisor = ifnull(?, spv.usr_supervisor) and spv.usr_promoter = ifnull(?, spv.usr_promoter));";
        /// <summary>
        /// A promoter's goal is the sum of goals for every city holding a station where that
        /// promoter is linked to any supervisor, so goals of 500 and 300 in two such cities give
        /// 800.
        /// </summary>
        private const String QUERY_SALES_GOAL_PROMOTER   = "select ifnull(sum(slg.slg_value), 0) from slg_sales_goal slg where slg.slg_year = ? and slg.slg_month = ? and slg.prd_id = ? and slg.cty_id in (select are.cty_id from spv_supervisor spv join stn_station stn on stn.stn_id = spv.stn_id join are_area are on are.are_id = stn.are_id where spv.usr_promoter = ?);";
        /// <summary>
        /// The supervisor's own id is always bound, so a null promoter filter sums over the cities
        /// of all that supervisor's promoters.
        /// </summary>
        private const String QUERY_SALES_GOAL_SUPERVISOR = "select ifnull(sum(slg.slg_value), 0) from slg_sales_goal slg where slg.slg_year = ? and slg.slg_month = ? and slg.prd_id = ? and slg.cty_id in (select are.cty_id from spv_supervisor spv join stn_station stn on stn.stn_id = spv.stn_id join are_area are on are.are_id = stn.are_id where spv.usr_supervisor = ? and spv.usr_promoter = ifnull(?, spv.usr_promoter));";

        // methods
        public static int currentSalesGoalByProduct(int prdId)
        {
            // Year and month come from the current search state, so the result follows the period
            // held in BehaviourSearch.
            try { return salesGoalByProduct(prdId, BehaviourSearch.year, BehaviourSearch.month); }
            catch (Exception _e) { }
            return 0;            
        }
        public static int salesGoalByProduct(int prdId, int year, int month)
        {
            try
            {
                // Arguments follow the placeholder order: year, month and product first, then the
                // role-specific ids and filters. Any other role, or any exception, yields 0.
                if (BehaviourUser.permission == LoginController.Permissions.Promoter) { return SQLiteModel.scalar(QUERY_SALES_GOAL_PROMOTER, year, month, prdId, BehaviourUser.id); }
                else if (BehaviourUser.permission == LoginController.Permissions.Supervisor) { return SQLiteModel.scalar(QUERY_SALES_GOAL_SUPERVISOR, year, month, prdId, BehaviourUser.id, BehaviourSearch.promoter); }
                else if (BehaviourUser.permission == LoginController.Permissions.Manager) { return SQLiteModel.scalar(QUERY_SALES_GOAL_MANAGER, year, month, prdId, BehaviourSearch.region, BehaviourSearch.ddd, BehaviourSearch.supervisor, BehaviourSearch.promoter); }
                else return 0;
            }
            catch (Exception _e) { }
            return 0;
        }
    }
}
