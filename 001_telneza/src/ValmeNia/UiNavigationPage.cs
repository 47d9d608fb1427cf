/*
 * Extension that blanks a page's back-button title under NavigationPage.
 */
using Xamarin.Forms;

namespace ValmeNia
{
    public static class UiNavigationPage
    {
        public static void clearBackText(this Page page)
        {
            NavigationPage.SetBackButtonTitle(page, string.Empty);
        }
    }
}
