// Stand-in for the Xam.Plugins.Forms.RoundedBoxView package (not the real one): written from how
// this app calls it. CornerRadius is a double, as in the plugin, and is kept in the BoxView's own
// CornerRadius (uniform) so that anything reading a BoxView sees it. Nothing is drawn.
using Xamarin.Forms;

namespace RoundedBoxView.Forms.Plugin.Abstractions
{
    public class RoundedBoxView : BoxView
    {
        public new double CornerRadius
        {
            get => base.CornerRadius.TopLeft;
            set => base.CornerRadius = new CornerRadius(value);
        }
    }
}
