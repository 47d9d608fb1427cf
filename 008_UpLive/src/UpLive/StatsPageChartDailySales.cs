/*
 * Builds an area chart of daily sales. The constructor creates the chart once, and each DrawInfo
 * call replaces its series with points read from SaleController.SalesReportPerDate, sorted by date
 * and labelled day/month.
 */
using System.Collections.ObjectModel;
using System.Linq;
using PclChart;
using Syncfusion.SfChart.XForms;
using UpLive.Business.Core.Sale;
using UpLive.UI.Constants;
using Xamarin.Forms;
using System;

namespace UpLive
{
    public class StatsPageChartDailySales
    {
        public SfChart Chart;

        public StatsPageChartDailySales()
        {
            this.Chart = PclChart.Chart.CreateDefaultChart("Vendas Diárias", "Dias", "Vendas");
            this.Chart.Margin = new Thickness(10, 0, 10, 40);
            this.Chart.VerticalOptions = LayoutOptions.StartAndExpand;
            this.Chart.HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        public void DrawInfo()
        {
            // Clearing first makes repeated calls redraw the chart instead of stacking area
            // series.
            this.Chart.Series.Clear();

            var data = this.GetData();
            var series = new AreaSeries()
            {
                Color = ColorPalette.BLUE,
                ItemsSource = data,
                EnableAnimation = true,
                AnimationDuration = 0.8
            };
            this.Chart.Series.Add(series);
        }

        ObservableCollection<ChartDataPoint> GetData()
        {
            ObservableCollection<ChartDataPoint> data = new ObservableCollection<ChartDataPoint>();

            // A null report and an empty one both give an empty collection, so the chart shows no
            // points.
            var list = SaleController.SalesReportPerDate == null ? null : SaleController.SalesReportPerDate.Keys.ToList();
            if (list?.Count > 0)
            {
                // Ascending sort keeps the x axis chronological, so keys 03/05 and 01/05 plot as
                // 01/05 then 03/05.
                list.Sort((x, y) => x.CompareTo(y));
                foreach (var item in list)
                    data.Add(new ChartDataPoint(item.ToString("dd/MM"), SaleController.SalesReportPerDate[item]));
            }

            return data;
        }
    }
}
