using PclUI.Managers.Navigation;
using PclUI.Managers.Pages;
using DrareFen.UI.Pages.Menu;
using DrareFen.UI.Pages.Stats;
using Xamarin.Forms;

namespace DrareFen.UI.Pages.Main
{
    public class MainPage : MasterDetailPage
    {
        public MainPage()
        {
            Master = new MenuPage();
            Detail = new NavigationPage(new StatsPage());
            // The detail navigation page is registered so later internal navigation pushes onto it
            // rather than the root.
            UIPageManager.SetInternalNavigationPage(Detail as NavigationPage);

            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            // The master registration lasts only while this page is visible; it is cleared again
            // on disappearing.
            UIPageManager.SetMasterPage(this);
        }

        protected override void OnDisappearing()
        {
            UIPageManager.SetMasterPage(null);
        }
    }
}
