using System.Threading.Tasks;
using PclUI.Managers.Pages;
using UpLive.Behaviour.User;
using UpLive.UI.Pages.Login;
using UpLive.UI.Pages.NewSale;
using UpLive.UI.Pages.SalesResult;
using Xamarin.Forms;

namespace UpLive.UI.Actions
{
    /// <summary>
    /// Navigation of the app over UIPageManager: the login and main pages replace the root stack,
    /// the other pages go on the main page's detail stack.
    /// </summary>
    public static class UIActions
    {
        public static async Task Back()
        {
            await UIPageManager.Pop(false);
        }

        public static void Menu()
        {
            UIPageManager.ShowMasterPageMenu();
        }

        public static async Task Push(Page page)
        {
            await UIPageManager.Push(page, false);
        }

        public static async Task NewSale()
        {
            await Push(new NewSalePage());
        }

        /// <summary>
        /// A new drill-down starts from the first level, so the shared state is cleared first.
        /// </summary>
        public static async Task TodaySalesPage()
        {
            PresentationController.Clear();
            await Push(new SalesResultPage("Vendas de Hoje", true));
        }

        public static async Task TodaySalesPageNext()
        {
            await Push(new SalesResultPage("Vendas de Hoje", true));
        }

        public static async Task SearchSalesPage(bool fetchData)
        {
            PresentationController.Clear();
            await Push(new SalesResultPage("Pesquisa de Vendas", fetchData));
        }

        public static async Task SearchSalesPageNext(bool fetchData)
        {
            await Push(new SalesResultPage("Pesquisa de Vendas", fetchData));
        }

        /// <summary>
        /// After a login: the user's data for the older screens is loaded, then the main page opens
        /// as at a start with a stored session.
        /// </summary>
        public static async Task MainPage()
        {
            await BehaviourUser.load();
            await UiPageManager.showMain();
        }

        public static async Task BackToLogin()
        {
            await UIPageManager.PushNewRoot(new LoginPage());
        }
    }
}
