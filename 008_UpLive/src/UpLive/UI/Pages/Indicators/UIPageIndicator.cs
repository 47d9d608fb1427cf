/*
 * Builds a base Xamarin.Forms page that shows two series, control and recharge, as a chart above a
 * grid listing the same values per period. The constructor lays out a title label, a selector row
 * chosen by the user's permission, the chart and the grid. Subclasses fill dataControl and
 * dataRecharge and then call DrawData. DrawData applies the optional axis range, rebuilds the grid
 * rows and recreates the chart series as lines or columns. While the page is visible, DrawData is
 * also attached to the search parameter change event, so the view redraws when the search changes.
 */
namespace UpLive.UI.Pages.Indicators
{
    using System.Collections.ObjectModel;

    using ValmeNia;
    using telneza;
    using telneza.data;
    using telneza.requests.structures;

    using UpLive.Mvc.LctLocation;
    using UpLive.UI.Components.GroupingSelector;
    using UpLive.Behaviour.Search;
    using UpLive.Collection.Lct;

    using Xamarin.Forms;
    using Syncfusion.SfDataGrid.XForms;

    using UpLive.Collection.Srp;
    using Syncfusion.SfChart.XForms;

    using Util.Charts;
    using Behaviour.User;

    public class UIPageIndicator : ContentPage
    {
        /// <summary>
        /// Used as grid column MappingName values, so they must match the property names of
        /// UIPageIndicatorsProductionPerMonthData.
        /// </summary>
        public const string COLUMN_PERIOD = "Period";
        public const string COLUMN_CONTROL = "Control";
        public const string COLUMN_RECHARGE = "Recharge";

        /// <summary>
        /// This is the range applied to the secondary axis. A MaximumValue of 0 means no range is
        /// set and the chart keeps its own scaling.
        /// </summary>
        public int MinimumValue;
        public int MaximumValue;

        #region component atributes
        public Label LabelTitle;
        public SfChart Chart;
        public SfDataGrid DataGrid;
        public StackLayout StackContent;
        public ObservableCollection<UIPageIndicatorsProductionPerMonthData> GridContent;
        /// <summary>
        /// Supplied by subclasses before DrawData runs; CalculateGridContent reads
        /// dataControl.Count, so dataControl must not be null by then.
        /// </summary>
        public ObservableCollection<ChartDataPoint> dataControl;
        public ObservableCollection<ChartDataPoint> dataRecharge;
        #endregion

        #region variables

        /// <summary>
        /// Read on each DrawData call: true rebuilds line series, false rebuilds column series.
        /// </summary>
        public bool IsLineSeries = true;

        #endregion

        #region constructor

        public UIPageIndicator(string title)
        {
            Title = "UpLive!";
            this.clearBackText();
            // Created here so it already exists when subclass constructors call DrawData, which
            // clears it, and bind it to the grid.
            GridContent = new ObservableCollection<UIPageIndicatorsProductionPerMonthData>();

            Init(title);
        }

        #endregion

        #region UI initialization

        private void Init(string title)
        {
            // The grid, chart and label are built first because the StackLayout below adds them as
            // children.
            InitGrid();
            InitChart();
            InitLabel(title);

            var grouping = new UiComponentGroupingSelector()
            {
                BeingDisplayed = false
            };
            if (grouping.StackRegionDdd != null)
                grouping.StackRegionDdd.VerticalOptions = LayoutOptions.Start;
            if (grouping.StackPromoter != null)
                grouping.StackPromoter.VerticalOptions = LayoutOptions.Start;

            // Only one selector stack is shown: supervisors get StackPromoter, every other
            // permission gets StackRegionDdd. Both are null-checked above only before their
            // VerticalOptions are set.
            StackContent = new StackLayout()
                            {
                                Padding = new Thickness(0),
                                Orientation = StackOrientation.Vertical,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Children =
									{
										LabelTitle,
                                        (BehaviourUser.permission == UserBehaviourPermission.SUPERVISOR ? grouping.StackPromoter : grouping.StackRegionDdd),
                                        Chart,
                                        DataGrid
									}
                            };

            this.Content = StackContent;
        }

