/*
 * Shows one full-page filter section. When that section raises its filter action, the page fetches
 * the sales that match the chosen filters and then opens the sales results page, but only if the
 * request reports no errors. The handler is attached in OnAppearing and detached in
 * OnDisappearing, so filtering reacts only while the page is shown.
 */
using PclUI.Extensions;
using PclUI.Managers.Alerts;
using PclUI.Pages.Navigation;
using System.Threading.Tasks;
using UpLive.Business.Core.Filters;
using UpLive.Business.Core.Sale;
using UpLive.UI.Actions;
using UpLive.UI.Components.Sections;
using UpLive.UI.Constants;
using UpLive.UI.Extensions;
using Xamarin.Forms;

namespace UpLive.UI.Pages.Search
{
	public class SearchPage : UINavigationPage
	{
		SectionFilters Filters;

		public SearchPage() : base(indicatorBackgroundColor: ColorPalette.WHITE, indicatorForegroundColor: ColorPalette.RED)
		{
			Title = "Pesquisar Vendas";

			this.DefaultNavigation(hasBack: true, addNewSaleButton: true);
			InitDefinitions();
			InitComponents();
		}

		void InitDefinitions()
		{
			Grid.AddRow(GridUnitType.Star);

			Grid.AddColumn(GridUnitType.Star);
		}

		void InitComponents()
		{
			Filters = new SectionFilters(canAnimate: false)
			{
				VerticalOptions = LayoutOptions.StartAndExpand
			};

			Grid.AddChild(Filters, 1, 1);
		}

		async Task UpdateInfo(UserDataFilter filter)
		{
			await Indicator.Show();

			// A filter part the user left unset is null, and it is sent as id 0.
			var saleResponse = await SaleController.GetSales(
				filter.Region?.reg_id ?? 0,
				filter.Ddd?.cty_id ?? 0,
				filter.Supervisor?.usr_id ?? 0,
				filter.Promoter?.usr_id ?? 0,
				filter.Product?.prd_id ?? 0,
				filter.ValueRange?.vlr_id ?? 0,
				filter.DateFrom,
				filter.DateTo
			);

			// The indicator is hidden before the result is checked, so it does not stay up behind
			// any alert that CheckRequestResult shows.
			await Indicator.Hide();

			await saleResponse.CheckRequestResult();

			if (!saleResponse?.HasErrors ?? true)
				await UIActions.SearchSalesPage(false);
		}

		protected override void OnAppearing()
		{
			Filters.OnFilterAction += UpdateInfo;
		}

		protected override void OnDisappearing()
		{
			// Detaching here stops the next OnAppearing from adding a second subscription.
			Filters.OnFilterAction -= UpdateInfo;
		}
	}
}
