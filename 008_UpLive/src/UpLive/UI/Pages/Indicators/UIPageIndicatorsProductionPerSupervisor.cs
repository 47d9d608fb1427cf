/*
 * Shows control and recharge production per supervisor. DrawData reloads both series from
 * CollectionSrp before the base class redraws. The constructor runs it once, then adds the three
 * grid columns and binds the grid to GridContent.
 */
namespace UpLive.UI.Pages.Indicators
{
    using global::UpLive.Collection.Srp;

    using Syncfusion.SfDataGrid.XForms;

    public class UIPageIndicatorsProductionPerSupervisor : UIPageIndicator
    {
        public UIPageIndicatorsProductionPerSupervisor(string title)
            : base(title) 
        {
            InitGridData();
        }

        private void InitGridData()
        {
            DrawData();

            DataGrid.Columns.Add(new GridTextColumn { MappingName = COLUMN_PERIOD, HeaderText = "Período" });
            DataGrid.Columns.Add(new GridTextColumn { MappingName = COLUMN_CONTROL, HeaderText = "Controle" });
            DataGrid.Columns.Add(new GridTextColumn { MappingName = COLUMN_RECHARGE, HeaderText = "Recarga" });

            DataGrid.ItemsSource = GridContent;
        }

        public override void DrawData()
        {
            // New collections are assigned on every call, including each search change while the
            // page is shown, and base.DrawData binds them to fresh series.
            dataControl = CollectionSrp.ProductionPerSupervisorControl();
            dataRecharge = CollectionSrp.ProductionPerSupervisorRecharge();

            base.DrawData();
        }
    }
}
