/*
 * Helpers for ExtendedPicker that swallow every exception. clear empties the items and can leave
 * one placeholder message selected. fill sets a list as the source and selects its first entry,
 * and does nothing for a null or empty list.
 */
using System;
using System.Collections.Generic;
using XLabs;
using XLabs.Forms.Controls;

namespace telneza.util.ui.picker
{
    public static class UtilUiPicker
    {
        public static void clear(ExtendedPicker picker, string message = null)
        {
            try
            {
                if (picker != null && picker.Items != null && picker.Items.Count > 0)
                {
                    picker.Items.Clear();
                    picker.ItemsSource = null;
                }
                // The message becomes the only item and is selected, so the picker shows it as a
                // prompt.
                if (picker != null && !string.IsNullOrEmpty(message))
                {
                    var list = new List<string>();
                    list.Add(message);
                    picker.ItemsSource = list;
                    picker.SelectedIndex = 0;
                }
            }
            catch (Exception)
            {
                
            }
        }

        public static void fill(ExtendedPicker picker, System.Collections.IList list, string title = null)
        {
            try
            {
                if (picker != null && list != null && list.Count > 0)
                {
                    picker.ItemsSource = list;
                    if (picker.Items.Count > 0)
                        picker.SelectedIndex = 0;
                }
            }
            catch (Exception)
            {
                
            }
        }
    }
}
