/*
 * Shows a monthly sales ranking for promoters or supervisors, with a month/year picker and four
 * tabs that each re-sort the same fetched rows by a different category. Fetches start when the
 * page appears, when a month is picked and on pull-to-refresh, and each one goes through
 * FetchData. FetchData stores the returned rows in Data and then redraws the last chosen tab
 * through Show. Tapping a tab never fetches; it only rebuilds the list from Data. Year and Month
 * start at today's date, are replaced by the picker's parsed selection, and are read when each
 * fetch starts.
 */
using System;
using System.Collections.Generic;
using UpLive.Business.Core.Sale;
using UpLive.Entities.Ranking;
using PclUI.Managers.Alerts;
using Xamarin.Forms;
using UpLive.UI.Components.Sections;
using UpLive.UI.Components.Templates;
using UpLive.UI.Constants;
using UpLive.UI.Actions;
using PclUI.Pages.Navigation;
using System.Threading.Tasks;
using UpLive.UI.Extensions;
using XLabs.Forms.Controls;
using PclUI;
using PclUI.Extensions;
using PclCommunication.Response;

namespace UpLive.UI.Pages.Ranking
{
	public class RankingPage : UINavigationPage
	{
		public enum RankingType
		{
			Promoter,
			Supervisor
		}

		public enum SelectedType
		{
			Total,
			Control,
			Recharge,
			PrePaid
		}

		private RankingType Type;
		/// <summary>
		/// Starts as Total, the enum's first member, so the first successful fetch shows the Total
		/// tab unless another tab was tapped earlier.
		/// </summary>
		private SelectedType ShowType;

		private Label Total;
		private Label Control;
		private Label PrePaid;
		private Label Recharge;

		private int Year;
		private int Month;

		/// <summary>
		/// Null until a fetch succeeds; after a failed fetch the previously loaded rows stay in
		/// place.
		/// </summary>
		private List<RankingItem> Data;

		private Grid Headers;

		private Label Header;

		private ListView List;
		private ExtendedPicker YearMonthList;

		public RankingPage(string title, RankingType type) : base(ColorPalette.WHITE, ColorPalette.RED)
		{
			Year = DateTime.Today.Year;
			Month = DateTime.Today.Month;

			this.Type = type;

			this.Title = title;
			this.DefaultNavigation();
			this.InitDefinitions();
			this.InitComponents();
		}

		private void InitDefinitions()
		{
			// Rows are addressed 1 to 4 below: title label, month picker, the two-row tab header
			// block, and a list that takes the remaining height.
			this.Grid.AddRowAbsolute(40);
			this.Grid.AddRowAbsolute(40);
			this.Grid.AddRowAbsolute(80);
			this.Grid.AddRow(GridUnitType.Star);
			this.Grid.AddColumn(GridUnitType.Star);
		}

		private void InitComponents()
		{
			this.InitHeader();
			this.InitYearMonth();
			this.InitHeaders();
			this.InitList();

			this.Grid.AddChild(this.Header, 1, 1);
			this.Grid.AddChild(this.YearMonthList, 2, 1);
			this.Grid.AddChild(this.Headers, 3, 1);
			this.Grid.AddChild(this.List, 4, 1);
		}

		private void InitHeader()
		{
			this.Header = SectionHelpers.InitLabel("Selecione o Mês/Ano", 40);
		}

