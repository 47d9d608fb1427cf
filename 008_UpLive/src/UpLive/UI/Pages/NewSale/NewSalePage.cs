/*
 * Shows a new-sale entry section above a list of pending sales. The section raises two events:
 * adding a sale reloads the list from the sale controller, and sending runs the upload under a
 * busy indicator, shows an error, success or warning alert from the processed result, and reloads
 * the list. When the page disappears it tells the controller to finish the sales and unhooks both
 * handlers.
 */
using PclUI.Extensions;
using PclUI.Pages.Navigation;
using System;
using System.Threading.Tasks;
using UpLive.Business.Core.Sale;
using UpLive.UI.Constants;
using UpLive.UI.Extensions;
using Xamarin.Forms;

namespace UpLive.UI.Pages.NewSale
{
    public class NewSalePage : UINavigationPage
    {
        private ListView Sales;
        private SectionNewSale SaleInfo;

        public NewSalePage() : base(ColorPalette.WHITE, ColorPalette.RED)
        {
            Title = "Nova Venda";
            this.DefaultNavigation(true);
            InitDefinitions();
            InitComponents();
        }

        private void InitDefinitions()
        {
            // The first row is Auto so the entry section keeps its natural height, and the Star
            // row gives the list all remaining space.
            Grid.AddRow(GridUnitType.Auto);
            Grid.AddRow(GridUnitType.Star);
            Grid.AddColumn(GridUnitType.Star);
        }

        private void InitComponents()
        {
            SaleInfo = new SectionNewSale();
            SaleInfo.OnSaleAdded += SaleInfo_OnSaleAdded;
            SaleInfo.OnSalesSent += SaleInfo_OnSalesSent;
            Grid.AddChild(SaleInfo, 1, 1, 1, 1);

            Sales = new ListView()
            {
                ItemTemplate = new DataTemplate(typeof(NewSaleItemTemplate)),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            Grid.AddChild(Sales, 2, 1, 1, 1);
        }

        private void PopulateSalesList()
        {
            // The list is reloaded from the controller on each call.
            Sales.ItemsSource = NewSaleController.GetSales();
        }

        private void SaleInfo_OnSaleAdded()
        {
            PopulateSalesList();
        }

        private async Task SaleInfo_OnSalesSent()
        {
            await Indicator.Show();

            var result = await NewSaleController.SendSales();

            // The indicator stays up through both sending and processing, and is hidden before any
            // alert appears.
            var response = NewSaleController.ProcessResult(result);

            await Indicator.Hide();

            switch (response.Status)
            {
                case UpLive.Entities.NewSale.NewSaleResult.Result.Error:
                    await PclUI.Managers.Alerts.UIAlertManager.AlertError(response.Message);
                    break;

                case UpLive.Entities.NewSale.NewSaleResult.Result.Success:
                    await PclUI.Managers.Alerts.UIAlertManager.AlertSuccess(response.Message);
                    break;

                // Any status other than Error or Success is shown as a warning.
                default:
                    await PclUI.Managers.Alerts.UIAlertManager.AlertWarning(response.Message);
                    break;
            }

            // The list is reloaded after the alert is awaited, whatever the status was.
            PopulateSalesList();
        }

        protected override void OnDisappearing()
        {
            NewSaleController.FinishSales();
            // Unhooking both handlers stops the section from calling back into this page once it
            // has left the screen.
            SaleInfo.OnSaleAdded -= SaleInfo_OnSaleAdded;
            SaleInfo.OnSalesSent -= SaleInfo_OnSalesSent;
        }
    }
}
