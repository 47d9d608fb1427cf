/*
 * Shows the list of promoters who have no sale today. Each time the page appears it asks
 * SaleController for that list. On success it puts the count in the header label and the entities
 * in the list. On failure, or when the response is null, it reports the result and navigates back.
 * The constructor only builds the grid and the controls, so the header reads a total of 0 until
 * the first fetch completes.
 */
using System;
using System.Threading.Tasks;
using PclCommunication.Response;
using PclData.Business.Database;
using PclUI.Extensions;
using PclUI.Managers.Alerts;
using PclUI.Pages.Navigation;
using UpLive.Business.Core.Sale;
using UpLive.Entities.List;
using UpLive.UI.Actions;
using UpLive.UI.Components.Sections;
using UpLive.UI.Components.Templates;
using UpLive.UI.Constants;
using UpLive.UI.Extensions;
using Xamarin.Forms;

namespace UpLive.UI.Pages.NoSalesToday
{
    public class NoSalesTodayPage : UINavigationPage
    {
        private Label Label;
        private ListView List;

        public NoSalesTodayPage() : base(ColorPalette.WHITE, ColorPalette.RED)
        {
            Title = $"Sem Venda em {DateTime.Now.ToString("dd/MM/yy")}";

            this.DefaultNavigation();

            InitDefinitions();
            InitComponents();
        }

        private void InitDefinitions()
        {
            Grid.AddRow(GridUnitType.Auto);
            Grid.AddRow(GridUnitType.Star);
            Grid.AddColumn(GridUnitType.Star);
        }

        private void InitComponents()
        {
            // Placeholder text until FetchNoSalesData replaces it with the response's EntityCount.
            Label = SectionHelpers.InitLabel(GetTitle(0), 40);

            List = new ListView
            {
                ItemTemplate = new DataTemplate(typeof(SimpleListTemplate)),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            Grid.AddChild(Label, 1, 1);

            Grid.AddChild(List, 2, 1);
        }

        private async Task FetchNoSalesData()
        {
            await Indicator.Show();

            var request = await SaleController.NoSalesToday();

            // The indicator is hidden before the result is checked, so it is gone on both the
            // success path and the back-navigation path.
            await Indicator.Hide();

            await UIAlertManager.CheckRequestResult(request);

            // Through ?? true a null request counts as a failure, so only a non-null response
            // without errors fills the page.
            if (!(request?.HasErrors ?? true))
            {
                Label.Text = GetTitle(request.EntityCount);
                List.ItemsSource = request.Entities;
                return;
            }

            await UIActions.Back();
        }

        private string GetTitle(int amount)
        {
            return $"Total de Promotores: {amount}";
        }

        protected override void OnAppearing()
        {
            // This runs on every appearance, so returning to the page fetches the list again.
            Device.BeginInvokeOnMainThread(async () => await FetchNoSalesData());
        }
    }
}
