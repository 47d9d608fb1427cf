/*
 * Extension that attaches a TapGestureRecognizer to a view and calls action with the sender and
 * event arguments after tapCount taps, one by default.
 */
using System;
using Xamarin.Forms;

namespace telneza.util.ui.tapManager
{
    public static class TapManager
    {
        public static void addTapHandler(this View view, Action<object, EventArgs> action, int tapCount = 1)
        {
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) =>
                {
                    action(sender, e);
                };
            tapGestureRecognizer.NumberOfTapsRequired = tapCount;
            view.GestureRecognizers.Add(tapGestureRecognizer);
        }
    }
}
