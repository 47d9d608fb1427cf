using System;
using System.Collections;
using System.Threading.Tasks;
using telneza.data.model;
using telneza.data.sqlite;
using telneza.util.strings;
using UpLive.Behaviour.Search;
using UpLive.Collection.Sal;
using UpLive.Requests;
using UpLive.UI;

namespace UpLive.Behaviour.Sale
{
    /// <summary>
    /// Vendas da geração antiga: pedidos ao servidor pelos filtros da pesquisa e promotores sem venda hoje
    /// </summary>
    public static class BehaviourSale
    {
        public delegate void NoSaleInfoUpdated();
        public static event NoSaleInfoUpdated OnNoSaleInfoUpdated;

        /// <summary>
        /// Promotores sem venda hoje, calculados em noSales
        /// </summary>
        public static IList promotersWithoutSaleToday;

        /// <summary>
        /// Pede as vendas com os filtros atuais da BehaviourSearch
        /// </summary>
        public static async Task requestSales()
        {
            try
            {
                string dateMin = UtilString.formatDatetimeToServer(BehaviourSearch.dateBegin);
                string dateMax = UtilString.formatDatetimeToServer(BehaviourSearch.dateEnd);

                RequestSal request = new RequestSal();
                await request.sales(dateMin, dateMax, BehaviourSearch.region, BehaviourSearch.ddd, BehaviourSearch.supervisor, BehaviourSearch.product, BehaviourSearch.promoter);
            }
            catch (Exception)
            {
            }
        }

        public static async Task requestSalesNotToday()
        {
            try
            {
                RequestSal request = new RequestSal();
                await request.salesNotToday();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Grava os dados recebidos e recalcula os promotores sem venda hoje
        /// </summary>
        public static Task noSales(ModelJSOn[] data)
        {
            try
            {
                using (var connection = new SQLiteData().getDb())
                {
                    if (data != null && connection != null)
                        foreach (var item in data)
                            item.initializeData(connection);
                }
                promotersWithoutSaleToday = CollectionSal.getNoSales();

                if (OnNoSaleInfoUpdated != null)
                    OnNoSaleInfoUpdated();
            }
            catch (Exception)
            {
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Avisa o usuário dos números recusados pelo servidor; vazio quando todos foram aceitos
        /// </summary>
        public static void checkInvalidNumbers(string invalidNumbers)
        {
            try
            {
                if (!string.IsNullOrEmpty(invalidNumbers))
                    UiAlertManager.Warning(string.Format("Números inválidos:\n{0}", invalidNumbers));
            }
            catch (Exception)
            {
            }
        }
    }
}
