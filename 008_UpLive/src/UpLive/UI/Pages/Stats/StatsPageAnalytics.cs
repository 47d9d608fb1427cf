/*
 * Lays out a table of products with this month's sales and goal. The table has a title row and a
 * column-header row, then one row per product. Row and column numbers passed to AddChild start at
 * 1 here, so after AddRow the new row's number equals RowDefinitions.Count. The constructor builds
 * the grid once, and each DrawStats call rebuilds only the product rows, so the figures reflect
 * the data at call time.
 */
using PclData.Business.Database;
using UpLive.Business;
using UpLive.Business.Core.Sale;
using UpLive.UI.Components.Sections;
using MiviTec.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using PclUI.Extensions;
using UpLive.UI.Constants;

namespace UpLive.UI.Pages.Stats
{
    public class StatsPageAnalytics : Grid
    {
        public StatsPageAnalytics()
        {
            InitDefinitions();
            InitLabel();
            InitRows();
        }

        private void InitLabel()
        {
            // The title spans all four columns of the first row; the headers sit one per column in
            // row two.
            this.AddChild(SectionHelpers.InitLabel("Vendas por produto"), 1, 1, 1, 4);
            this.AddChild(SectionHelpers.InitLabel("Produto"), 2, 1, 1, 1);
            this.AddChild(SectionHelpers.InitLabel("Vendas"), 2, 2, 1, 1);
            this.AddChild(SectionHelpers.InitLabel("Meta"), 2, 3, 1, 1);
            this.AddChild(SectionHelpers.InitLabel("Status"), 2, 4, 1, 1);
        }

        private void InitDefinitions()
        {
            // No spacing, so cells sit edge to edge.
            RowSpacing = ColumnSpacing = 0;
            this.AddRow(GridUnitType.Auto);
            this.AddRow(GridUnitType.Auto);
            // The product name column takes 40% of the width, and the other three take 20% each.
            this.AddColumnPercentage(0.4);
            this.AddColumnPercentage(0.2);
            this.AddColumnPercentage(0.2);
            this.AddColumnPercentage(0.2);
        }

        private void InitRows()
        {
            // Removes product rows from the bottom up, clearing the last row's children before
            // dropping its definition; the two header rows always stay. On the first call only the
            // headers exist, so nothing is removed.
            while (RowDefinitions.Count > 2)
            {
                this.ClearAtRow(RowDefinitions.Count);
                RowDefinitions.RemoveAt(RowDefinitions.Count - 1);
            }

            List<prd_product> lstProducts = DbContext.GetList<prd_product>();
            if (lstProducts != null)
            {
                // Year and month are read once, so every goal lookup uses the same month.
                int nYear = DateTime.Now.Year, nMonth = DateTime.Now.Month;
                // Sorts the returned list in place, using prd_product's own comparison.
                lstProducts.Sort();
                foreach (var p in lstProducts)
                {
                    this.AddRow(GridUnitType.Auto);
                    // For example, the first product added after the two headers gets row 3.
                    int nLastRow = RowDefinitions.Count;

                    this.AddChild(GetLabel(p.prd_name), nLastRow, 1, 1, 1);
                    this.AddChild(GetLabel(SaleController.GetSalesPerProduct(p.prd_id.Value).ToString()), nLastRow, 2, 1, 1);
                    this.AddChild(GetLabel(SaleGoal.GetFromYearMonthProduct(nYear, nMonth, p?.prd_id ?? 0).ToString()), nLastRow, 3, 1, 1);
                    this.AddChild(GetLabel(p.prd_id.ToString()), nLastRow, 4, 1, 1);
                }
            }
        }

        public void DrawStats()
        {
            InitRows();
        }

        private Label GetLabel(string text)
        {
            Label label = new Label();
            label.Text = text;
            label.TextColor = ColorPalette.BLACK;
            label.VerticalOptions = LayoutOptions.FillAndExpand;
            label.HorizontalOptions = LayoutOptions.FillAndExpand;
            label.VerticalTextAlignment = TextAlignment.Center;
            label.HorizontalTextAlignment = TextAlignment.Center;
            return label;
        }
    }
}
