using System;
using System.Collections.Generic;

using Xamarin.Forms;

using XLabs.Forms.Controls;

namespace PclUI
{
    public static class PickerExtensions
    {
        /// <summary>
        /// Items are assigned before the handler is attached, so filling ItemsSource during
        /// construction does not reach action.
        /// </summary>
        public static ExtendedPicker InitPicker<T>(string title, List<T> dataSource, EventHandler action, string automationId = null)
        {
            var picker = new ExtendedPicker()
            {
                Title = title,
                ItemsSource = dataSource,
                AutomationId = automationId,

                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            picker.SelectedIndexChanged += action;

            return picker;
        }

        /// <summary>
        /// Does nothing for a null picker or a null or empty ItemsSource. Otherwise it selects the
        /// item at index 0.
        /// </summary>
        public static void SelectFirstItem(this ExtendedPicker picker)
        {
            if (picker != null)
            {
                if (picker.ItemsSource?.Count > 0)
                {
                    picker.SelectedItem = picker.ItemsSource[0];
                }
            }
        }
    }
}
