/*
 * Builds the side menu page as a red vertical stack of the user's name and permission labels
 * followed by tappable entries, each separated by a thin white line. The constructor creates the
 * stack, and init then adds the default entries, the permission-dependent entries and the logout
 * entry, in that order, which is also their top-to-bottom order on screen. Each entry's command
 * awaits one of the async methods below, which mostly push a new page through UiPageManager.
 * Entries are also collected in a list so their events can be released when the page disappears.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UpLive.Behaviour.User;
using UpLive.UI.Pages.Search;
using Xamarin.Forms;
using UpLive.Behaviour.Search;
using UpLive.UI.Pages.GenericContentList;
using UpLive.Behaviour.Sale;
using UpLive.UI.Pages.WhereAreThePromoters;
using UpLive.Behaviour.Location;
using UpLive.UI.Pages.Ranking;


namespace UpLive.UI.Pages.Main
{
    public class UiPageMainMenu : ContentPage
    {
        /// <summary>
        /// Root layout that receives every label, entry and separator in the order they are added.
        /// </summary>
        private readonly StackLayout stack;
        /// <summary>
        /// Only the menu entries, not the labels or separators, so that OnDisappearing can reach
        /// each entry.
        /// </summary>
        private List<UiPageMainMenuItem> items;

        public UiPageMainMenu()
        {
            Title = "Menu";
            Icon = "icon_menu";

            stack = new StackLayout
            {
                Padding = new Thickness(0, 30, 0, 0),
                Orientation = StackOrientation.Vertical,
                BackgroundColor = UiColorPallete.RED,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // The stack is assigned as content before init fills it.
            Content = stack;
            init();
        }

        void init()
        {
            // The list is recreated on each call, so it holds only the entries built by this pass.
            items = new List<UiPageMainMenuItem>();

            initDefaultActions();
            initCustomActions();
            initLogout();
        }

        private void addSeparator()
        {
            try
            {
                // A 1-unit-high white band stretched to full width acts as the divider line.
                var separator = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HeightRequest = 1,
                    BackgroundColor = UiColorPallete.WHITE,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };

                stack.Children.Add(separator);
            }
            catch (Exception e) {}
        }

        private void initDefaultActions()
        {
            // The name and permission text are read once while the page is built. They are not
            // refreshed if the user data changes while this page instance lives.
            stack.Children.Add(new Label
            {
                Text = string.Format("\t{0}", BehaviourUser.nameFirst),
                FontSize = 20,
                TextColor = UiColorPallete.WHITE,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
            });

            stack.Children.Add(new Label
            {
                Text = string.Format("\t{0}", BehaviourUser.permissionLevel),
                FontSize = 18,
                TextColor = UiColorPallete.WHITE,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
            });

            // The header labels are added directly rather than through AddItem, so this separator
            // is added by hand to divide them from the entries.
            addSeparator();

            AddItem(
                item: new UiPageMainMenuItem(
                    text: "Pesquisar Vendas",
                    command: new Command(async () => await showPageSearch()),
                    fontSize: 18));

            AddItem(
                item: new UiPageMainMenuItem(
                    text: "Vendas de Hoje",
                    command: new Command(async () => await showPageTodaySales()),
                    fontSize: 18));
        }

        /// <summary>
        /// Permission 2 or higher shows the supervisor entries, and 3 or higher adds the manager's.
        /// </summary>
        private void initCustomActions()
        {
            // The two checks are independent, not else-if. A permission that passes both
            // thresholds gets the supervisor entries first and the manager entry after them.
            if (BehaviourUser.permission >= UserBehaviourPermission.SUPERVISOR)
            {
                initSupervisor();
            }
            if (BehaviourUser.permission >= UserBehaviourPermission.MASTER) {
                initManager();
            }
        }

        private void initSupervisor()
        {
            AddItem(
                item: new UiPageMainMenuItem(
                    text: "Não enviaram vendas hoje",
                    command: new Command(async () => await showPageNoSalesToday()),
                    fontSize: 18));

            AddItem(
                item: new UiPageMainMenuItem(
                    text: "Onde estão os Promotores?",
                    command: new Command(async () => await showPagePromotorLocation()),
                    fontSize: 18));

            AddItem(
                item: new UiPageMainMenuItem(
                    text: "Indicadores",
                    command: new Command(async () => await showPageIndicators()),
                    fontSize: 18));

            AddItem(
                item: new UiPageMainMenuItem(
                    text: "Ranking",
                    command: new Command(async () => await showPageRanking()),
                    fontSize: 18));
            
        }

        private void initManager()
        {
            AddItem(
                item: new UiPageMainMenuItem(
                    text: "Relatórios",
                    command: new Command(async () => await showPageReports()),
                    fontSize: 18));
        }

        private void initLogout()
        {
            // Logout is the last entry, so it is added without a trailing separator.
            AddItem(
                item: new UiPageMainMenuItem(
                    text: "Sair",
                    command: new Command(async () => await actionLogout()),
                    fontSize: 18),
                addSeparator: false);
        }

        /// <summary>
        /// Every entry is both tracked in items and shown in the stack, followed by a separator
        /// unless addSeparator is false.
        /// </summary>
        private void AddItem(UiPageMainMenuItem item, bool addSeparator = true)
        {
            items.Add(item);
            stack.Children.Add(item);

            if (addSeparator) this.addSeparator();
        }

        #region Actions
        private async Task actionLogout()
        {
            var result = await UiAlertManager.confirmation("Deseja realmente sair?");
            // Logging out and going to the login page happen only when the user confirms.
            if (result)
            {
                // The user state is cleared before the login page is shown.
                BehaviourUser.logout();
                await UiPageManager.showLogin();
            }
        }

        private async Task actionSearch()
        {
            // Unlike showPageSearch, this resets the shared search state before opening the search
            // page.
            BehaviourSearch.clear();
            await UiPageManager.push(new UiPageSearch());
        }
        #endregion


        #region Commands
        private async Task showPageSearch()
        {
            await UiPageManager.push(new UiPageSearch());
        }

        private async Task showPagePromotorLocation()
        {
            // The promoter map opens only when location is enabled. Otherwise the user just gets a
            // warning and stays on the menu.
            if (BehaviourLocation.IsEnabled)
            {
                await UiPageManager.push(new UiPageWhereAreThePromoters());
            }
            else {
                await UiAlertManager.Warning("Habilite o GPS para disponibilizar esta função...");
            }
        }

        private async Task showPageTodaySales()
        {
            // The title carries the current date, formatted by UtilString. totalPage is passed on
            // with an unfilled {0} placeholder.
            var title = string.Format("Vendas em {0}", telneza.util.strings.UtilString.formatDatetimeToBrazil(DateTime.Now));
            var totalPage = "Total de Vendas: {0}";

            // clear runs before SetToday, so the page opens on a freshly reset search limited to
            // today.
            BehaviourSearch.clear();
            BehaviourSearch.SetToday();

            // Hierarchy None is used for the plain sales list. The no-sales page below uses
            // NoSales instead.
            var page = new UiPageGenericContentList(title, totalPage, BehaviourSearch.SearchHierarchy.None);
            await UiPageManager.push(page);
        }

        private async Task showPageNoSalesToday()
        {
            var title = string.Format("Promotores sem vendas\nem {0}", telneza.util.strings.UtilString.formatDatetimeToBrazil(DateTime.Now));
            var totalPage = "Total de Promotores: {0}";

            BehaviourSearch.clear();

            // The search state is reset but no date is set here, unlike the today-sales page.
            var page = new UiPageGenericContentList(title, totalPage, BehaviourSearch.SearchHierarchy.NoSales);
            // The page is pushed first, so it is already on screen when it is switched to its
            // loading state and while the sales request is awaited.
            await UiPageManager.push(page);

            page.Loading();
            await BehaviourSale.requestSalesNotToday();
        }

        private async Task showPageRanking()
        {
            await UiPageManager.push(new UIPageRanking());
        }

        private async Task showPageIndicators()
        {
            await UiPageManager.push(new UiPageIndicators());
        }

        private async Task showPageReports()
        {
            await UiPageManager.push(new ContentPage());
        }
        #endregion
        
        protected override void OnDisappearing()
        {
            // This guards against a null list before each entry's events are released.
            if (items == null) return;
            items.ForEach(obj => obj.RemoveEvent());
        }


    }
}
