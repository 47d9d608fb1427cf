/*
 * Keeps process-wide references to the app's master-detail page and two navigation pages so any
 * code can open or close the menu and push or pop pages without holding those pages itself. The
 * setters must be called before the other methods take effect; until then each method quietly does
 * nothing. Navigation calls pick the root or the internal navigation page, and any exception they
 * raise is caught and ignored. Root replacement is not done here: it is only announced to
 * subscribers of OnRootChanged.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace PclUI.Managers.Pages
{
    public static class UIPageManager
    {
        static NavigationPage RootNavigationPage;
        static NavigationPage InternalNavigationPage;

        static MasterDetailPage MasterPage;

        #region Metodos do Master Page

        public static void SetMasterPage(MasterDetailPage page)
        {
            MasterPage = page;
        }

        /// <summary>
        /// Does nothing until SetMasterPage has stored a page; the same holds for
        /// ShowMasterPageMenu.
        /// </summary>
        public static void HideMasterPageMenu()
        {
            if(MasterPage != null)
                MasterPage.IsPresented = false;
        }

        public static void ShowMasterPageMenu()
        {
            if (MasterPage != null)
                MasterPage.IsPresented = true;
        }

        #endregion

        #region Metodos de Navigation Page

        public static void SetRootNavigationPage(NavigationPage page)
        {
            RootNavigationPage = page;
        }

        public static void SetInternalNavigationPage(NavigationPage page)
        {
            InternalNavigationPage = page;
        }

        /// <summary>
        /// Uses the internal navigation page whenever one is set, even if the root page has a
        /// deeper stack. Any null along the chain makes the lifted comparison false, so a missing
        /// page gives false. A stack of one page also gives false.
        /// </summary>
        public static bool CanGoUp()
        {
            if (InternalNavigationPage != null)
                return InternalNavigationPage.Navigation?.NavigationStack?.Count > 1;

            return RootNavigationPage?.Navigation?.NavigationStack?.Count > 1;
        }

        /// <summary>
        /// rootPage true (the default) targets RootNavigationPage, false targets
        /// InternalNavigationPage. Push and PushNewRoot choose their page the same way.
        /// </summary>
        public static async Task Pop(bool rootPage = true)
        {
            try
            {
                var navigationPage = rootPage ? RootNavigationPage : InternalNavigationPage;

                if (navigationPage == null)
                    return;

                await navigationPage.Navigation.PopAsync();
            }
            catch (Exception) { }
        }

        public static async Task Push(Page page, bool rootPage = true)
        {
            try
            {
                var navigationPage = rootPage ? RootNavigationPage : InternalNavigationPage;

                if (navigationPage == null)
                    return;

                await navigationPage.Navigation.PushAsync(page);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Makes page the only page on the stack. For a stack [A, B, C], inserting P before A gives
        /// [P, A, B, C], and popping to root leaves [P]. On an empty stack, indexing [0] throws,
        /// and the catch turns the call into a no-op.
        /// </summary>
        public static async Task PushNewRoot(Page page, bool rootPage = true)
        {
            try
            {
                var navigationPage = rootPage ? RootNavigationPage : InternalNavigationPage;

                if (navigationPage == null)
                    return;

                navigationPage.Navigation.InsertPageBefore(page, navigationPage.Navigation.NavigationStack[0]);
                await navigationPage.Navigation.PopToRootAsync();
            }
            catch (Exception) { }

        }

        #endregion

        #region Metodos Temporarios

        public static string currentPage = string.Empty;

        #endregion

        #region Eventos do Root

        public delegate void RootChanged(Page newRoot);

        public static event RootChanged OnRootChanged;

        /// <summary>
        /// Exceptions thrown by subscribers are swallowed here. If one handler throws, any later
        /// handler in the invocation list does not run.
        /// </summary>
        public static void ChangeRootPage(Page page)
        {
            try
            {
                if (OnRootChanged == null)
                    return;

                OnRootChanged(page);
            }

            catch (Exception) { }
        }

        #endregion
    }
}
