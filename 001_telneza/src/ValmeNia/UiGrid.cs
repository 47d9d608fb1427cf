/*
 * Collects Grid helpers for Xamarin.Forms: factories for empty grids, row and column definition
 * helpers in plain static and extension forms, a caption/value field view, builders that lay out
 * UiGridButton tiles in a scrollable grid or page, and removal of children by cell. Two index
 * conventions coexist. The addChild and clearAt* extensions take 1-based rows and columns and
 * subtract one. createGrid and createGridContent pass UiGridButton's already 0-based row and col
 * straight to the grid. The definition helpers append, so the order of calls decides which index
 * each new row or column gets.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ValmeNia
{
    public static class UiGrid
    {
        /// <summary>
        /// Padding is the same on all four sides; unlike getGridFill and getGridStart, row and
        /// column spacing stay at the Grid defaults.
        /// </summary>
        public static Grid getGrid(int padding, LayoutOptions verticalOptions, LayoutOptions horizontalOptions)
        {
            Grid _g = new Grid();
            _g.Padding = new Thickness(padding);
            _g.VerticalOptions = verticalOptions;
            _g.HorizontalOptions = horizontalOptions;
            return _g;
        }
        public static Grid getGridFill(int padding = 0, double spacing = 0)
        {
            Grid _g = new Grid();
            _g.Padding = new Thickness(padding);
            _g.RowSpacing = spacing;
            _g.ColumnSpacing = spacing;
            _g.VerticalOptions = LayoutOptions.FillAndExpand;
            _g.HorizontalOptions = LayoutOptions.FillAndExpand;
            return _g;
        }
        /// <summary>
        /// Same as getGridFill, except that vertically the grid sits at the top of its parent
        /// (StartAndExpand) instead of filling it.
        /// </summary>
        public static Grid getGridStart(int padding = 0, double spacing = 0)
        {
            Grid _g = new Grid();
            _g.Padding = new Thickness(padding);
            _g.RowSpacing = spacing;
            _g.ColumnSpacing = spacing;
            _g.VerticalOptions = LayoutOptions.StartAndExpand;
            _g.HorizontalOptions = LayoutOptions.FillAndExpand;
            return _g;
        }
        /// <summary>
        /// A star height of 1 makes rows added this way share the remaining space equally; Auto
        /// sizes the row to its content instead.
        /// </summary>
        public static void gridAddRow(Grid grid, GridUnitType unitType = GridUnitType.Star)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, unitType) });
        }
        /// <summary>
        /// Amounts of zero or less add nothing. Example: amount 3 with Star appends three equal
        /// rows after any existing ones.
        /// </summary>
        public static void gridAddRows(Grid grid, GridUnitType unitType, int amount)
        {
            if (amount > 0)
                for (int i = 0; i < amount; i++)
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, unitType) });
        }
        /// <summary>
        /// The height is in device-independent units and does not stretch.
        /// </summary>
        public static void gridAddRowAbsolute(Grid grid, double height)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height, GridUnitType.Absolute) });
        }
        public static void gridAddColumn(Grid grid, GridUnitType unitType = GridUnitType.Star)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, unitType) });
        }
        public static void gridAddColumns(Grid grid, GridUnitType unitType, int amount)
        {
            if (amount > 0)
                for (int i = 0; i < amount; i++)
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, unitType) });
        }
        public static void gridAddColumnAbsolute(Grid grid, double width)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Absolute) });
        }
        /// <summary>
        /// Builds a one-row, two-column line with the caption on the left and the bound value
        /// right-aligned on the right. The value label's Text is bound to the named property of the
        /// given object. Both columns are star-sized, so each gets half the width.
        /// </summary>
        public static View getField(string label, string property, object binding)
        {
            Grid grid = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            gridAddColumn(grid);
            gridAddColumn(grid);
            // Auto height lets the row grow to fit the taller of the two labels instead of taking
            // a share of the parent.
            gridAddRow(grid, GridUnitType.Auto);

            Label lblCaption = new Label()
            {
                Text = label,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };

            Label lblValue = new Label()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
            };
            lblValue.SetBinding(Label.TextProperty, property);
            lblValue.BindingContext = binding;

            // addChild is 1-based: (1,1) lands in row 0, column 0 and (1,2) in row 0, column 1.
            grid.addChild(lblCaption, 1, 1);
            grid.addChild(lblValue, 1, 2);

            return grid;
        }

        /// <summary>
        /// Places tiles by their own 0-based row and col, then wraps the grid in a ScrollView
        /// inside a titled ContentPage. The row count comes from the components; the column count
        /// comes from the parameter.
        /// </summary>
        public static Page createGrid(string title, List<UiGridButton> components, int columns = 2)
        {
            Grid grid = new Grid
            {
                Padding = new Thickness(5),
                RowSpacing = 5,
                ColumnSpacing = 5,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Starts at 0, so at least one row exists even for an empty list. Example: tiles at
            // 0-based rows 0, 1 and 2 leave rows = 2, and the loop below adds three star rows.
            int rows = 0;
            foreach (UiGridButton comp in components)
                if (comp.row > rows)
                    rows = comp.row;

            for (int i = 0; i <= rows; i++)
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            for (int i = 0; i < columns; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            foreach (UiGridButton component in components)
            {
                // Children.Add takes the column first, then the row.
                grid.Children.Add(component, component.col, component.row);
                // A span of 1 is the Grid default, so only larger values are set.
                if (component.rowspan > 1)
                    Grid.SetRowSpan(component, component.rowspan);
                if (component.colspan > 1)
                    Grid.SetColumnSpan(component, component.colspan);
            }

            ScrollView scroll = new ScrollView
            {
                Content = grid,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            ContentPage page = new ContentPage
            {
                Title = title,
                Content = scroll
            };

            // Gives this page an empty back-button title instead of its own Title.
            NavigationPage.SetBackButtonTitle(page, string.Empty);
            return page;
        }
        /// <summary>
        /// Same layout as createGrid, but returns only the ScrollView so callers can embed the tile
        /// grid in a page of their own.
        /// </summary>
        public static View createGridContent(List<UiGridButton> components, int columns = 2)
        {
            Grid grid = new Grid
            {
                Padding = new Thickness(5),
                RowSpacing = 5,
                ColumnSpacing = 5,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            int rows = 0;
            foreach (UiGridButton comp in components)
                if (comp.row > rows)
                    rows = comp.row;

            for (int i = 0; i <= rows; i++)
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            for (int i = 0; i < columns; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            foreach (UiGridButton component in components)
            {
                grid.Children.Add(component, component.col, component.row);
                if (component.rowspan > 1)
                    Grid.SetRowSpan(component, component.rowspan);
                if (component.colspan > 1)
                    Grid.SetColumnSpan(component, component.colspan);
            }

            return new ScrollView
            {
                Content = grid,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }

        /// <summary>
        /// Extension taking a 1-based row and column, in that order, and converting them for the
        /// grid's 0-based column-then-row Add call. Returns false instead of throwing if adding the
        /// child or setting a span fails.
        /// </summary>
        public static bool addChild(this Grid grid, View child, int row, int column, int rowSpan = 1, int columnSpan = 1)
        {
            try
            {
                grid.Children.Add(child, column - 1, row - 1);
                if (rowSpan > 1)
                    Grid.SetRowSpan(child, rowSpan);
                if (columnSpan > 1)
                    Grid.SetColumnSpan(child, columnSpan);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public static void addRow(this Grid grid, GridUnitType unitType = GridUnitType.Star)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, unitType) });
        }
        public static void addRows(this Grid grid, GridUnitType unitType, int amount)
        {
            if (amount > 0)
                for (int i = 0; i < amount; i++)
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, unitType) });
        }
        public static void addRowAbsolute(this Grid grid, double height)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height, GridUnitType.Absolute) });
        }
        /// <summary>
        /// count is decremented after each test, so count 0 or negative adds nothing and count 2
        /// adds exactly two rows.
        /// </summary>
        public static void addRowsAbsolute(this Grid grid, double height, int count)
        {
            while (count-- > 0)
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height, GridUnitType.Absolute) });
        }
        /// <summary>
        /// The value becomes a star weight that only matters relative to other star rows. Adding 30
        /// and 70 splits the available height 30:70, but a single row of 30 still takes all of it.
        /// </summary>
        public static void addRowPercentage(this Grid grid, double percentage)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(percentage, GridUnitType.Star) });
        }
        public static void addColumn(this Grid grid, GridUnitType unitType = GridUnitType.Star)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, unitType) });
        }
        public static void addColumns(this Grid grid, GridUnitType unitType, int amount)
        {
            while (amount-- > 0)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, unitType) });
        }
        public static void addColumnAbsolute(this Grid grid, double width)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Absolute) });
        }
        public static void addColumnsAbsolute(this Grid grid, double width, int count)
        {
            while (count-- > 0)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Absolute) });
        }
        public static void addColumnPercentage(this Grid grid, double percentage)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(percentage, GridUnitType.Star) });
        }

        /// <summary>
        /// Removes every child whose anchor cell equals the 1-based row and column; a child that
        /// spans into that cell from elsewhere is kept. Stepping i back after a removal re-checks
        /// the index the next child shifts into. For example, with children A and B in the cell,
        /// removing A at i=0 moves B to index 0, and without i-- the loop would skip B. Returns
        /// true even when nothing matched.
        /// </summary>
        public static bool clearAt(this Grid grid, int row, int column)
        {
            try
            {
                for (int i = 0; i < grid.Children.Count; i++)
                {
                    View view = grid.Children[i];
                    if (Grid.GetRow(view) == row - 1 && Grid.GetColumn(view) == column - 1)
                    {
                        grid.Children.Remove(view);
                        i--;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        public static bool clearAtRow(this Grid grid, int row)
        {
            try
            {
                // Converts the 1-based argument to the 0-based value that Grid.GetRow reports.
                row--;
                for (int i = 0; i < grid.Children.Count; i++)
                {
                    View view = grid.Children[i];
                    int viewRow = Grid.GetRow(view);
                    if (viewRow == row)
                    {
                        grid.Children.Remove(view);
                        i--;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Same loop as clearAtRow, matching on the child's column instead.
        /// </summary>
        public static bool clearAtColumn(this Grid grid, int column)
        {
            try
            {
                column--;
                for (int i = 0; i < grid.Children.Count; i++)
                {
                    View view = grid.Children[i];
                    int viewColumn = Grid.GetColumn(view);
                    if (viewColumn == column)
                    {
                        grid.Children.Remove(view);
                        i--;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
