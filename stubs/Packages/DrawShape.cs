// Stand-in for the DrawShape package (ShapeView; not the real one): written from how this app
// calls it (only telneza ManualCarouselViewNavigator). ShapeView is a BoxView (its Color is the
// fill colour) that keeps its ShapeType. Nothing is drawn.
using Xamarin.Forms;

namespace DrawShape
{
    public enum ShapeType
    {
        Box,
        Circle,
    }

    public class ShapeView : BoxView
    {
        public ShapeType ShapeType { get; set; } = ShapeType.Box;
    }
}