        private void InitGrid()
        {
            DataGrid = new SfDataGrid()
            {
                ColumnSizer = ColumnSizer.Star,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
        }

        private void InitChart()
        {
            Chart = UtilCharts.GetChart();
            Chart.VerticalOptions = LayoutOptions.FillAndExpand;
            // Zoom, pan and double-tap let the user look into dense data, and the trackball floats
            // a label for every series at the touched position.
            Chart.ChartBehaviors.Add(new ChartZoomPanBehavior
            {
                EnablePanning = true,
                EnableZooming = true,
                EnableDoubleTap = true
            });

            Chart.ChartBehaviors.Add(new ChartTrackballBehavior() { ShowLine = false, ShowLabel = true, LabelDisplayMode = TrackballLabelDisplayMode.FloatAllPoints });
        }

        private void InitLabel(string title)
        {
            LabelTitle = new Label()
            {
                Text = title,
                TextColor = UiColorPallete.WHITE,
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = UiColorPallete.RED,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center
            };
        }

        #endregion

        #region UI Building

        public void InitSeries()
        {
            // Clear old series, if available, and reconstruct it
            this.Chart.Series.Clear();

            // The series bind to the collection instances held at this moment, so rebuilding them
            // on each call picks up the new collections that subclasses assign before DrawData.
            var lineSeriesControl = new LineSeries
            {
                EnableAnimation = true,
                AnimationDuration = 0.8,
                DataMarker = new ChartDataMarker(),
                ItemsSource = dataControl,
                Color = Color.Blue
            };

            var lineSeriesRecharge = new LineSeries
            {
                EnableAnimation = true,
                AnimationDuration = 0.8,
                DataMarker = new ChartDataMarker(),
                ItemsSource = dataRecharge,
                Color = Color.Yellow
            };

            this.Chart.Series.Add(lineSeriesControl);
            this.Chart.Series.Add(lineSeriesRecharge);
        }

        public void InitSeriesColumn()
        {
            // Clear old series, if available, and reconstruct it
            this.Chart.Series.Clear();

            var columnSeriesControl = new ColumnSeries
            {
                EnableAnimation = true,
                AnimationDuration = 0.8,
                DataMarker = new ChartDataMarker(),
                ItemsSource = dataControl,
                Color = Color.Blue
            };

            var columnSeriesRecharge = new ColumnSeries
            {
                EnableAnimation = true,
                AnimationDuration = 0.8,
                DataMarker = new ChartDataMarker(),
                ItemsSource = dataRecharge,
                Color = Color.Yellow
            };

            this.Chart.Series.Add(columnSeriesControl);
            this.Chart.Series.Add(columnSeriesRecharge);
        }

        /// <summary>
        /// Builds one text row per control point. Because the loop runs to dataControl.Count,
        /// recharge points beyond that count are dropped, and a missing recharge point becomes an
        /// empty string. For example, 3 control points and 2 recharge points give three rows, the
        /// last with an empty Recharge.
        /// </summary>
        public void CalculateGridContent()
        {
            GridContent.Clear();

            for (int i = 0; i < dataControl.Count; i++)
            {
                var data = new UIPageIndicatorsProductionPerMonthData();

                data.Period = i < dataControl.Count ? dataControl[i].XValue.ToString() : string.Empty;
                data.Control = i < dataControl.Count ? dataControl[i].YValue.ToString() : string.Empty;
                data.Recharge = i < dataRecharge.Count ? dataRecharge[i].YValue.ToString() : string.Empty;

                GridContent.Add(data);
            }
        }

        /// <summary>
        /// Virtual so subclasses can reload dataControl and dataRecharge first and then call this
        /// base version.
        /// </summary>
        public virtual void DrawData()
        {
            // The secondary axis is cast to NumericalAxis, and both bounds are set only when a
            // maximum is given.
            if (MaximumValue != 0)
            {
                (this.Chart.SecondaryAxis as NumericalAxis).Minimum = MinimumValue;
                (this.Chart.SecondaryAxis as NumericalAxis).Maximum = MaximumValue;
            }
            
            // The grid rows are recomputed before the series are rebuilt, and both read the same
            // dataControl and dataRecharge.
            CalculateGridContent();

            if (!IsLineSeries)
                this.InitSeriesColumn();
            else
                this.InitSeries();
        }

        #endregion

        #region Xamarin

        protected override void OnAppearing()
        {
            // Subscribed on appearing and removed on disappearing, so DrawData runs on search
            // changes only while the page is shown. Each appear adds one handler, and each
            // disappear removes one.
            BehaviourSearch.OnSearchParameterChanged += DrawData;
        }

        protected override void OnDisappearing()
        {
            BehaviourSearch.OnSearchParameterChanged -= DrawData;
        }

        #endregion
    }
}
