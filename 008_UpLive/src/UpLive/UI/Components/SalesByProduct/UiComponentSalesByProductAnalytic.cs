/*
 * Builds a grid that lists every stored product with its current sales and its sales goal,
 * coloring a row red when sales fall short. For users below master permission it adds a yes/no
 * line saying whether every goal was reached. The constructor subscribes drawSales to the
 * sales-info and search-parameter events before building the grid. Each of those events then
 * redraws the product and summary rows in place. Destroy removes both handlers.
 */
using System;
using Xamarin.Forms;
using ValmeNia;
using telneza.data.sqlite;
using UpLive.Collection.Slg;
using UpLive.Collection.Srp;
using UpLive.Mvc.PrdProduct;
using UpLive.Behaviour.Search;
using UpLive.Requests;
using UpLive.Behaviour.User;

namespace UpLive.UI.Components.SalesByProduct
{
    public class UiComponentSalesByProductAnalytic
    {
        public Grid grid;
        
        public UiComponentSalesByProductAnalytic()
        {
            init();
        }

        private void init()
        {
            InitEvents();
            initGrid();
        }

        private void initGrid()
        {
            this.grid = UiGrid.getGridStart(0, 0);
            this.grid.VerticalOptions = LayoutOptions.Start;

            // Three equal columns and six auto-height rows; products start on row 2 and the summary
            // header and answer take the two rows after the last product.
            UiGrid.addColumns(this.grid, GridUnitType.Star, 3);
            UiGrid.addRows(this.grid, GridUnitType.Auto, 6);
            drawHeaders();
            drawSales();
        }

        /// <summary>
        /// Shows any value through its ToString, centered and black unless a color is given. Null
        /// content throws inside, and the method returns null.
        /// </summary>
        private Label getInfo(object content, Color? color = null)
        {
            try
            {
                Label info = new Label();
                info.Text = content.ToString();
                info.TextColor = color == null ? Color.Black : color.Value;
                info.HorizontalOptions = LayoutOptions.FillAndExpand;
                info.VerticalTextAlignment = TextAlignment.Center;
                info.HorizontalTextAlignment = TextAlignment.Center;
                return info;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        private Label getHeader(string header)
        {
            try
            {
                Label info = new Label();
                info.Text = header;
                info.TextColor = UiColorPallete.WHITE;
                info.FontAttributes = FontAttributes.Bold;
                info.BackgroundColor = UiColorPallete.RED;
                info.VerticalOptions = LayoutOptions.FillAndExpand;
                info.HorizontalOptions = LayoutOptions.FillAndExpand;
                info.VerticalTextAlignment = TextAlignment.Center;
                info.HorizontalTextAlignment = TextAlignment.Center;
                return info;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        private void drawHeaders()
        {
            UiGrid.addChild(grid, getHeader("Produto"), 1, 1);
            UiGrid.addChild(grid, getHeader("Vendas"), 1, 2);
            UiGrid.addChild(grid, getHeader("Meta"), 1, 3);

            // The header and the summary row below use the same permission test, so a summary
            // never shows without its header. It sits on the row after the products.
            if (BehaviourUser.permission < UserBehaviourPermission.MASTER)
            {
                // With three products, rows 2 to 4 hold them, so this header goes on row 5 across
                // three columns and drawSales puts the answer on row 6.
                UiGrid.addChild(grid, getHeader("Meta Alcançada"), SQLiteModel.all<PrdProductModel>().Count + 2, 1, 1, 3);
            }
        }

        private void drawSales()
        {
            // Starts true, so with no products the answer reads "Sim".
            int row = 2;
            bool goalReached = true;
            foreach (PrdProductModel model in SQLiteModel.all<PrdProductModel>())
            {
                Color goalColor = Color.Black;

                // Each stored product must have prdId set; a null id throws here.
                int goal = CollectionSlg.currentSalesGoalByProduct(model.prdId.Value);
                int sells = CollectionSrp.currentSalesByProduct(model.prdId.Value);
                // Sales equal to the goal count as reached. Only a shortfall turns the row red and
                // makes the summary false.
                if (sells < goal)
                {
                    goalColor = Color.Red;
                    goalReached = false;
                }

                // Clears the row first so each redraw starts from an empty row.
                UiGrid.clearAtRow(grid, row);

                UiGrid.addChild(grid, getInfo(model, goalColor), row, 1);
                UiGrid.addChild(grid, getInfo(sells, goalColor), row, 2);
                UiGrid.addChild(grid, getInfo(goal, goalColor), row, 3);

                row++;
            }
            // After the loop, row points one past the last product, which is the row the summary
            // header holds, so the answer goes one row lower.
            UiGrid.clearAtRow(grid, row + 1);
            if (BehaviourUser.permission < UserBehaviourPermission.MASTER)
            {
                UiGrid.addChild(grid, getInfo(goalReached?"Sim":"Não"), row + 1, 1, 1, 3);
            }
        }

        public void InitEvents()
        {
            RequestSal.onSalesInfoUpdated += drawSales;
            BehaviourSearch.OnSearchParameterChanged += drawSales;
        }

        public void Destroy()
        {
            // Call this when the component is no longer shown, so the two events stop calling
            // drawSales on this instance.
            RequestSal.onSalesInfoUpdated -= drawSales;
            BehaviourSearch.OnSearchParameterChanged -= drawSales;
        }
    }
}
