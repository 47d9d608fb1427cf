/*
 * A Xamarin.Forms page that shows one level of a drill-down search as a title, a pull-to-refresh
 * list and a status line with a total. The constructor stores the level, builds the views, fills
 * the list from BehaviourSearch.search and adds a level suffix to the title. Tapping a row records
 * the choice with BehaviourSearch and pushes a new instance of this page with the same state, and
 * the new instance's constructor passes it through setCurrentStep. While visible, the page redraws
 * on sales and no-sales update events. On leaving, it clears its level's state unless a tap caused
 * the leave.
 */
using ValmeNia;
using telneza.data.sqlite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UpLive.Behaviour.Sale;
using UpLive.Behaviour.Search;
using UpLive.Behaviour.User;
using UpLive.Mvc.SalSale;
using UpLive.Requests;
using Xamarin.Forms;
using XLabs.Forms.Controls;

namespace UpLive.UI.Pages.GenericContentList {
    public class UiPageGenericContentList : ContentPage {
        /// <summary>
        /// Set when a row tap pushes the next page, so OnDisappearing keeps the search state;
        /// OnAppearing resets it.
        /// </summary>
        bool actionClick;
        Label lblTitle, lblStatus;
        ListView list;
        /// <summary>
        /// The level this page shows; it picks the cell layout, the refresh request, the title
        /// suffix and whether taps navigate.
        /// </summary>
        BehaviourSearch.SearchHierarchy searchState;
        string title;
        /// <summary>
        /// Composite format string whose {0} receives the total from getDatasourceCount.
        /// </summary>
        string statusPattern;

