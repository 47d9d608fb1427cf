/*
 * Shows control and recharge production per promoter. DrawData reloads both series from
 * CollectionSrp before the base class redraws. The constructor runs it once, then adds the three
 * grid columns and binds the grid to GridContent.
 */
namespace UpLive.UI.Pages.Indicators
{
    using global::UpLive.Collection.Srp;

    using Syncfusion.SfDataGrid.XForms;

    public class UIPageIndicatorsProductionPerPromoter : UIPageIndicator
    {
        public UIPageIndicatorsProductionPerPromoter(string title) : base(title) 
        {
            InitGridData();
        }

        private void InitGridData()
        {
            // Runs before the columns exist, so GridContent is already filled when it becomes the
            // grid's ItemsSource.
            DrawData();

            DataGrid.Columns.Add(new GridTextColumn { MappingName = COLUMN_PERIOD, HeaderText = "Período" });
            DataGrid.Columns.Add(new GridTextColumn { MappingName = COLUMN_CONTROL, HeaderText = "Controle" });
            DataGrid.Columns.Add(new GridTextColumn { MappingName = COLUMN_RECHARGE, HeaderText = "Recarga" });

            DataGrid.ItemsSource = GridContent;
        }

        public override void DrawData()
        {
            dataControl = CollectionSrp.ProductionPerPromoterControl();
            dataRecharge = CollectionSrp.ProductionPerPromoterRecharge();

            base.DrawData();
        }
    }
}
