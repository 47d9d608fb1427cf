/*
 * Shows sales one level at a time as a drill-down, driven by the state shared in the static
 * PresentationController. Building the page advances that state with NextState, either at once or
 * after fetching today's sales. The page keeps a snapshot of the resulting level. Grouping levels
 * list ids with amounts and accept taps, while the Sale level lists sale numbers. A tap stores the
 * tapped item's title and id filter, then moves on to the next page. OnAppearing and
 * OnDisappearing restore this page's level, or clear its filter, when the user comes back or
 * leaves without a tap.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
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
using MiviTec.Entities.Sale;
using Xamarin.Forms;

namespace UpLive.UI.Pages.SalesResult
{
    public class SalesResultPage : UINavigationPage
    {
        /// <summary>
        /// Chooses whether the Initial state triggers a fetch of today's sales, and which
        /// navigation a tap uses.
        /// </summary>
        private readonly bool FetchData;
        /// <summary>
        /// Set by a tap so that OnDisappearing keeps the filter that the next page depends on.
        /// </summary>
        private bool DisappearingByUserAction;
        /// <summary>
        /// The level this page shows. It stays null until DrawSaleData runs, so both lifecycle
        /// handlers do nothing before then.
        /// </summary>
        private PresentationController.PresentationState? CurrentState;
        private ListView List;
        private Label HeaderTitle;

        public SalesResultPage(string title, bool fetchData) : base(ColorPalette.WHITE, ColorPalette.RED)
        {
            Title = title;
            FetchData = fetchData;

            this.DefaultNavigation();

            InitDefinitions();
            InitComponents();

            Initialize();
        }

        private void InitDefinitions()
        {
            Grid.AddRow(GridUnitType.Auto);
            Grid.AddRow(GridUnitType.Star);
            Grid.AddColumn(GridUnitType.Star);
        }

        private void InitComponents()
        {
            // List_ItemTapped sets PresentationController.Title before navigating, so a page built
            // after a tap is headed with the tapped item's title.
            var headerText = string.IsNullOrEmpty(PresentationController.Title) ? "Total de Vendas" : PresentationController.Title;

            HeaderTitle = SectionHelpers.InitLabel(headerText, 40);

            Grid.AddChild(HeaderTitle, 1, 1);

            List = new ListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            Grid.AddChild(List, 2, 1);
        }

        private void Initialize()
        {
            // A fetch happens only at the Initial state. Later levels draw from the sales
            // SaleController already holds.
            if (PresentationController.CurrentState == PresentationController.PresentationState.Initial && FetchData)
            {
                Device.BeginInvokeOnMainThread(async () => await FetchSalesData());
                return;
            }

            DrawSaleData();
        }

        private void DrawSaleData()
        {
            // This advances the shared state, and it must run before CurrentState is read. For
            // example, Initial becomes the first grouping level.
            PresentationController.NextState();

            CurrentState = PresentationController.CurrentState;

            // The Sale level has no ItemTapped handler, because its SingleListItem rows are not
            // ListItem and would be ignored by the handler's cast.
            if (CurrentState != PresentationController.PresentationState.Sale)
            {
                List.ItemTapped += List_ItemTapped;
            }

            switch (CurrentState)
            {
                case PresentationController.PresentationState.Sale:
                    DrawSales();
                    break;
                default:
                    DrawSaleInfo();
                    break;
            }
        }

        private void DrawSales()
        {
            List.ItemTemplate = new DataTemplate(typeof(SimpleListTemplate));

            var source = new ObservableCollection<SingleListItem>();

            if (SaleController.FilteredSales?.Count > 0)
            {
                foreach (var sale in SaleController.FilteredSales)
                {
                    source.Add(new SingleListItem
                    {
                        Item = sale.GetNumber()
                    });
                }
            }

            // The header gets the number of sale rows. For example, 3 filtered sales turn "Total
            // de Vendas" into "Total de Vendas (3)".
            AppendSalesCount(source.ToList());

            List.ItemsSource = source;
        }

        private void DrawSaleInfo()
        {
            List.ItemTemplate = new DataTemplate(typeof(SalesListTemplate));

            var source = new ObservableCollection<ListItem>();

            var data = SaleController.GetSalesByPresentationState(PresentationController.CurrentState);
            var type = PresentationController.GetTypeByPresentationState();

            if (data != null && type != null)
            {
                foreach (var id in data.Keys)
                {
                    source.Add(new ListItem
                    {
                        Id = id,
                        Title = DbContext.GetObjectByType(type, id)?.ToString() ?? id.ToString(),
                        Amount = data[id].ToString()
                    });
                }
            }
            
            AppendSalesInfoCount(source?.ToList());

            List.ItemsSource = source;
        }

        private async Task FetchSalesData()
        {
            await Indicator.Show();

            var request = await SaleController.GetTodaySales();

            await Indicator.Hide();

            await UIAlertManager.CheckRequestResult(request);

            if (!(request?.HasErrors ?? true))
            {
                DrawSaleData();
                return;
            }

            // A null request or one with errors leaves the page by going back, without drawing
            // anything.
            await UIActions.Back();
        }

        private void List_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as ListItem;

            if (item != null)
            {
                // Marks this as a forward navigation before the state changes, so the coming
                // OnDisappearing does not clear the filter set below.
                DisappearingByUserAction = true;

                PresentationController.Title = item.Title;
                PresentationController.SetFilter(item.Id);

                if (FetchData)
                {
                    Device.BeginInvokeOnMainThread(async () => await UIActions.TodaySalesPageNext());
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () => await UIActions.SearchSalesPageNext(FetchData));
                }
            }
        }

        private void AppendSalesCount(List<SingleListItem> data)
        {
            HeaderTitle.Text += $" ({data?.Count ?? 0})";
        }

        private void AppendSalesInfoCount(List<ListItem> data)
        {
            int count = 0;

            if (data?.Count > 0)
            {
                foreach (var item in data)
                {
                    int value = 0;

                    // An Amount that does not parse adds 0, so such rows still appear but do not
                    // count.
                    int.TryParse(item.Amount, out value);

                    count += value;
                }
            }

            // The header shows the sum of the amounts, not the number of rows. For example,
            // amounts "3" and "5" give "(8)".
            HeaderTitle.Text += $" ({count})";
        }

        protected override void OnAppearing()
        {
            DisappearingByUserAction = false;

            if (CurrentState != null)
            {
                // Going back to this page resets the shared state to this page's level, so the
                // next tap advances from here.
                PresentationController.CurrentState = CurrentState.Value;
            }
        }

        protected override void OnDisappearing()
        {
            // Leaving without a tap, as on back navigation, clears the filter for this level, so
            // that it does not affect pages built later.
            if (CurrentState != null && !DisappearingByUserAction)
            {
                PresentationController.ClearFilter(CurrentState.Value);
            }
        }
    }
}
