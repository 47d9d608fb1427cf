/*
 * Reads sales data from the local SQLite store through SQLiteModel for the search screens. It
 * returns a flat list of sales, grouped report rows built from a query template and the caller's
 * search state, and the users with no sale today. The role held in BehaviourUser decides which
 * no-sales query runs and whether the signed-in user's id is bound to it. Nothing is kept between
 * calls: each result comes from a fresh query or a new empty list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UpLive.Behaviour.Search;
using UpLive.Behaviour.User;
using UpLive.Business.Core.Login;
using UpLive.Mvc.UsrUser;

using telneza.data.sqlite;
namespace UpLive.Collection.Sal
{
    public static class CollectionSal
    {
        // queries
        private const String QUERY_GROUPINGS =
            "select {0} " +
            "from srp_sales_report srp " +
            "join sbp_subproduct sbp ON srp.srp_sub_product = sbp.sbp_id " +
            "join prd_product prd ON prd.prd_id = sbp.prd_id " +
            "join usr_user usr_prom ON usr_prom.usr_id = srp.srp_promoter " +
            "join usr_user usr_super ON usr_super.usr_id = srp.srp_supervisor " +
            "join cty_city cty ON cty.cty_id = (select cty_id from cty_city where cty_ddd = srp.srp_ddd limit 1) " +
            "join sta_state sta ON sta.sta_id = cty.sta_id " +
            "join reg_region reg ON reg.reg_id = sta.reg_id " +
            "where {1} {2} {3} {4};";
        /// <summary>
        /// Same slot layout as QUERY_GROUPINGS, but over individual sales, which reach the region
        /// through station, area, city and state instead of through the DDD.
        /// </summary>
        private const String QUERY_TODAY_SALES =
            "select {0} " +
            "from sal_sale sal " +
            "join sbp_subproduct sbp ON sal.sbp_id = sbp.sbp_id " +
            "join prd_product prd ON prd.prd_id = sbp.prd_id " +
            "join usr_user usr_prom ON usr_prom.usr_id = sal.usr_id " +
            "join usr_user usr_super ON usr_super.usr_id = sal.usr_supervisor " +
            "join stn_station stn ON stn.stn_id = sal.stn_id " +
            "join are_area are ON are.are_id = stn.are_id " +
            "join cty_city cty ON cty.cty_id = are.cty_id " +
            "join sta_state sta ON sta.sta_id = cty.sta_id " +
            "join reg_region reg ON reg.reg_id = sta.reg_id " +
            "where {1} {2} {3} {4};";
        /// <summary>
        /// Lists users with prm_id 1 who have no sale dated today, where date(datetime()) is the
        /// current UTC date, so the day boundary follows UTC. Each row carries a constant amount of
        /// 1 under the display and amount aliases.
        /// </summary>
        private const String QUERY_NO_SALES_TODAY_MANAGER =
            "select usr_name as [display], 1 as [amount] " +
            "from usr_user " +
            "where prm_id = 1 " +
              "and usr_id not in ( " +
                  "select distinct usr_id " +
                  "from sal_sale " +
                  "where date(sal_date) = date(datetime()));";
        /// <summary>
        /// Narrows the same list to users linked to one supervisor in spv_supervisor, and the
        /// single placeholder takes that supervisor's user id.
        /// </summary>
        private const String QUERY_NO_SALES_TODAY_SUPERVISOR =
            "select usr_name as [display], 1 as [amount] " +
            "from usr_user " +
            "where prm_id = 1 " +
              "and usr_id in ( " +
                  "select usr_promoter " +
                  "from spv_supervisor " +
                  "where usr_supervisor = ?" +
                  ") " +
              "and usr_id not in ( " +
                  "select distinct usr_id " +
                  "from sal_sale " +
                  "where date(sal_date) = date(datetime()));";

        // methods
        public static IList getSales(BehaviourSearch.SearchHierarchy state)
        {
            // The query has no where clause, so every stored sale comes back with its product
            // name, DDD and number.
            var query = "select prd.prd_name [Product], sal.sal_ddd [Ddd], sal.sal_number [Number] " +
                        "from sal_sale sal " +
                        "join sbp_subproduct sbp ON sal.sbp_id = sbp.sbp_id " +
                        "join prd_product prd ON prd.prd_id = sbp.prd_id";
            return SQLiteModel.getObjectsByQuery<SearchSale>(query);
        }
        public static IList getGrouping(BehaviourSearch.SearchHierarchy state)
        {
            var query = BehaviourSearch.CreateQueryGrouping(CollectionSal.QUERY_GROUPINGS, state);
            return SQLiteModel.getObjectsByQuery<SearchData>(query);
        }
        public static IList getNoSales()
        {
            // Supervisors get their own linked users, bound by their user id, and managers get
            // every prm_id 1 user. Any other role gets an empty list without touching the
            // database.
            if (BehaviourUser.permission == LoginController.Permissions.Supervisor)
                return SQLiteModel.getObjectsByQuery<SearchData>(QUERY_NO_SALES_TODAY_SUPERVISOR, BehaviourUser.id);
            else if (BehaviourUser.permission == LoginController.Permissions.Manager)
                return SQLiteModel.getObjectsByQuery<SearchData>(QUERY_NO_SALES_TODAY_MANAGER);
            else return new List<UsrUserModel>();
        }
    }
}
