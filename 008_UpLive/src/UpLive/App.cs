using System;
using System.Reflection;
using PclCommunication;
using PclData.Business.Database;
using PclData.Business.Init;
using PclData.Business.Remote;
using PclUI.Managers.Alerts;
using PclUI.Managers.Pages;
using UpLive.Behaviour;
using UpLive.UI;
using UpLive.UI.Pages.Splash;
using Xamarin.Forms;

namespace UpLive
{
    /// <summary>
    /// The application: shows the splash, opens the local database, brings the reference tables up
    /// to date with the server, then opens the main page for a stored session or the login page.
    /// </summary>
    public class App : Application
    {
        private const string DATABASE = "UpLive.db3";
        private const string URL_CHECK_TABLES = "http://mobile-backend.example/MobileAppData/GetTablesInfo";
        private const string URL_FETCH_TABLE_DATA = "http://mobile-backend.example/MobileAppData/GetTablesData";

        public App()
        {
            // Read once at start: when set, every server address of the app goes to this host.
            ServerSetting.Server = Environment.GetEnvironmentVariable("UPLIVE_SERVER");

            var navigation = new NavigationPage(new SplashPage());

            UIPageManager.SetRootNavigationPage(navigation);
            UIAlertManager.MainPage = navigation;
            UiPageManager.navigation = navigation;

            MainPage = navigation;
        }

        protected override async void OnStart()
        {
            RemoteData.SetUrlCheckData(URL_CHECK_TABLES);
            RemoteData.SetUrlFetchData(URL_FETCH_TABLE_DATA);

            await Initialization.Initialize(typeof(MiviTec.System.LoggedUser).GetTypeInfo().Assembly, new[] { "MiviTec.Database", "MiviTec.System" }, DATABASE);

            DbContext.Init();

            // The older start: its tables and the user's data, then the main or the login page.
            await BehaviourApp.init();
        }
    }
}
