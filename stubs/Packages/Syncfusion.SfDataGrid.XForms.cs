// Stand-in for the Syncfusion.SfDataGrid.XForms package (not the real one): written from how this
// app calls it. It keeps the columns and the ItemsSource the app gives it, so that a text renderer
// can show a header row (HeaderText, or MappingName when that is null) and one row per item (each
// column's MappingName names the item property to show). It draws and sorts nothing.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    public enum ColumnSizer
    {
        None,
        LastColumnFill,
        Star,
    }

    public class SfDataGrid : View
    {
        public object ItemsSource { get; set; }
        public Columns Columns { get; } = new Columns();
        public ColumnSizer ColumnSizer { get; set; } = ColumnSizer.None;
        public bool AllowSorting { get; set; }
    }

    public class Columns : ObservableCollection<GridColumn> { }

    public class GridColumn
    {
        public string MappingName { get; set; }
        public string HeaderText { get; set; }
    }

    public class GridTextColumn : GridColumn { }
}
