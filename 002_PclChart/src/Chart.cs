namespace PclChart
{
    using Syncfusion.SfChart.XForms;
    using Xamarin.Forms;

    /// <summary>
    /// Chart.
    /// </summary>
    public static class Chart
    {
        /// <summary>
        /// Creates the default chart.
        /// </summary>
        /// <returns>The default chart.</returns>
        /// <param name="title">Title.</param>
        /// <param name="xTitle">X title.</param>
        /// <param name="yTitle">Y title.</param>
        public static SfChart CreateDefaultChart(string title, string xTitle, string yTitle)
        {
            SfChart chart = new SfChart
            {
                Title = new ChartTitle
                {
                    Text = title
                },
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // PrimaryAxis is the horizontal category axis and SecondaryAxis the vertical numeric
            // one; each gets its own caption.
            chart.PrimaryAxis = NewAxisWithTitle<CategoryAxis>(xTitle);
            // The cast relies on NewAxisWithTitle returning the exact type requested, so
            // SecondaryAxis is a NumericalAxis here; Minimum = 0 pins the value axis to start at
            // zero instead of the data's lowest value.
            chart.SecondaryAxis = NewAxisWithTitle<NumericalAxis>(yTitle);
            (chart.SecondaryAxis as NumericalAxis).Minimum = 0;

            return chart;
        }

        /// <summary>
        /// Creates a new axis with the given title.
        /// </summary>
        /// <returns>The axis with title.</returns>
        /// <param name="title">Title.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        static T NewAxisWithTitle<T>(string title) where T: ChartAxis, new()
        {
            // The new() constraint lets any ChartAxis subtype be built here with its caption
            // attached.
            return new T()
            {
                Title = new ChartAxisTitle()
                {
                    Text = title
                }
            };
        }
    }
}
