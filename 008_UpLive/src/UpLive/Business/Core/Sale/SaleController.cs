/*
 * Loads sales from SalesRequester into shared static state and derives per-field sale counts that
 * the UI reads back. GetSales and GetTodaySales first clear every field, then on a successful
 * response store the list in Sales and rebuild all seven count maps from it. Filter narrows Sales
 * by the chosen fields and rebuilds the maps from that subset, so the counts always reflect the
 * most recent load or filter. The remaining methods either read those maps or pass calls through
 * to SalesRequester using the logged-in user's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PclCommunication.Response;
using UpLive.Business.Core.Login;
using UpLive.Entities.List;
using UpLive.Entities.Ranking;
using MiviTec.Entities.Sale;

namespace UpLive.Business.Core.Sale
{
    public static class SaleController
    {
        /// <summary>
        /// The last successfully loaded, unfiltered list; Filter always starts again from this list
        /// rather than from earlier filter results.
        /// </summary>
        public static List<AppSale> Sales;
        /// <summary>
        /// Set only when Filter rebuilds the maps from a non-null list; an unfiltered rebuild
        /// leaves it unchanged, and only ClearData resets it.
        /// </summary>
        public static List<AppSale> FilteredSales;
        /// <summary>
        /// Keys are exact DateTime values, so sales whose timestamps differ in any part count under
        /// separate keys.
        /// </summary>
        public static Dictionary<DateTime, int> SalesReportPerDate;
        public static Dictionary<int, int> SalesReportPerDdd;
        public static Dictionary<int, int> SalesReportPerRegion;
        public static Dictionary<int, int> SalesReportPerProduct;
        public static Dictionary<int, int> SalesReportPerPromoter;
        public static Dictionary<int, int> SalesReportPerSubproduct;
        public static Dictionary<int, int> SalesReportPerSupervisor;

        /// <summary>
        /// Resets every list and count, so after a failed load none holds the previous period's
        /// data.
        /// </summary>
        private static void ClearData()
        {
            Sales = null;
            FilteredSales = null;
            SalesReportPerDate = null;
            SalesReportPerProduct = null;
            SalesReportPerSupervisor = null;
            SalesReportPerSubproduct = null;
            SalesReportPerPromoter = null;
            SalesReportPerRegion = null;
            SalesReportPerDdd = null;
        }

        public static async Task<BatchResponse<AppSale>> GetSales(int region,
            int ddd,
            int supervisor,
            int promoter,
            int product,
            int valueRange,
            DateTime? from,
            DateTime? to)
        {
            // Clearing first means a failed or null response leaves Sales and the report maps
            // null instead of showing the previous period's data.
            ClearData();

            var response = await
                SalesRequester.GetSales(region,
                    ddd,
                    supervisor,
                    promoter,
                    product,
                    valueRange,
                    from,
                    to);
            // A null response gives null here and an error response gives true, so neither stores
            // data; the response is still returned so the caller can inspect it.
            if (response?.HasErrors == false)
            {
                Sales = response.Entities;
                InitSalesMapping();
            }

            return response;
        }

        public static async Task<BatchResponse<SingleListItem>> NoSalesToday()
        {
            // Reads LoginController.User.Id, so a user must be logged in before this is called, as
            // for the other per-user calls below.
            return await SalesRequester.NoSalesToday(LoginController.User.Id);
        }

        public static async Task<BatchResponse<AppSale>> GetTodaySales()
        {
            ClearData();

            var response = await SalesRequester.GetTodaySales(LoginController.User.Id);
            if (response?.HasErrors == false)
            {
                Sales = response.Entities;
                InitSalesMapping();
            }

            return response;
        }

        /// <summary>
        /// Replaces all seven maps with new ones on every call, so counts never add up across
        /// calls. For example, sales of products 3, 3 and 5 give SalesReportPerProduct {3: 2, 5:
        /// 1}.
        /// </summary>
        private static void InitSalesMapping(List<AppSale> saleData = null)
        {
            SalesReportPerDate = new Dictionary<DateTime, int>();
            SalesReportPerDdd = new Dictionary<int, int>();
            SalesReportPerRegion = new Dictionary<int, int>();
            SalesReportPerProduct = new Dictionary<int, int>();
            SalesReportPerPromoter = new Dictionary<int, int>();
            SalesReportPerSubproduct = new Dictionary<int, int>();
            SalesReportPerSupervisor = new Dictionary<int, int>();

            // A null argument means count Sales, and FilteredSales keeps whatever value it had
            // before.
            if (saleData == null)
                saleData = Sales;
            else
                FilteredSales = saleData;

            // With a null or empty list the maps remain empty rather than null, so readers see
            // zero counts instead of a missing map.
            if (saleData?.Count > 0)
            {
                foreach (var sale in saleData)
                {
                    // An unseen key is inserted at 0 and then incremented, so each sale adds
                    // exactly one to each of the seven maps.
                    if (!SalesReportPerDdd.ContainsKey(sale.Ddd))
                        SalesReportPerDdd.Add(sale.Ddd, 0);

                    SalesReportPerDdd[sale.Ddd]++;

                    if (!SalesReportPerDate.ContainsKey(sale.Date))
                        SalesReportPerDate.Add(sale.Date, 0);

                    SalesReportPerDate[sale.Date]++;

                    if (!SalesReportPerRegion.ContainsKey(sale.Region))
                        SalesReportPerRegion.Add(sale.Region, 0);

                    SalesReportPerRegion[sale.Region]++;

                    if (!SalesReportPerPromoter.ContainsKey(sale.Promoter))
                        SalesReportPerPromoter.Add(sale.Promoter, 0);

                    SalesReportPerPromoter[sale.Promoter]++;

                    if (!SalesReportPerProduct.ContainsKey(sale.Product))
                        SalesReportPerProduct.Add(sale.Product, 0);

                    SalesReportPerProduct[sale.Product]++;

                    if (!SalesReportPerSubproduct.ContainsKey(sale.Subproduct))
                        SalesReportPerSubproduct.Add(sale.Subproduct, 0);

                    SalesReportPerSubproduct[sale.Subproduct]++;

                    if (!SalesReportPerSupervisor.ContainsKey(sale.Supervisor))
                        SalesReportPerSupervisor.Add(sale.Supervisor, 0);

                    SalesReportPerSupervisor[sale.Supervisor]++;
                }
            }
        }

        /// <summary>
        /// Each argument that is null or not positive leaves that field unfiltered. For example,
        /// region 2 with everything else null keeps only the sales in region 2. Each step builds a
        /// new list with ToList, so Sales itself is not changed. Product cannot be filtered here,
        /// but SalesReportPerProduct is still recounted from the subset.
        /// </summary>
        public static void Filter(int? region, int? ddd, int? supervisor, int? promoter, int? subProduct)
        {
            List<AppSale> filteredSales = Sales;

            // Once the list is null or empty, the later steps are skipped because there is nothing
            // left to narrow.
            if (filteredSales?.Count > 0)
            {
                if ((region ?? 0) > 0)
                {
                    filteredSales = filteredSales.Where(sale => sale.Region == region.Value).ToList();
                }
            }

            if (filteredSales?.Count > 0)
            {
                if ((ddd ?? 0) > 0)
                {
                    filteredSales = filteredSales.Where(sale => sale.Ddd == ddd.Value).ToList();
                }
            }

            if (filteredSales?.Count > 0)
            {
                if ((supervisor ?? 0) > 0)
                {
                    filteredSales = filteredSales.Where(sale => sale.Supervisor == supervisor.Value).ToList();
                }
            }

            if (filteredSales?.Count > 0)
            {
                if ((promoter ?? 0) > 0)
                {
                    filteredSales = filteredSales.Where(sale => sale.Promoter == promoter.Value).ToList();
                }
            }

            if (filteredSales?.Count > 0)
            {
                if ((subProduct ?? 0) > 0)
                {
                    filteredSales = filteredSales.Where(sale => sale.Subproduct == subProduct.Value).ToList();
                }
            }

            // With no active filters this passes Sales itself, so FilteredSales refers to the same
            // list. If Sales is null, the null counts as no argument, which yields empty maps.
            InitSalesMapping(filteredSales);
        }

        /// <summary>
        /// Returns 0 before any successful load, after a failed one, or when the product has no
        /// sales; TryGetValue sets result to 0 on a miss.
        /// </summary>
        public static int GetSalesPerProduct(int productId)
        {
            var result = 0;
            if (SalesReportPerProduct == null)
                return result;

            SalesReportPerProduct.TryGetValue(productId, out result);
            return result;
        }

        /// <summary>
        /// Returns the live shared map rather than a copy. The map can be null after ClearData, and
        /// any state not listed, including a date or product view, yields null.
        /// </summary>
        public static Dictionary<int, int> GetSalesByPresentationState(PresentationController.PresentationState state)
        {
            switch (state)
            {
                case PresentationController.PresentationState.Region:
                    return SalesReportPerRegion;
                case PresentationController.PresentationState.Ddd:
                    return SalesReportPerDdd;
                case PresentationController.PresentationState.Supervisor:
                    return SalesReportPerSupervisor;
                case PresentationController.PresentationState.Promoter:
                    return SalesReportPerPromoter;
                case PresentationController.PresentationState.SubProduct:
                    return SalesReportPerSubproduct;
                default:
                    return null;
            }
        }

        public static async Task<BatchResponse<RankingItem>> GetRankingsPromoter(int year, int month)
        {
            // Rankings come back for the given year and month as seen by the current user.
            return await SalesRequester.GetRankingsPromoter(LoginController.User.Id, year, month);
        }

        public static async Task<BatchResponse<RankingItem>> GetRankingsSupervisor(int year, int month)
        {
            return await SalesRequester.GetRankingsSupervisor(LoginController.User.Id, year, month);
        }
    }
}
