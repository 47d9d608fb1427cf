/*
 * Stacks three result views in rows: analytics at its natural height, then the product and daily
 * charts sharing the rest of the page. A filter section spans all three rows and sits above them.
 * Each time the page appears, it reloads with the filter's current data and subscribes to later
 * filter actions. Both paths fetch sales the same way as the search page. When the response
 * reports no errors, all three views are redrawn in place.
 */
using System.Threading.Tasks;
using PclUI.Extensions;
using PclUI.Managers.Alerts;
using PclUI.Pages.Navigation;
using UpLive.Business.Core.Filters;
using UpLive.Business.Core.Sale;
using UpLive.UI.Components.Sections;
using UpLive.UI.Constants;
using UpLive.UI.Extensions;
using Xamarin.Forms;

namespace UpLive.UI.Pages.Stats
{
    public class StatsPage : UINavigationPage
    {

        StatsPageAnalytics SalesByProduct;

        SectionFilters Filters;
        
        StatsPageChartDailySales StatsChartDailySales;
        
		StatsPageChartSalesByProduct StatsChartProductSales;

        public StatsPage() : base(indicatorBackgroundColor: ColorPalette.WHITE, indicatorForegroundColor: ColorPalette.RED)
        {
			Title = "Suas Estatísticas";

            this.DefaultNavigation(hasBack: false, addNewSaleButton: true);
            InitDefinitions();
            InitComponents();
        }
                           
		/// <summary>
		/// Reads Filters.FilterData at call time, so reloading on appearance repeats the user's
		/// last filter choices.
		/// </summary>
		async Task UpdateData()
        {
			await UpdateInfo(Filters.FilterData);
        }

        void InitDefinitions()
        {
            // The Auto row takes the analytics section's natural height. The two Star rows split
            // the remaining height equally between the charts.
            Grid.AddRow(GridUnitType.Auto);

			Grid.AddRow(GridUnitType.Star);

			Grid.AddRow(GridUnitType.Star);

            Grid.AddColumn(GridUnitType.Star);
        }

        void InitComponents()
		{
			Filters = new SectionFilters(canAnimate: true);

            SalesByProduct = new StatsPageAnalytics();

			StatsChartDailySales = new StatsPageChartDailySales();

			StatsChartProductSales = new StatsPageChartSalesByProduct();

            Grid.AddChild(SalesByProduct, 1, 1);

			Grid.AddChild(StatsChartProductSales.Chart, 2, 1);

			Grid.AddChild(StatsChartDailySales.Chart, 3, 1);

            // This is added last and spans rows 1 to 3. A Grid draws later children on top, so the
            // filter covers the charts.
            Grid.AddChild(Filters, 1, 1, 3);
        }

        async Task UpdateInfo(UserDataFilter filter)
        {
			await Indicator.Show();

			// A filter part the user left unset is null, and it is sent as id 0.
			var salesResponse = await SaleController.GetSales(
				filter.Region?.reg_id ?? 0,
				filter.Ddd?.cty_id ?? 0,
				filter.Supervisor?.usr_id ?? 0,
				filter.Promoter?.usr_id ?? 0,
				filter.Product?.prd_id ?? 0,
				filter.ValueRange?.vlr_id ?? 0,
				filter.DateFrom,
				filter.DateTo
			);

			await Indicator.Hide();

			await salesResponse.CheckRequestResult();

			// If the request reports errors, the old drawings stay on screen unchanged.
			if (!salesResponse?.HasErrors ?? true)
			{
				SalesByProduct.DrawStats();

                StatsChartDailySales.DrawInfo();

				StatsChartProductSales.DrawInfo();
			}
        }

        protected override void OnAppearing()
        {
			// OnAppearing returns void and cannot await, so the reload is queued on the main
			// thread.
			Device.BeginInvokeOnMainThread(async () =>
			{
				await UpdateData();
			});

            // Paired with the removal in OnDisappearing, so the handler is never attached twice.
            Filters.OnFilterAction += UpdateInfo;
        }

        protected override void OnDisappearing()
        {
            Filters.OnFilterAction -= UpdateInfo;
        }
    }
}
