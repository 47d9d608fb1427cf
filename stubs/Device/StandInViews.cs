// What a renderer would draw for the stand-in chart, grid and map views, as lines of text.
using System.Collections;
using System.Globalization;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace PhoneStandIn;

/// <summary>
/// Renders a chart, grid or map as text lines: series points as x=y, grid rows by column name via
/// reflection, map centre and pins; other elements yield nothing.
/// </summary>
static class StandInViews
{
    public static IEnumerable<string> Lines(Element e)
    {
        switch (e)
        {
            case SfChart c:
                yield return $"Chart \"{c.Title?.Text}\"";
                foreach (var s in c.Series)
                    yield return $"  {s.GetType().Name}: " + string.Join(", ", Items(s.ItemsSource).Select(i => i is ChartDataPoint p
                        ? $"{Text(p.XValue)}={Text(p.YValue)}" : $"{Text(Value(i, s.XBindingPath))}={Text(Value(i, s.YBindingPath))}"));
                break;
            case SfDataGrid g:
                yield return "Grid | " + string.Join(" | ", g.Columns.Select(c => c.HeaderText ?? c.MappingName));
                foreach (var row in Items(g.ItemsSource as IEnumerable))
                    yield return "  | " + string.Join(" | ", g.Columns.Select(c => Text(Value(row, c.MappingName))));
                break;
            case Map m:
                yield return $"Map centre {(m.VisibleRegion == null ? "none" : m.VisibleRegion.Center.ToString())}";
                foreach (var p in m.Pins) yield return $"  pin \"{p.Label}\" at {p.Position}";
                break;
        }
    }

    static IEnumerable<object> Items(IEnumerable items) => items?.Cast<object>() ?? Enumerable.Empty<object>();
    static object Value(object item, string path) => path == null ? item : item?.GetType().GetProperty(path)?.GetValue(item);
    static string Text(object o) => Convert.ToString(o, CultureInfo.InvariantCulture);
}
