/*
 * Builds a bar chart of sales per product from SaleController.SalesReportPerProduct. The
 * constructor sets up the chart's look once. Each DrawInfo call rebuilds every series from the
 * report as it stands then, with one stacking bar series holding a single point per product.
 */
using PclChart;
using Syncfusion.SfChart.XForms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UpLive.Business.Core.Sale;
using UpLive.UI.Constants;
using MiviTec.Database;
using Xamarin.Forms;

namespace UpLive
{
    public class StatsPageChartSalesByProduct
    {
        public SfChart Chart;

        public StatsPageChartSalesByProduct()
        {
            Chart = PclChart.Chart.CreateDefaultChart("Vendas por Produto", "Produto", "Vendas");

            Chart.Margin = new Thickness(10, 0, 10, 40);
            // The product axis is hidden, so per-product labels come from the data markers and
            // legend rather than axis ticks.
            Chart.PrimaryAxis.IsVisible = false;
            Chart.VerticalOptions = LayoutOptions.EndAndExpand;
            Chart.HorizontalOptions = LayoutOptions.FillAndExpand;
            Chart.Legend = new ChartLegend { };
            Chart.Legend.LabelStyle.TextColor = Color.Blue;
            Chart.Legend.LabelStyle.Font = Font.SystemFontOfSize(18, FontAttributes.Bold);
            Chart.Legend.LabelStyle.Margin = 5;
        }

        public void DrawInfo()
        {
            // Old series are dropped first so that repeated calls replace the bars instead of
            // piling them up.
            Chart.Series.Clear();
            var series = GetSeries();

            // An empty report leaves the chart with no series.
            if (series?.Count > 0)
            {
                foreach (var serie in series)
                {
                    Chart.Series.Add(serie);
                }
            }
        }

        private List<StackingBarSeries> GetSeries()
        {
            List<StackingBarSeries> series = new List<StackingBarSeries>();

            // Copies the keys into a list; a null report yields null here and an empty chart.
            var productsId = SaleController.SalesReportPerProduct?.Keys.ToList();
            if (productsId?.Count > 0)
            {
                foreach (var productId in productsId)
                {
                    // The static report is read again for each product, so the key is checked
                    // against it each time before indexing.
                    if (SaleController.SalesReportPerProduct?.ContainsKey(productId) ?? false)
                    {
                        // Each product gets its own series with one point. X is the product's
                        // ToString, or null when no product has that id, and Y is the product's
                        // value in the report.
                        var serie = new StackingBarSeries
                        {
                            ItemsSource = new ObservableCollection<ChartDataPoint> { new ChartDataPoint(PclData.Business.Database.DbContext.GetObject<prd_product>(productId)?.ToString(), SaleController.SalesReportPerProduct[productId]) },
                            XBindingPath = "XValue",
                            YBindingPath = "YValue",
                            EnableAnimation = true,
                            AnimationDuration = 0.8,
                            DataMarker = new ChartDataMarker()
                            {
                                ShowLabel = true,
                                LabelStyle = { TextColor = ColorPalette.WHITE },
                            },
                        };
                        series.Add(serie);
                    }
                }
            }
            return series;
        }
    }
}
