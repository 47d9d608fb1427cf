/*
 * Builds a grid with a title row and a 160-unit chart row, plotting current sales and the current
 * sales goal of every stored product as two bar series. The constructor first subscribes
 * drawCharts to the sales-update and search-parameter events, then builds the grid and draws once.
 * Each later event clears the chart's series and fills them again. Destroy removes the same two
 * handlers from those static events.
 */
using System;
using Xamarin.Forms;
using UpLive.Behaviour.Search;
using UpLive.Collection.Srp;
using UpLive.Collection.Slg;
using UpLive.Mvc.PrdProduct;
using UpLive.Requests;
using UpLive.UI.Templates;
using ValmeNia;
using Syncfusion.SfChart.XForms;
using System.Collections.ObjectModel;
using telneza.data.sqlite;

namespace UpLive.UI.Components.SalesByProduct
{
	public class UiComponentSalesByProduct
	{
		public Grid grid;
		public SfChart chart;

		public UiComponentSalesByProduct()
		{
			init();
		}

		private void init()
		{
			InitEvents();
			initGrid();
		}

		private void initGrid()
		{
			grid = UiGrid.getGridStart(0, 0);
			grid.VerticalOptions = LayoutOptions.Start;
			UiGrid.addColumn(grid, GridUnitType.Star);
			UiGrid.addRow(grid, GridUnitType.Auto);
			UiGrid.addRowAbsolute(grid, 160);
			drawHeaders();
			drawCharts();
		}

		/// <summary>
		/// Returns null if any property assignment throws.
		/// </summary>
		private Label getHeader(String header)
		{
			try
			{
				Label lblHeader = new Label ();
				lblHeader.Text = header;
				lblHeader.TextColor = UiColorPallete.WHITE;
				lblHeader.FontAttributes = FontAttributes.Bold;
				lblHeader.BackgroundColor = UiColorPallete.RED;
				lblHeader.VerticalOptions = LayoutOptions.FillAndExpand;
				lblHeader.HorizontalOptions = LayoutOptions.FillAndExpand;
				lblHeader.VerticalTextAlignment = TextAlignment.Center;
				lblHeader.HorizontalTextAlignment = TextAlignment.Center;
				return lblHeader;
			} catch (Exception) {}
			return null;
		}

		private void drawHeaders()
		{
			UiGrid.addChild(grid, UiTemplates.getTitleLabel("Vendas por Produto"), 1, 1, 1, 1);
		}

		/// <summary>
		/// The category axis puts each product's label between ticks, and the value axis is pinned
		/// at zero; returns null if construction throws.
		/// </summary>
		private SfChart getChart()
		{
			try
			{
				SfChart chart = new SfChart () 
				{ 
					VerticalOptions = LayoutOptions.FillAndExpand, 
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				chart.Margin = new Thickness (0);
				chart.PrimaryAxis = new CategoryAxis () { LabelPlacement = LabelPlacement.BetweenTicks };
				chart.PrimaryAxis.MajorTickStyle.TickSize = 5;
				chart.PrimaryAxis.MajorTickStyle.StrokeWidth = 5;
				chart.PrimaryAxis.LabelStyle.TextColor = Color.Black;
				chart.SecondaryAxis = new NumericalAxis () { Minimum = 0 };
				return chart;
			}
			catch (System.Exception) {}
			return null;
		}

		/// <summary>
		/// The first call creates the chart and places it in the grid; later calls reuse it and
		/// only clear its series, so repeated events never add a second chart.
		/// </summary>
		private void drawCharts()
		{
			if (chart == null)
			{
				chart = getChart();
				UiGrid.addChild(grid, chart, 2, 1, 1, 1);
			}
			else
				chart.Series.Clear();
			BarSeries goalSeries = new BarSeries();
			ObservableCollection<ChartDataPoint> dataListGoal = new ObservableCollection<ChartDataPoint>();
			BarSeries salesSeries = new BarSeries();
			ObservableCollection<ChartDataPoint> dataListSales = new ObservableCollection<ChartDataPoint>();
			// One color covers the whole sales series: it turns red once any product's goal
			// exceeds its sales, e.g. goals 10 and 5 against sales 12 and 3 make every sales bar
			// red.
			Color salesColor = Color.Blue;
			foreach (PrdProductModel product in SQLiteModel.all<PrdProductModel>())
			{
				// Assumes every stored product has a prdId.
				int goalTotal = CollectionSlg.currentSalesGoalByProduct(product.prdId.Value);
				int salesTotal = CollectionSrp.currentSalesByProduct(product.prdId.Value);
				dataListSales.Add(new ChartDataPoint (product.ToString(), salesTotal));
				dataListGoal.Add(new ChartDataPoint (product.ToString(), goalTotal));
				if (goalTotal > salesTotal)
				{
					salesColor = Color.Red;
				}
			}
			salesSeries.DataMarker = new ChartDataMarker();
			salesSeries.ItemsSource = dataListSales;
			salesSeries.Color = salesColor;
			goalSeries.DataMarker = new ChartDataMarker();
			goalSeries.ItemsSource = dataListGoal;
			goalSeries.Color = Color.Yellow;
			goalSeries.AnimationDuration = 0.8;
			goalSeries.EnableAnimation = true;
			salesSeries.AnimationDuration = 0.8;
			salesSeries.EnableAnimation = true;
			// New collections are built and assigned on every draw rather than updated in place.
			chart.Series.Add(salesSeries);
			chart.Series.Add(goalSeries);
		}

		public void InitEvents()
		{
			RequestSal.onSalesInfoUpdated += drawCharts;
			BehaviourSearch.OnSearchParameterChanged += drawCharts;
		}

		public void Destroy()
		{
			RequestSal.onSalesInfoUpdated -= drawCharts;
			BehaviourSearch.OnSearchParameterChanged -= drawCharts;
		}
	}
}
