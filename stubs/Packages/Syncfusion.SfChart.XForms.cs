// Stand-in for the Syncfusion.SfChart.XForms package (not the real one): written from how this app
// calls it. It keeps what the app sets (title, axes, legend, series with their ItemsSource) so that
// a text renderer can show it; it draws nothing and has no data of its own.
using System.Collections;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public class SfChart : View
    {
        /// <summary>
        /// Title, axes and legend are plain properties in this stub, so they cannot be targets of
        /// bindings and raise no change notice; the package's SfChart exposes them as bindable
        /// properties.
        /// </summary>
        public ChartTitle Title { get; set; }
        public ChartAxis PrimaryAxis { get; set; }
        public ChartAxis SecondaryAxis { get; set; }
        public ChartLegend Legend { get; set; }
        public ChartSeriesCollection Series { get; } = new ChartSeriesCollection();
        public ChartBehaviorCollection ChartBehaviors { get; } = new ChartBehaviorCollection();
    }

    public class ChartSeriesCollection : ObservableCollection<ChartSeries> { }

    public class ChartBehaviorCollection : ObservableCollection<ChartBehavior> { }

    public class ChartTitle
    {
        public string Text { get; set; }
    }

    public class ChartLabelStyle
    {
        public Color TextColor { get; set; } = Color.Default;
        public Font Font { get; set; }
        public Thickness Margin { get; set; }
    }

    public class ChartAxisLabelStyle : ChartLabelStyle { }

    public class ChartLegendLabelStyle : ChartLabelStyle { }

    public class ChartDataMarkerLabelStyle : ChartLabelStyle { }

    public class ChartAxisTitle
    {
        public string Text { get; set; }
    }

    public class ChartAxisTickStyle
    {
        public double TickSize { get; set; }
        public double StrokeWidth { get; set; }
    }

    public abstract class ChartAxis
    {
        public ChartAxisTitle Title { get; set; }
        public ChartAxisLabelStyle LabelStyle { get; set; } = new ChartAxisLabelStyle();
        public ChartAxisTickStyle MajorTickStyle { get; set; } = new ChartAxisTickStyle();
        public bool IsVisible { get; set; } = true;
    }

    public enum LabelPlacement
    {
        OnTicks,
        BetweenTicks,
    }

    public class CategoryAxis : ChartAxis
    {
        public LabelPlacement LabelPlacement { get; set; } = LabelPlacement.OnTicks;
    }

    /// <summary>Minimum and Maximum stay null while the axis takes its range from the data.</summary>
    public class NumericalAxis : ChartAxis
    {
        public double? Minimum { get; set; }
        public double? Maximum { get; set; }
    }

    public class ChartDataPoint
    {
        public ChartDataPoint(object xValue, double yValue)
        {
            XValue = xValue;
            YValue = yValue;
        }

        public object XValue { get; set; }
        public double YValue { get; set; }
    }

    public enum LabelContent
    {
        YValue,
        Percentage,
    }

    public class ChartDataMarker
    {
        public LabelContent LabelContent { get; set; } = LabelContent.YValue;
        public bool ShowLabel { get; set; } = true;
        public bool ShowMarker { get; set; }
        public ChartDataMarkerLabelStyle LabelStyle { get; set; } = new ChartDataMarkerLabelStyle();
    }

    public enum LegendPlacement
    {
        Top,
        Bottom,
        Left,
        Right,
    }

    public class ChartLegend
    {
        public LegendPlacement DockPosition { get; set; } = LegendPlacement.Top;
        public ChartLegendLabelStyle LabelStyle { get; set; } = new ChartLegendLabelStyle();
    }

    /// <summary>
    /// A series keeps its points in ItemsSource. Items that are ChartDataPoint carry XValue/YValue;
    /// for other items XBindingPath/YBindingPath name the properties to read.
    /// </summary>
    public abstract class ChartSeries
    {
        /// <summary>
        /// ChartSeries is not a BindableObject in this stub, so ItemsSource can only be assigned,
        /// not bound, unlike the package's series, whose ItemsSource is commonly bound.
        /// </summary>
        public IEnumerable ItemsSource { get; set; }
        public string XBindingPath { get; set; }
        public string YBindingPath { get; set; }
        public Color Color { get; set; } = Color.Default;
        public bool EnableTooltip { get; set; }
        public bool EnableAnimation { get; set; }
        public double AnimationDuration { get; set; } = 1;
        public ChartDataMarker DataMarker { get; set; }
    }

    public abstract class CartesianSeries : ChartSeries { }

    public class LineSeries : CartesianSeries { }

    public class ColumnSeries : CartesianSeries { }

    public class BarSeries : CartesianSeries { }

    public class AreaSeries : CartesianSeries { }

    public class StackingBarSeries : CartesianSeries { }

    public enum CircularSeriesDataMarkerPosition
    {
        Inside,
        Outside,
        OutsideExtended,
    }

    public abstract class CircularSeries : ChartSeries
    {
        public bool EnableSmartLabels { get; set; }
        public CircularSeriesDataMarkerPosition DataMarkerPosition { get; set; } = CircularSeriesDataMarkerPosition.Inside;
    }

    public class PieSeries : CircularSeries { }

    public abstract class ChartBehavior { }

    public class ChartZoomPanBehavior : ChartBehavior
    {
        public bool EnablePanning { get; set; } = true;
        public bool EnableZooming { get; set; } = true;
        public bool EnableDoubleTap { get; set; } = true;
    }

    public enum TrackballLabelDisplayMode
    {
        FloatAllPoints,
    }

    public class ChartTrackballBehavior : ChartBehavior
    {
        public bool ShowLine { get; set; } = true;
        public bool ShowLabel { get; set; } = true;
        public TrackballLabelDisplayMode LabelDisplayMode { get; set; } = TrackballLabelDisplayMode.FloatAllPoints;
    }
}
