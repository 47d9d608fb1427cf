/*
 * Puts two item pickers side by side in a two-column grid and reports each side's selected item
 * through its own event. The pickers are not built in the constructor. They exist only after
 * InitLeftPicker or InitRightPicker is called, and calling either again swaps in a new picker.
 * Both pickers feed one handler, which tells left from right by AutomationId.
 */
using Xamarin.Forms;

namespace UpLive.UI.Components.Selectors
{
    using System.Collections.Generic;
    using PclUI.Extensions;
    using XLabs.Forms.Controls;

    public class ItemPickerPair : Grid
    {
        #region Properties
        
        ExtendedPicker LeftPicker;
        ExtendedPicker RightPicker;

        private string ComponentName;

        #endregion

        public ItemPickerPair(string componentName)
        {
            ComponentName = componentName;

            InitDefinitions();
        }

        #region Events

        public delegate void LeftChanged(object id);
        public event LeftChanged OnLeftChanged;

        public delegate void RightChanged(object id);
        public event RightChanged OnRightChanged;

        #endregion

        #region Initialization

        private void InitDefinitions()
        {
            this.AddRow(GridUnitType.Star);
            this.AddColumns(GridUnitType.Star, 2);

            Margin = new Thickness(10, 0);
            RowSpacing = 0;
            ColumnSpacing = 5;

            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        #endregion

        #region Mutators

        public void SelectFirstItem(bool left)
        {
            var picker = left ? LeftPicker : RightPicker;
            // The count is null when the picker or its ItemsSource is missing.
            var count = picker?.ItemsSource?.Count;

            // A null count compares false, so nothing is selected when there is no picker, no
            // source or an empty source.
            if (count > 0)
                picker.SelectedItem = picker?.ItemsSource[0];
        }

        #endregion

        #region Initializations

        public void InitLeftPicker<T>(string title, List<T> dataSource)
        {
            // The previous left picker is removed from the grid first, so a re-init leaves a
            // single picker in that cell.
            if (LeftPicker != null)
                Children.Remove(LeftPicker);

            LeftPicker = new ExtendedPicker
            {
                Title = title,
                ItemsSource = dataSource,
                AutomationId = "@-picker-left".Replace("@", ComponentName),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            this.AddChild(LeftPicker, 1, 1);

            LeftPicker.SelectedIndexChanged += Picker_SelectedIndexChanged;
        }

        public void InitRightPicker<T>(string title, List<T> dataSource)
        {
            // The old right picker is taken out of the grid so that the new one replaces it rather
            // than stacking on top.
            if(RightPicker != null)
                Children.Remove(RightPicker);

            RightPicker = new ExtendedPicker
            {
                Title = title,
                ItemsSource = dataSource,
                AutomationId = "@-picker-right".Replace("@", ComponentName),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            this.AddChild(RightPicker, 1, 2);

            RightPicker.SelectedIndexChanged += Picker_SelectedIndexChanged;
        }

        #endregion

        #region Behaviour

        private void Picker_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            var picker = (ExtendedPicker) sender;
            // The value passed on is the selected item object itself, not its index.
            var id = picker?.SelectedItem;

            // Substring(1) drops the leading "@", so the test matches "-picker-left" whatever the
            // component name is.
            if (picker.AutomationId.Contains("@-picker-left".Substring(1)))
            {
                if (OnLeftChanged != null)
                    OnLeftChanged(id);
            }
            else
            {
                if (OnRightChanged != null)
                    OnRightChanged(id);
            }
        }

        #endregion
    }
}
