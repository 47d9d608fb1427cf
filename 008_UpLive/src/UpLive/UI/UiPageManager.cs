/*
 * Wraps one shared Xamarin.Forms NavigationPage in static helpers that push, pop and replace
 * pages, and that show modals inside their own red-barred navigation bar. Every helper does
 * nothing while the static navigation field is null, so it must be assigned before any call. Each
 * navigation helper catches and discards exceptions, so callers always get a completed task. A
 * currentPage name set by pushByType and read by canGoToScreen lets callers avoid pushing the same
 * named screen twice in a row.
 */
using System;
using ValmeNia;
using UpLive.UI.Pages.Splash;
using UpLive.UI.Pages.Login;
using UpLive.UI.Pages.Main;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace UpLive.UI
{
    public static class UiPageManager
    {
        /// <summary>
        /// Shared by every method here; all navigation helpers skip their work while this is null.
        /// </summary>
        public static NavigationPage navigation;
        /// <summary>
        /// Name of the last screen pushed through pushByType, or empty after clearCurrentPage or a
        /// failed push.
        /// </summary>
        public static string currentPage = string.Empty;
        public const string SCREEN_SEARCH = "screen.search";

        #region navigation

        public static async Task pop()
        {
            try
            {
                if (navigation != null)
                    await navigation.Navigation.PopAsync();
            }
            catch (Exception err)
            {

            }
        }

        public static async Task popModal()
        {
            try
            {
                if (navigation != null)
                    await navigation.Navigation.PopModalAsync();
            }
            catch (Exception err)
            {

            }
        }

        public static async Task push(Page page)
        {
            try
            {
                if (navigation != null)
                    await navigation.Navigation.PushAsync(page);
            }
            catch (Exception err)
            {

            }
        }

        public static async Task pushNewRoot(Page page)
        {
            try
            {
                if (navigation != null)
                {
                    // The new root is installed only when this NavigationPage's runtime type
                    // differs from the page's type; a null page gives a null type, so the swap is
                    // attempted.
                    if (navigation.GetType() != page?.GetType())
                    {
                        // Replaces the whole stack with the given page: a stack [A, B, C] becomes
                        // [A], then inserting P before the current page A gives [P, A], and the
                        // second pop to root leaves [P].
                        await navigation.Navigation.PopToRootAsync();
                        navigation.Navigation.InsertPageBefore(page, navigation.CurrentPage);
                        await navigation.Navigation.PopToRootAsync();
                    }
                }
            }
            catch (Exception err)
            {
            }
        }

        #region Push modal

        public static async Task pushModal(Page page)
        {
            try
            {
                if (navigation != null)
                {
                    // Wrapping the page in its own NavigationPage gives the modal a title bar
                    // where the colours and toolbar items below are shown.
                    var modalNavigation = new NavigationPage(page);
                    modalNavigation.BarTextColor = Color.White;
                    modalNavigation.BarBackgroundColor = UiColorPallete.RED;

                    UiNavigationPage.clearBackText(modalNavigation);

                    await UiPageManager.navigation.Navigation.PushModalAsync(modalNavigation);
                }
            }
            catch (Exception err)
            {

            }
        }

        public static async Task pushModal(Page page, string actionTitle, Action action)
        {
            try
            {
                if (navigation != null)
                {
                    var modalNavigation = new NavigationPage(page);
                    modalNavigation.BarTextColor = Color.White;
                    modalNavigation.BarBackgroundColor = UiColorPallete.RED;

                    UiNavigationPage.clearBackText(modalNavigation);

                    // The toolbar item runs the caller's action when tapped; it does not close the
                    // modal by itself.
                    var close = new ToolbarItem(actionTitle, string.Empty, action, ToolbarItemOrder.Default, 0);
                    modalNavigation.ToolbarItems.Add(close);

                    await UiPageManager.navigation.Navigation.PushModalAsync(modalNavigation);
                }
            }
            catch (Exception err)
            {

            }
        }

        #endregion

        #endregion

        public static void clearCurrentPage()
        {
            try
            {
                currentPage = String.Empty;
            }
            catch (Exception err)
            {

            }
        }

        public static bool canGoToScreen(string screenName)
        {
            try
            {
                // Returns false only when the requested name matches the last screen pushed, so a
                // different name or an empty currentPage allows navigation.
                return !currentPage.Equals(screenName);
            }
            catch (Exception err)
            {

            }
            // Reached only when the comparison throws, so a failure blocks navigation.
            return false;
        }

        /// <summary>
        /// Pushs page by reflection
        /// </summary>
        /// <param name="pageType">Page type.</param>
        /// <param name="pageName">Page constant name</param>
        /// <returns></returns>
        public static async Task pushByType(Type pageType, string pageName)
        {
            try
            {
                if (navigation != null)
                {
                    // The name is recorded before the page is created; if creation or the push
                    // throws, the catch resets it to empty.
                    currentPage = pageName;
                    var page = Activator.CreateInstance(pageType) as Page;
                    if (page != null)
                        await navigation.Navigation.PushAsync(page);
                }
            }
            catch (Exception err)
            {
                currentPage = string.Empty;
            }
        }

        #region splash, login, main

        public static async Task showSplash()
        {
            await pushNewRoot(new SplashPage());
        }

        public static async Task showLogin()
        {
            await pushNewRoot(new LoginPage());
        }

        public static async Task showMain()
        {
            await pushNewRoot(new MainPage());
            // Runs only after the new root page is in place.
            await LocationController.SendLocation();
        }

        public static async Task showAddSale()
        {
            // The Cancela button closes the modal by popping the top modal page.
            await pushModal(new UpLive.UI.Pages.NewSale.NewSalePage(), "Cancela", async () =>
            {
                await popModal();
            });
        }

        #endregion
    }
}
