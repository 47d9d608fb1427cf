/*
 * Starts the app by setting the server base address, connection handling, the pt-BR culture and
 * the UI singletons, then registering models and creating local tables. When that succeeds it
 * restores the logged-in user and opens the main page or the login page; otherwise it shows an
 * alert. Every stage catches and discards exceptions, so a throw ends startup with no page shown
 * and no message.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using telneza.data.device;
using telneza.data.sqlite;
using telneza.requests;
using telneza.connectionManager;
using UpLive.Behaviour.Location;
using UpLive.Behaviour.User;
using UpLive.Mvc.SrpSalesReport;
using UpLive.UI;

namespace UpLive.Behaviour
{
    /// <summary>
    /// Controla a inicialização do aplicativo
    /// </summary>
    public static class BehaviourApp
    {
        private const string NAMESPACE_MVC = "UpLive.Mvc";
        private const string REMOTE_URL = "http://203.0.113.10/up_live_server/";
        private const string REMOTE_URL_CONNECTION_CHECK = "http://203.0.113.10/up_live_server/ParParameters/checkConnection";

        /// <summary>
        /// Inicializa o aplicativo
        /// </summary>
        public static async Task init()
        {
            try
            {
                // The base address passes through ServerSetting.Apply before Requester uses it, so
                // later requests go wherever Apply points.
                Requester.remoteUrl = PclCommunication.ServerSetting.Apply(REMOTE_URL);
                ConnectionManager.init(0, 30, false, false);
                // DefaultThreadCurrentCulture applies to threads created afterwards, so their
                // number and date formatting follows pt-BR.
                CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("pt-BR");
                DataDevice.init();
                UiColorPallete.init();
                // The alert manager is ready before model setup, which the failure path needs for
                // its alert.
                UiAlertManager.init();

                // Only types under the "UpLive.Mvc" namespace prefix are registered as models.
                bool started = await BehaviourModel.initViaAssembly(NAMESPACE_MVC);
                if (started)
                    await onAppStarted();
                else
                    await onAppStartedFail();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Chamado quando a inicialização termina com sucesso
        /// </summary>
        private static async Task onAppStarted()
        {
            try
            {
                BehaviourLocation.Init();

                bool loaded = false;
                // Only a code greater than zero counts as a logged-in user; zero or a negative
                // code leaves loaded false.
                int userCode = BehaviourUser.loggedUser();
                if (userCode > 0)
                    loaded = await BehaviourUser.load();

                // A failed user load falls through to the login page in the same way as having no
                // user.
                if (loaded)
                    await UiPageManager.showMain();
                else
                {
                    // Whenever the login page is shown, stored SrpSalesReportModel rows are
                    // cleared first.
                    SQLiteModel.clear<SrpSalesReportModel>();
                    await UiPageManager.showLogin();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Chamado quando a inicialização falha
        /// </summary>
        private static async Task onAppStartedFail()
        {
            try
            {
                // The arguments are a title, a message and a button label.
                await UiAlertManager.alert("Aviso", "Falha na inicialização do Aplicativo!", "fechar", null);
            }
            catch (Exception)
            {
            }
        }

        public delegate void AppBeforeEnd();
        public delegate void AppStarted();
        public delegate void AppSuspended();
    }
}