		private void InitYearMonth()
		{
			this.YearMonthList = new ExtendedPicker
			{
				Margin = new Thickness(5, 0),
				ItemsSource = YearMonth.GetYearMonthList(),
				HeightRequest = 40,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			// The first entry is selected before the handler is attached, so this selection does
			// not fetch; OnAppearing does the first fetch.
			this.YearMonthList.SelectFirstItem();

			this.YearMonthList.SelectedIndexChanged += YearMonthList_SelectedIndexChanged;
		}

		private void InitHeaders()
		{
			this.Headers = new Grid
			{
				Margin = new Thickness(0),
				RowSpacing = 1,
				ColumnSpacing = 1,
				BackgroundColor = ColorPalette.WHITE,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			this.Headers.AddRowAbsolute(40);
			this.Headers.AddRowAbsolute(40);
			// Row 1 holds the four tab labels, one per column; row 2 holds two caption labels,
			// each spanning two of the four columns.
			this.Headers.AddColumns(GridUnitType.Star, 4);

			this.Total = SectionHelpers.InitLabelButton("Total", ColorPalette.RED, ColorPalette.WHITE);
			this.Total.AddTapHandler(new Command(async () =>
			{
				await UIAnimations.ClickHighlight(Total, new Command(() =>
				{
					ShowTotal();
				}));
			}));
			this.Headers.AddChild(this.Total, 1, 1);

			this.Control = SectionHelpers.InitLabelButton("Controle", ColorPalette.RED, ColorPalette.WHITE);
			this.Control.AddTapHandler(new Command(async () =>
			{
				await UIAnimations.ClickHighlight(Control, new Command(() =>
				{
					ShowControl();
				}));
			}));
			this.Headers.AddChild(this.Control, 1, 2);

			this.Recharge = SectionHelpers.InitLabelButton("Recarga", ColorPalette.RED, ColorPalette.WHITE);
			this.Recharge.AddTapHandler(new Command(async () =>
			{
				await UIAnimations.ClickHighlight(Recharge, new Command(() =>
				{
					ShowRecharge();
				}));
			}));
			this.Headers.AddChild(this.Recharge, 1, 3);

			this.PrePaid = SectionHelpers.InitLabelButton("Pré-Pago", ColorPalette.RED, ColorPalette.WHITE);
			this.PrePaid.AddTapHandler(new Command(async () =>
			{
				await UIAnimations.ClickHighlight(PrePaid, new Command(() =>
				{
					ShowPrePaid();
				}));
			}));
			this.Headers.AddChild(this.PrePaid, 1, 4);

			var Name = SectionHelpers.InitLabelButton("Pomotor", ColorPalette.RED, ColorPalette.WHITE);
			var Sales = SectionHelpers.InitLabelButton("Vendas", ColorPalette.RED, ColorPalette.WHITE);

			this.Headers.AddChild(Name, 2, 1, 1, 2);
			this.Headers.AddChild(Sales, 2, 3, 1, 2);
		}

		private void InitList()
		{
			this.List = new ListView
			{
				Margin = new Thickness(0),
				ItemTemplate = new DataTemplate(typeof(RankingPageItemTemplate)),
				RefreshCommand = new Command(async () =>
				{
					// Pull-to-refresh goes through the same FetchData path, which clears
					// IsRefreshing when the request returns.
					await FetchData();
				}),
				BackgroundColor = ColorPalette.WHITE,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				SeparatorVisibility = SeparatorVisibility.None,
				IsPullToRefreshEnabled = true
			};
		}

		private Task<BatchResponse<RankingItem>> GetFetchTask()
		{
			// The page's fixed RankingType picks the endpoint; both receive the current Year and
			// Month.
			if(Type == RankingType.Promoter)
			{
				return SaleController.GetRankingsPromoter(Year, Month);
			}

			return SaleController.GetRankingsSupervisor(Year, Month);
		}

		private async Task FetchData()
		{
			// The list spinner and the indicator are both cleared before the result check, so any
			// alert appears with no spinner still running.
			this.List.IsRefreshing = true;
            await Indicator.Show();

			var response = await GetFetchTask();

            await Indicator.Hide();
			this.List.IsRefreshing = false;

			await UIAlertManager.CheckRequestResult(response);

			// A null response counts as an error through the ?? true fallback; on error the page
			// navigates back, but Show still runs afterwards with the old Data.
			if (!(response?.HasErrors ?? true))
			{
				Data = response.Entities;
			} else {
				await UIActions.Back();
			}

			Show();
		}

		private void Show()
		{
			// Data stays null until the first successful fetch; a tab tapped before that shows an
			// empty list and is kept for the redraw here.
			if (Data == null)
			{
				return;
			}

			// Replays the remembered tab so a refetch keeps the user's selection instead of
			// resetting to Total.
			switch (ShowType)
			{
				case SelectedType.Total:
					ShowTotal();
				break;
				case SelectedType.Control:
					ShowControl();
				break;
				case SelectedType.PrePaid:
					ShowPrePaid();
				break;
				case SelectedType.Recharge:
					ShowRecharge();
				break;
			}
		}

		private void ShowTotal()
		{
			ShowType = SelectedType.Total;
			List<RankingListItem> rankingData = new List<RankingListItem>();

			// With Data null this builds an empty list, yet it still records ShowType, which Show
			// honours once data arrives.
			foreach (var rankingItem in Data ?? new List<RankingItem>())
			{
				// The four Show methods differ only in the ShowType they record and the string
				// they pass to GetItem.
				rankingData.Add(RankingListItem.GetItem(rankingItem, "Total"));
			}

			ShowData(rankingData);
		}


		private void ShowControl()
		{
			ShowType = SelectedType.Control;
			List<RankingListItem> rankingData = new List<RankingListItem>();

			foreach (var rankingItem in Data ?? new List<RankingItem>())
			{
				rankingData.Add(RankingListItem.GetItem(rankingItem, "Control"));
			}

			ShowData(rankingData);
		}

		private void ShowPrePaid()
		{
			ShowType = SelectedType.PrePaid;
			List<RankingListItem> rankingData = new List<RankingListItem>();

			foreach (var rankingItem in Data ?? new List<RankingItem>())
			{
				rankingData.Add(RankingListItem.GetItem(rankingItem, "PrePaid"));
			}

			ShowData(rankingData);
		}

		private void ShowRecharge()
		{
			ShowType = SelectedType.Recharge;
			List<RankingListItem> rankingData = new List<RankingListItem>();

			foreach (var rankingItem in Data ?? new List<RankingItem>())
			{
				rankingData.Add(RankingListItem.GetItem(rankingItem, "Recharge"));
			}

			ShowData(rankingData);
		}


		private void ShowHighlight()
		{
			// The chained assignment resets all four tabs to white first, so exactly one tab ends
			// up grey.
			this.Recharge.TextColor = this.PrePaid.TextColor = this.Control.TextColor = this.Total.TextColor = ColorPalette.WHITE;

			switch (ShowType)
			{
				case SelectedType.Total:
					this.Total.TextColor = Color.Gray;
				break;
				case SelectedType.Control:
					this.Control.TextColor = Color.Gray;
				break;
				case SelectedType.PrePaid:
					this.PrePaid.TextColor = Color.Gray;
				break;
				case SelectedType.Recharge:
					this.Recharge.TextColor = Color.Gray;
				break;
			}
		}

		private void ShowData(List<RankingListItem> rankingData)
		{
			// Comparing y to x sorts descending, e.g. amounts 5, 12, 8 become 12, 8, 5; List.Sort
			// is not stable, so tied amounts may swap order.
			rankingData.Sort((x, y) => y.Amount.CompareTo(x.Amount));

			ShowHighlight();

			// A new list object is assigned every time, which replaces the whole ListView content.
			this.List.ItemsSource = rankingData;
		}

		void YearMonthList_SelectedIndexChanged(object sender, EventArgs e)
		{
			int year = 0;
			int month = 0;

			// The text is split by position: two month digits, one separator character, then the
			// year from index 3 to the end. A part that fails to parse leaves 0 in that field.
			var selected = YearMonthList.SelectedItem.ToString();
			int.TryParse(selected.Substring(3), out year);
			int.TryParse(selected.Substring(0, 2), out month);

			Year = year;
			Month = month;

			// FetchData updates views, so it is queued on the main thread and not awaited by the
			// event handler.
			Device.BeginInvokeOnMainThread(async () =>
			{
				await FetchData();
			});
		}


		protected override void OnAppearing()
		{
			// Runs every time the page appears, so returning to it from another page refetches the
			// selected month.
			Device.BeginInvokeOnMainThread(async () =>
			{
				await FetchData();
			});
		}
	}
}
