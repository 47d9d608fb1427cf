/*
 * Wraps calls to a sales web service. Each method builds either a GET request, with values placed
 * in URL path segments or a query string, or a POST request carrying a body. It passes the request
 * to CommunicationAction.Call and returns the response deserialized as a BatchResponse of the item
 * type. The methods share no state and can be called in any order.
 */
using PclCommunication;
using PclCommunication.Response;
using PclData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UpLive.Entities.List;
using UpLive.Entities.Ranking;
using MiviTec.Database;
using MiviTec.Entities.Sale;

namespace UpLive
{
    public static class SalesRequester
    {
        public static async Task<BatchResponse<AppSale>> GetSales(int region, int ddd, int supervisor, int promoter, int product,
            int valueRange, DateTime? from, DateTime? to)
        {
            // A missing date becomes an empty string, so its path segment is left empty. With no
            // "to" date the URL ends in a slash.
            string toString = to.HasValue ? to.Value.ToString("yyyy-MM-dd") : string.Empty;
            string fromString = from.HasValue ? from.Value.ToString("yyyy-MM-dd") : string.Empty;

            // The eight values fill path segments strictly by position, so the arguments must stay
            // in the placeholder order. No value is range-checked or escaped.
            JSOnGet js = new JSOnGet(string.Format("http://sales-api.example/MobileAppSales/GetSales/{0}/{1}/{2}/{3}/{4}/{5}/{6}/{7}", region, ddd, supervisor, promoter,
                product, valueRange, fromString, toString));
            return await CommunicationAction.Call<BatchResponse<AppSale>>(js);
        }

        public static async Task<BatchResponse<SingleListItem>> NoSalesToday(int userId)
        {
            JSOnGet js = new JSOnGet(string.Format("http://sales-api.example/MobileAppSales/NoSalesToday?userId={0}", userId));
            return await CommunicationAction.Call<BatchResponse<SingleListItem>>(js);
        }

        public static async Task<BatchResponse<AppSale>> GetTodaySales(int userId)
        {
            JSOnGet js = new JSOnGet(string.Format("http://sales-api.example/MobileAppSales/GetTodaySales?userId={0}", userId));
            return await CommunicationAction.Call<BatchResponse<AppSale>>(js);
        }

        public static async Task<BatchResponse<AppSaleResult>> SendSales(List<sal_sale> sales)
        {
            // The whole sales list is sent as the request body. The reply comes back as
            // AppSaleResult items rather than echoing the sales.
            JSOnPost js = new JSOnPost("http://sales-api.example/MobileAppSales/NewSales", sales);
            return await CommunicationAction.Call<BatchResponse<AppSaleResult>>(js);
        }

        public static async Task<BatchResponse<RankingItem>> GetRankingsPromoter(int userId,int year,int month)
        {
            // Year and month go into the query string exactly as given, with no validation of
            // their range.
            JSOnGet js = new JSOnGet(string.Format("http://sales-api.example/MobileAppSales/GetRankingsPromoter?userId={0}&year={1}&month={2}", userId,year,month));
            return await CommunicationAction.Call<BatchResponse<RankingItem>>(js);
        }

        public static async Task<BatchResponse<RankingItem>> GetRankingsSupervisor(int userId, int year, int month)
        {
            JSOnGet js = new JSOnGet(string.Format("http://sales-api.example/MobileAppSales/GetRankingsSupervisor?userId={0}&year={1}&month={2}", userId, year, month));
            return await CommunicationAction.Call<BatchResponse<RankingItem>>(js);
        }
    }
}
