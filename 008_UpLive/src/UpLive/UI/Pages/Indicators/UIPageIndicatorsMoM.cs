/*
 * Month-over-month indicator page. The constructor sets a value range of -100 to 100 and turns off
 * line series. It then builds a grid with period, control and recharge columns. DrawData runs
 * first, so the overridden version loads the control and recharge sets from CollectionSrp before
 * the base drawing uses them.
 */
using Xamarin.Forms;
using UpLive.Behaviour.User;
using UpLive.UI.Components.GroupingSelector;
using UpLive.Behaviour.Search;
using UpLive.Collection.Srp;

using Syncfusion.SfChart.XForms;
using Syncfusion.SfDataGrid.XForms;

namespace UpLive.UI.Pages.Indicators
{
	public class UIPageIndicatorsMoM : UIPageIndicator
	{
		public UIPageIndicatorsMoM(string title) 
		: base(title)
		{
			MinimumValue = -100;
			MaximumValue = 100;
			IsLineSeries = false;
			InitGridData();
		}

		void InitGridData()
		{
			DrawData();
			DataGrid.Columns.Add(new GridTextColumn()
				{
					MappingName = COLUMN_PERIOD,
					HeaderText = "Período"
				});

			DataGrid.Columns.Add(new GridTextColumn()
				{
					MappingName = COLUMN_CONTROL,
					HeaderText = "Controle"
				});

			DataGrid.Columns.Add(new GridTextColumn()
				{
					MappingName = COLUMN_RECHARGE,
					HeaderText = "Recarga"
				});

			DataGrid.ItemsSource = GridContent;
		}

		public override void DrawData()
		{
			// Both fields are reassigned on each call, so every redraw hands the base class
			// freshly fetched sets.
			dataControl = CollectionSrp.MomControl();
			dataRecharge = CollectionSrp.MomRecharge();
			base.DrawData();
		}
	}
}
