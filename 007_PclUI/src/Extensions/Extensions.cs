/*
 * Extension helpers for Xamarin.Forms views. They cover a required-field check that focuses the
 * entry and warns through UIAlertManager, and builders that add children, rows and columns to Grid
 * and StackLayout using 1-based grid positions. They also include a tap-gesture helper and a color
 * animation that interpolates RGBA channels and exposes completion as a Task. The layout helpers
 * report failure by returning false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

using PclUI.Managers.Alerts;

namespace PclUI.Extensions
{
    public static class Extensions
    {
        /// <summary>
        /// Null, empty and whitespace-only text all count as missing; the entry is then focused,
        /// the warning alert awaited and false returned, otherwise true.
        /// </summary>
        public static async Task<bool> Validate(this Entry entry, string message)
        {
            if (string.IsNullOrEmpty(entry?.Text?.Trim() ?? string.Empty))
            {
                entry.Focus();
                await UIAlertManager.AlertWarning(message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// An index of -1 or below appends; any other index inserts at that position, and an
        /// exception such as an out-of-range index yields false.
        /// </summary>
        public static bool AddChild(this StackLayout container, View child, int index = -1)
        {
            try
            {
                if (index > -1)
                    container.Children.Insert(index, child);
                else
                    container.Children.Add(child);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Row and column are 1-based: row 1, column 2 places the child in Grid row 0, column 1. A
        /// span of 1 is the Grid default, so only larger spans are applied.
        /// </summary>
        public static bool AddChild(this Grid grid, View child, int row, int column, int rowSpan = 1, int columnSpan = 1)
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
            catch (Exception)
            {
                return false;
            }
        }

        public static void AddRow(this Grid grid, GridUnitType unitType = GridUnitType.Star)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, unitType) });
        }

        public static void AddRowAbsolute(this Grid grid, double height)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height, GridUnitType.Absolute) });
        }

        public static void AddColumn(this Grid grid, GridUnitType unitType = GridUnitType.Star)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, unitType) });
        }

        /// <summary>
        /// Adds one unit-sized column per count; a zero or negative amount adds none.
        /// </summary>
        public static void AddColumns(this Grid grid, GridUnitType unitType, int amount)
        {
            while (amount-- > 0)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, unitType) });
        }

        /// <summary>
        /// The value is a star weight, so it acts as a percentage only relative to other star
        /// columns: weights 30 and 70 give 30% and 70% widths.
        /// </summary>
        public static void AddColumnPercentage(this Grid grid, double percentage)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(percentage, GridUnitType.Star) });
        }

        /// <summary>
        /// Takes a 1-based row and removes every child whose Grid row matches it, returning false
        /// if an exception occurs.
        /// </summary>
        public static bool ClearAtRow(this Grid grid, int row)
        {
            try
            {
                row--;
                for (int i = 0; i < grid.Children.Count; i++)
                {
                    var child = grid.Children[i];

                    int get_row = Grid.GetRow(child);
                    if (get_row == row)
                    {
                        grid.Children.Remove(child);
                        // Removal shifts the next child into index i, so stepping back keeps that
                        // child from being skipped.
                        i--;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool AddTapHandler(this View component, Command command, int numberOfTouches = 1)
        {
            if (component == null || command == null)
                return false;

            var tapGestureRecognizer = new TapGestureRecognizer()
            {
                NumberOfTapsRequired    = numberOfTouches,
                Command                 = command,
            };

            component.GestureRecognizers.Add(tapGestureRecognizer);

            return true;
        }

        /// <summary>
        /// Each channel moves linearly with progress t from 0 to 1: from R 0.2 to 1.0, t = 0.5
        /// gives R 0.6. The callback receives every intermediate color so the caller can apply it.
        /// </summary>
        public static Task<bool> ColorTo(this VisualElement self, Color fromColor, Color toColor, Action<Color> callback, uint length = 250, Easing easing = null)
        {
            Func<double, Color> transform = (t) => Color.FromRgba(fromColor.R + t * (toColor.R - fromColor.R), fromColor.G + t * (toColor.G - fromColor.G), fromColor.B + t * (toColor.B - fromColor.B), fromColor.A + t * (toColor.A - fromColor.A));
            return ColorAnimation(self, "ColorTo", transform, callback, length, easing);
        }

        private static Task<bool> ColorAnimation(VisualElement element, string name, Func<double, Color> transform, Action<Color> callback, uint length, Easing easing)
        {
            easing = easing ?? Easing.Linear;
            var taskCompletionSource = new TaskCompletionSource<bool>();

            // The animation ticks every 16 ms; the finished callback's flag, true when the
            // animation was cancelled, becomes the task result.
            element.Animate<Color>(name, transform, callback, 16, length, easing, (v, c) => taskCompletionSource.SetResult(c));

            return taskCompletionSource.Task;
        }
    }
}
