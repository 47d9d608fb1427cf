// Stand-in for the XLabs.Forms package (not the real one): written from how this app calls it.
// ExtendedPicker is a plain Xamarin.Forms Picker: the app uses only Picker's own members (Title,
// ItemsSource, SelectedIndex, SelectedItem, Items, SelectedIndexChanged). One difference from XLabs:
// there, ItemsSource fills Items, which stay editable; here, as in Xamarin.Forms, Items cannot be
// changed while ItemsSource is set (only telneza UtilUiPicker.clear does that, and nothing calls it).
// ExtendedViewCell keeps its separator and disclosure settings so a text renderer can read them.
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    public class ExtendedPicker : Picker
    {
    }

    public class ExtendedViewCell : ViewCell
    {
        public bool ShowSeparator { get; set; } = true;
        public Color SeparatorColor { get; set; } = Color.Default;
        public Thickness SeparatorPadding { get; set; }
        public bool ShowDisclousure { get; set; } = true;
    }
}
