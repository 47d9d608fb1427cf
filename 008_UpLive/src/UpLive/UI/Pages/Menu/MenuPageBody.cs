/*
 * Builds the vertical list of side-menu entries for the logged-in user, choosing which entries
 * appear from LoginController.Permission once, at construction. Each entry is a MenuPageBodyItem
 * wrapping a Command that pushes a page through UIActions, and the item runs that command when
 * tapped. Entries are appended in call order, so the list reads promoter entries first, then any
 * supervisor and manager entries, then Logoff.
 */
using System;
using PclUI;
using Xamarin.Forms;
using UpLive.UI.Constants;
using UpLive.UI.Extensions;
using System.Threading.Tasks;
using UpLive.UI.Actions;
using UpLive.Business.Core.Login;
using UpLive.UI.Pages.FindPromoters;
using PclUI.Extensions;
using PclUI.Managers;
using PclUI.Managers.Alerts;
using System.Runtime.CompilerServices;

namespace UpLive.UI.Pages.Menu
{
    public class MenuPageBody : StackLayout
    {
        public MenuPageBody()
        {
            this.InitDefinitions();
            this.InitActions();

            // Added after InitActions so Logoff is always the last row, and false suppresses the
            // separator under it.
            this.AddChild(new MenuPageBodyItem(new Command(async () => { await Logoff(); }), "Logoff", false), -1);
        }

        private void InitActions()
        {
            this.InitActionsPromoter();

            // The enum values are compared by order, and only once, so changing the permission
            // later does not rebuild this menu.
            if (LoginController.Permission > LoginController.Permissions.Promoter)
                this.InitActionsSupervisor();

            // This is a separate test, not a nested one, so manager entries depend only on ranking
            // above Supervisor.
            if (LoginController.Permission > LoginController.Permissions.Supervisor)
                this.InitActionsManager();
        }

        private void InitActionsPromoter()
        {
            this.AddChild(new MenuPageBodyItem(new Command(async () => { await UIActions.Push(new Search.SearchPage()); }), "Pesquisar Vendas"), -1);
            this.AddChild(new MenuPageBodyItem(new Command(async () => { await UIActions.TodaySalesPage(); }), "Vendas de Hoje"), -1);
        }

        private void InitActionsSupervisor()
        {
            this.AddChild(new MenuPageBodyItem(new Command(async () => { await UIActions.Push(new NoSalesToday.NoSalesTodayPage()); }), "Não enviaram vendas hoje"), -1);
            this.AddChild(new MenuPageBodyItem(new Command(async () => { await UIActions.Push(new FindPromotersPage()); }), "Localização dos promotores"), -1);
            this.AddChild(new MenuPageBodyItem(new Command(async () => { await UIActions.Push(new UiPageIndicators()); }), "Indicadores"), -1);
            this.AddChild(new MenuPageBodyItem(new Command(async () => { await UIActions.Push(new RankingPagePromoters()); }), "Ranking dos Promotores"), -1);
        }

        private void InitActionsManager()
        {
            this.AddChild(new MenuPageBodyItem(new Command(async () => { await UIActions.Push(new RankingPageSupervisors()); }), "Ranking dos Supervisores"), -1);
            // With a null command, tapping this row only plays the highlight and hides the menu.
            this.AddChild(new MenuPageBodyItem(null, "Relatórios"), -1);
        }

        private async Task Logoff()
        {
            // Nothing happens unless the user confirms; the session is logged off before
            // navigating back to the login page.
            if (await UIAlertManager.Confirmation("Deseja sair?"))
            {
                LoginController.Logoff();
                UIActions.BackToLogin();
            }
        }

        private void InitDefinitions()
        {
            this.Spacing = 0;
            this.Orientation = StackOrientation.Vertical;
            this.VerticalOptions = LayoutOptions.FillAndExpand;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
        }
    }
}