        public UiPageGenericContentList(string title, string status, BehaviourSearch.SearchHierarchy currentSearchState) {
            Title = "UpLive!";
            UiNavigationPage.clearBackText(this);

            // NoSales is stored unchanged; any other state is passed to setCurrentStep and its
            // result is stored.
            if (currentSearchState != BehaviourSearch.SearchHierarchy.NoSales)
                this.searchState = BehaviourSearch.setCurrentStep(currentSearchState);
            else
                this.searchState = currentSearchState;
            this.title = title;
            this.statusPattern = status;

            // init must run before drawData and drawTitle, because they write to the list and
            // labels it creates.
            init();

            drawData();
            drawTitle();
        }
        void init() {
            initContent();

            // Title on top, the list filling the middle, the status line at the bottom.
            this.Content = new StackLayout {
                Padding = new Thickness(0),
                Children = { lblTitle, list, lblStatus },
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }
        void initContent() {
            lblTitle = new Label {
                Text = title,
                TextColor = UiColorPallete.WHITE,
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = UiColorPallete.RED,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            lblStatus = new Label {
                TextColor = UiColorPallete.WHITE,
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = UiColorPallete.RED,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // Pulling the list down runs refresh through the command.
            list = new ListView {
                ItemTemplate = template,
                RefreshCommand = new Command(() => refresh()),
                BackgroundColor = UiColorPallete.WHITE,
                IsPullToRefreshEnabled = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            list.ItemTapped += List_ItemTapped;
        }

        /// <summary>
        /// Only SearchData rows navigate; Sales and NoSales are leaf levels, so taps there do
        /// nothing.
        /// </summary>
        private async void List_ItemTapped(object sender, ItemTappedEventArgs e) {
            SearchData obj = e.Item as SearchData;
            if (obj == null || searchState.Equals(BehaviourSearch.SearchHierarchy.Sales) || searchState.Equals(BehaviourSearch.SearchHierarchy.NoSales))
                return;
            // Pushing a page makes this one disappear, so the flag must be set first or
            // OnDisappearing would clear the state just recorded.
            actionClick = true;

            // set state for the new request
            BehaviourSearch.GetStateValue(obj, searchState);

            // instanciate the new screen
            UiPageGenericContentList newScreen = new UiPageGenericContentList(title, statusPattern, searchState);

            // navigae to the new screen
            await UiPageManager.push(newScreen);

            // request the required datasets
            if (BehaviourSearch.IsLastStepBeforeSales(searchState)) {
                // This page's list also shows the spinner while the sales request runs, and it is
                // turned off after the request.
                list.IsRefreshing = true;
                newScreen.Loading();
                await BehaviourSale.requestSales();
                list.IsRefreshing = false;
            }
        }

        /// <summary>
        /// Each get builds a new DataTemplate, and searchState is read when a cell is created.
        /// </summary>
        public DataTemplate template {
            get {
                return new DataTemplate(() => {
                    Label lblLeft = new Label {
                        TextColor = Color.Black,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center
                    };
                    Label lblMiddle = new Label {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center
                    };
                    Label lblRight = new Label {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center
                    };
                    Grid grid = UiGrid.getGridFill();
                    UiGrid.addRow(grid);

                    // The defaults bind SearchData's display and amount; Number belongs to
                    // SearchSale and is only placed at the Sales level.
                    string leftBindingPath = "display", middleBindingPath = "amount", rightBindingPath = "Number";
                    // Sales rows use three columns of 40, 20 and 40 percent, bound to SearchSale's
                    // Product, Ddd and Number.
                    if (searchState.Equals(BehaviourSearch.SearchHierarchy.Sales)) {
                        leftBindingPath = "Product"; middleBindingPath = "Ddd";
                        UiGrid.addColumnPercentage(grid, 0.4);
                        UiGrid.addChild(grid, lblLeft, 1, 1, 1, 1);
                        UiGrid.addColumnPercentage(grid, 0.2);
                        UiGrid.addChild(grid, lblMiddle, 1, 2, 1, 1);
                        UiGrid.addColumnPercentage(grid, 0.4);
                        UiGrid.addChild(grid, lblRight, 1, 3, 1, 1);
                    } else if (searchState.Equals(BehaviourSearch.SearchHierarchy.NoSales)) {
                        UiGrid.addColumn(grid);
                        UiGrid.addChild(grid, lblLeft, 1, 1, 1, 1);
                    } else {
                        UiGrid.addColumnPercentage(grid, 0.7);
                        UiGrid.addChild(grid, lblLeft, 1, 1, 1, 1);
                        UiGrid.addColumnPercentage(grid, 0.3);
                        UiGrid.addChild(grid, lblMiddle, 1, 2, 1, 1);
                    }
                    // All three labels get a binding, but only the labels added to the grid above
                    // are shown.
                    lblLeft.SetBinding(Label.TextProperty, leftBindingPath);
                    lblMiddle.SetBinding(Label.TextProperty, middleBindingPath);
                    lblRight.SetBinding(Label.TextProperty, rightBindingPath);

                    // ExtendedViewCell from XLabs adds a black full-width separator and a
                    // disclosure indicator to each row.
                    return new ExtendedViewCell {
                        View = grid,
                        ShowSeparator = true,
                        SeparatorColor = Color.Black,
                        ShowDisclousure = true,
                        SeparatorPadding = new Thickness(0, 0, 0, 0)
                    };
                });
            }
        }
        /// <summary>
        /// NoSales reloads sales not from today, Sales reloads sales, and every other level reloads
        /// user data. After the awaited request, the list is redrawn.
        /// </summary>
        async Task refresh() {
            if (searchState == BehaviourSearch.SearchHierarchy.NoSales)
                await BehaviourSale.requestSalesNotToday();
            else if (searchState == BehaviourSearch.SearchHierarchy.Sales)
                await BehaviourSale.requestSales();
            else
                await BehaviourUser.reload();
            drawData();
        }
        /// <summary>
        /// Shows the data for the current level and stops the spinner. Any exception ends the
        /// redraw silently, leaving whatever had already been assigned.
        /// </summary>
        void drawData() {
            try {
                LoadingOff();
                IList data = BehaviourSearch.search(searchState);
                list.ItemsSource = data;
                // The template is assigned again so the cell layout matches searchState.
                list.ItemTemplate = template;
                list.IsRefreshing = false;
                // For example, a pattern of "Total: {0}" with SearchData amounts 3 and 5 shows
                // "Total: 8".
                lblStatus.Text = String.Format(statusPattern, getDatasourceCount(data));
            } catch (Exception e) { }
        }
        /// <summary>
        /// Adds a newline and a Portuguese level name to the title. Sales, NoSales and any other
        /// state get no suffix; this runs once, from the constructor.
        /// </summary>
        void drawTitle() {
            if (searchState.Equals(BehaviourSearch.SearchHierarchy.Region))
                lblTitle.Text += "\npor Região";
            else if (searchState.Equals(BehaviourSearch.SearchHierarchy.Ddd))
                lblTitle.Text += "\npor DDD";
            else if (searchState.Equals(BehaviourSearch.SearchHierarchy.Supervisor))
                lblTitle.Text += "\npor Supervisor";
            else if (searchState.Equals(BehaviourSearch.SearchHierarchy.Product))
                lblTitle.Text += "\npor Produto";
            else if (searchState.Equals(BehaviourSearch.SearchHierarchy.Promotor))
                lblTitle.Text += "\npor Promotor";
        }
        /// <summary>
        /// Each SearchData adds its amount and every other item adds one. For example, a SearchData
        /// with amount 4 and two SearchSale items give 6. A null list makes foreach throw, and the
        /// catch returns 0.
        /// </summary>
        int getDatasourceCount(IList datasource) {
            try {
                int count = 0;
                foreach (object item in datasource)
                    if (item is SearchData)
                        count += (item as SearchData).amount;
                    else
                        count++;
                return count;
            } catch (Exception e) {
                return 0;
            }
        }
        /// <summary>
        /// Loading turns on the list's refresh spinner; the page that pushes this one calls it
        /// before requesting sales.
        /// </summary>
        public void Loading() { list.IsRefreshing = true; }
        public void LoadingOff() { list.IsRefreshing = false; }

        /// <summary>
        /// Returning from a pushed page clears the flag, so a later back navigation clears this
        /// level's state. drawData is subscribed to three update events while the page is visible.
        /// </summary>
        protected override void OnAppearing() {
            actionClick = false;

            RequestSal.onSalesInfoUpdated += drawData;
            RequestSal.onNoSalesDataUpdated += drawData;
            BehaviourSale.OnNoSaleInfoUpdated += drawData;
        }
        /// <summary>
        /// Unsubscribes the same three handlers OnAppearing added, so each show and hide pair
        /// leaves the event handler count unchanged. At the Sales level, the stored SalSaleModel
        /// rows are also cleared.
        /// </summary>
        protected override void OnDisappearing() {
            if (!actionClick)
                BehaviourSearch.clearState(searchState);
            if (searchState.Equals(BehaviourSearch.SearchHierarchy.Sales))
                SQLiteModel.clear<SalSaleModel>();
            RequestSal.onSalesInfoUpdated -= drawData;
            RequestSal.onNoSalesDataUpdated -= drawData;
            BehaviourSale.OnNoSaleInfoUpdated -= drawData;
        }
    }
}
