/*
 * Production-per-month indicator page, built like the month-over-month page but keeping the base
 * class's value range and series type. UIPageIndicatorsProductionPerMonthData is a plain row shape
 * carrying period, control and recharge text.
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
	public class UIPageIndicatorsProductionPerMonthData
	{
		public UIPageIndicatorsProductionPerMonthData()
		{

		}
		public string Period { get; set; }
		public string Control { get; set; }
		public string Recharge { get; set; }
	}

	public class UIPageIndicatorsProductionPerMonth : UIPageIndicator
	{
		public UIPageIndicatorsProductionPerMonth(string title) 
		: base(title)
		{
			InitGridData();
		}

		void InitGridData()
		{
			// DrawData runs before any column exists. It loads the production control and recharge
			// sets, then calls the base DrawData with them in place.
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
			dataControl = CollectionSrp.ProductionPerMonthControl();
			dataRecharge = CollectionSrp.ProductionPerMonthRecharge();
			base.DrawData();
		}
	}
}
