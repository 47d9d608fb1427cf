/*
 * Ranking page listing promoter positions in a control column and a recharge column. Init builds
 * the title and grid, inserts the region selector between them only for MASTER users, sets the
 * page content and fills the grid once. CalculateGridContent refetches both ranking lists from
 * CollectionSrp, rebuilds the columns and rows, and swaps the grid for a no-sales label when no
 * rows result. While the page is shown it also reruns on every search parameter change, through a
 * subscription added in OnAppearing and removed in OnDisappearing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using XLabs.Forms.Controls;
using Xamarin.Forms;

using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfChart.XForms;
using RoundedBoxView.Forms.Plugin.Abstractions;
using ValmeNia;
using UpLive.Behaviour.User;
using UpLive.UI.Components.GroupingSelector;
using UpLive.Collection.Srp;
using UpLive.Collection;
using UpLive.Behaviour.Search;

namespace UpLive.UI.Pages.Ranking
{
	/// <summary>
	/// One grid row; its property names Ranking, Control and Recharge are the MappingName values of
	/// the columns in CalculateGridContent.
	/// </summary>
	public class UIPageRankingData
	{
		public UIPageRankingData()
		{

		}
		public int Ranking { get; set; }
		public string Control { get; set; }
		public string Recharge { get; set; }
	}

	public class UIPageRanking : ContentPage
	{
		public Label LabelTitle;
		public Label LabelNoSales;
		public SfDataGrid DataGrid;
		public StackLayout StackContent;
		public ObservableCollection<UIPageRankingData> GridContent;
		public ObservableCollection<ChartDataPoint> dataControl;
		public ObservableCollection<ChartDataPoint> dataRecharge;
		public UIPageRanking()
		{
			Title = "UpLive!";
			this.clearBackText();
			// GridContent must exist before Init runs, because CalculateGridContent clears and
			// fills it.
			GridContent = new ObservableCollection<UIPageRankingData>();
			Init("Ranking atualizado dos Promotores");
		}

		void Init(string title)
		{
			// The grid and labels are created first because the StackLayout initializer below puts
			// LabelTitle and DataGrid into its children.
			InitGrid();
			InitLabel(title);
			UiComponentGroupingSelector groupingSelector = new UiComponentGroupingSelector();
			groupingSelector.BeingDisplayed = false;
			if (groupingSelector.StackRegionDdd != null)
				groupingSelector.StackRegionDdd.VerticalOptions = LayoutOptions.Start;
			if (groupingSelector.StackPromoter != null)
				groupingSelector.StackPromoter.VerticalOptions = LayoutOptions.Start;

			this.StackContent = new StackLayout
			{
				Padding = 0,
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Children = { LabelTitle, DataGrid, }
			};
			if (BehaviourUser.permission == UserBehaviourPermission.MASTER)
			{
				// Index 1 places the region selector just under the title and above the grid.
				this.StackContent.Children.Insert(1, groupingSelector.StackRegionDdd);
			}
			this.Content = StackContent;
			// This runs after StackContent is built because it adds and removes StackContent
			// children.
			CalculateGridContent();
		}

		void InitGrid()
		{
			DataGrid = new SfDataGrid()
			{
				ColumnSizer = Syncfusion.SfDataGrid.XForms.ColumnSizer.LastColumnFill,
				AllowSorting = true,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};
		}

		void InitLabel(string title)
		{
			LabelTitle = new Label
			{
				Text = title,
				TextColor = UiColorPallete.WHITE,
				FontAttributes = FontAttributes.Bold,
				BackgroundColor = UiColorPallete.RED,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
			};

			LabelNoSales = new Label
			{
				Text = "Não houve vendas no período...",
				TextColor = UiColorPallete.BLACK,
				FontAttributes = FontAttributes.Bold,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
			};
		}


		void CalculateGridContent()
		{
			dataControl = CollectionSrp.RankingControl();
			dataRecharge = CollectionSrp.RankingRecharge();

			GridContent.Clear();
			// Columns are cleared and re-added on each call, so repeated recalculations do not
			// pile up duplicate columns.
			DataGrid.Columns.Clear();

			DataGrid.Columns.Add(new GridTextColumn()
			{
				MappingName = "Ranking",
				HeaderText = "Ranking"
			});

			DataGrid.Columns.Add(new GridTextColumn()
			{
				MappingName = "Control",
				HeaderText = "Controle"
			});

			DataGrid.Columns.Add(new GridTextColumn()
			{
				MappingName = "Recharge",
				HeaderText = "Recarga"
			});

			// The row count is the longer of the two lists. With 3 control points and 5 recharge
			// points, there are 5 rows, and rows 4 and 5 show an empty Control.
			var count = 0;
			if (dataControl.Count > dataRecharge.Count)
			{
				count = dataControl.Count;
			}
			else
			{
				count = dataRecharge.Count;
			}

			for (int i = 0; i < count; i++)
			{
				UIPageRankingData rankingRow = new UIPageRankingData
				{
					Ranking = i+1,
					Control = i < dataControl.Count ? dataControl[i].XValue.ToString() : string.Empty,
					Recharge = i < dataRecharge.Count ? dataRecharge[i].XValue.ToString() : string.Empty,
				};

				GridContent.Add(rankingRow);
			}

			DataGrid.ItemsSource = GridContent;

			// With no rows, the grid is taken out and the no-sales label appended. Otherwise the
			// grid is appended back if it is missing and the label is removed.
			if (GridContent.Count == 0)
			{
				if (DataGrid != null && this.StackContent.Children.Contains(DataGrid))
					this.StackContent.Children.Remove(DataGrid);
				if (LabelNoSales != null && !this.StackContent.Children.Contains(LabelNoSales))
					this.StackContent.Children.Add(LabelNoSales);
			}
			else
			{
				if (DataGrid != null && !this.StackContent.Children.Contains(DataGrid))
					this.StackContent.Children.Add(DataGrid);
				if (LabelNoSales != null && this.StackContent.Children.Contains(DataGrid))
					this.StackContent.Children.Remove(LabelNoSales);
			}
		}

		protected override void OnAppearing()
		{
			// The first fill comes from the constructor. This handler only adds recalculation on
			// search changes while the page is visible.
			BehaviourSearch.OnSearchParameterChanged += CalculateGridContent;
		}

		protected override void OnDisappearing()
		{
			BehaviourSearch.OnSearchParameterChanged -= CalculateGridContent;
		}
	}
}
