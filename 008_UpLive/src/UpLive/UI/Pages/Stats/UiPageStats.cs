/*
 * A statistics page with a scrollable vertical stack that holds a grouping selector above two
 * sales-by-product components. Each component's event hookup is tied to the page's visibility.
 */
using UpLive.UI.Components.GroupingSelector;
using UpLive.UI.Components.SalesByProduct;
using Xamarin.Forms;

namespace UpLive.UI.Pages.Stats {
    public class UiPageStats : ContentPage {
        ScrollView scroll;
        StackLayout stack;
        UiComponentSalesByProduct SalesByProduct;
        UiComponentSalesByProductAnalytic SalesByProductAnalytic;
        public UiPageStats() {
            Title = "UpLive!";

            init();

            ValmeNia.UiNavigationPage.clearBackText(this);
        }
        void init() {
            // initContainer must run first because the other steps add to stack. Adding the
            // selector before the sales components places it above them.
            initContainer();
            initYearMonth();
            initSales();
            this.Content = scroll;
        }
        void initContainer() {
            stack = new StackLayout {
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            scroll = new ScrollView {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = stack
            };
        }
        void initSales() {
            SalesByProduct = new UiComponentSalesByProduct();
            stack.Children.Add(SalesByProduct.grid);

            SalesByProductAnalytic = new UiComponentSalesByProductAnalytic();
            stack.Children.Add(SalesByProductAnalytic.grid);
        }
        void initYearMonth() {
            UiComponentGroupingSelector groupingSelector = new UiComponentGroupingSelector();
            stack.Children.Add(groupingSelector);
        }

        /// <summary>
        /// Every appearance calls InitEvents on both components, and the matching OnDisappearing
        /// calls Destroy on both, so the calls stay paired.
        /// </summary>
        protected override void OnAppearing() {
            SalesByProduct.InitEvents();
            SalesByProductAnalytic.InitEvents();
        }
        protected override void OnDisappearing() {
            SalesByProduct.Destroy();
            SalesByProductAnalytic.Destroy();
        }
    }
}
