/*
 * Hosts the menu as the master pane and a navigation stack that starts on the stats page as the
 * detail pane. The detail stack is registered with the page manager, and this page is registered
 * as the master page only while it is on screen.
 */
using PclUI.Managers.Pages;
using UpLive.UI.Pages.Menu;
using UpLive.UI.Pages.Stats;
using Xamarin.Forms;

namespace UpLive.UI.Pages.Main
{
    public class MainPage : MasterDetailPage
    {
        public MainPage()
        {
            Master = new MenuPage();
            Detail = new NavigationPage(new StatsPage());
            // The manager is given the detail stack as its internal navigation page.
            UIPageManager.SetInternalNavigationPage(Detail as NavigationPage);

            // Hides the bar that an outer NavigationPage would draw for this page.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            UIPageManager.SetMasterPage(this);
        }

        protected override void OnDisappearing()
        {
            // Clears the registration so the manager does not keep this page as master once it is
            // off screen.
            UIPageManager.SetMasterPage(null);
        }
    }
}
