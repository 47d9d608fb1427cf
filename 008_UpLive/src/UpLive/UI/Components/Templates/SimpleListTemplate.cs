using Xamarin.Forms;

namespace UpLive.UI.Components.Templates
{
    public class SimpleListTemplate : ViewCell
    {
        /// <summary>
        /// Named "Item" like the SingleListItem property.
        /// </summary>
        static string PROPERTY = "Item";
    }
}
