using System;
using Xamarin.Forms;

namespace telneza.UI
{
    public static class UiStackLayout
    {
        /// <summary>
        /// Appends the child at the end of the stack; false when the add throws.
        /// </summary>
        public static bool addChild(this StackLayout container, View child)
        {
            try
            {
                container.Children.Add(child);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
