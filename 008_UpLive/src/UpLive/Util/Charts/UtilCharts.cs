/*
 * Builds charts. GetChart makes a full-size chart with a category axis and a value axis starting
 * at zero. pieChart puts one pie series on such a chart, with a legend on top and percentage
 * labels. Both return null when building throws.
 */
using telneza.data.model;
using Syncfusion.SfChart.XForms;
using UpLive.Collection.Srp;
using UpLive.Collection.Slg;
using UpLive.Mvc.PrdProduct;
using UpLive.Requests;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using UpLive.Mvc.SlgSalesGoal;

namespace UpLive.Util.Charts
{
	public static class UtilCharts
	{
		public static SfChart pieChart(ObservableCollection<ChartDataPoint> data, bool isPositionOutside = false)
		{
			try
			{
				SfChart chart = GetChart();
				PieSeries pieSeries = new PieSeries();

				chart.Legend = new ChartLegend();
				chart.Legend.DockPosition = LegendPlacement.Top;

				pieSeries.DataMarker = new ChartDataMarker();
				pieSeries.DataMarker.LabelContent = LabelContent.Percentage;
				pieSeries.DataMarker.ShowMarker = true;

				// An explicit request or more than six points moves labels outside with smart
				// placement, e.g. seven points always get outside labels.
				if (isPositionOutside || data.Count > 6)
				{
					pieSeries.EnableSmartLabels = true;
					pieSeries.DataMarkerPosition = CircularSeriesDataMarkerPosition.OutsideExtended;
				}

				pieSeries.ItemsSource = data;
				chart.Series.Add(pieSeries);

				pieSeries.EnableTooltip = true;
				pieSeries.EnableAnimation = true;
				pieSeries.AnimationDuration = 0.8;

				return chart;
			}
			catch (System.Exception)
			{}
			return null;
		}

		/// <summary>
		/// Unlike the chart in the sales-by-product component, the category axis keeps its default
		/// label placement and tick style.
		/// </summary>
		public static SfChart GetChart()
		{
			try
			{
				SfChart chart = new SfChart () 
				{ 
					VerticalOptions = LayoutOptions.FillAndExpand, 
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				chart.Margin = new Thickness (0);
				chart.PrimaryAxis = new CategoryAxis ();
				chart.PrimaryAxis.LabelStyle.TextColor = Color.Black;
				chart.SecondaryAxis = new NumericalAxis () { Minimum = 0 };
				return chart;
			}
			catch (System.Exception) {}
			return null;
		}
	}
}
