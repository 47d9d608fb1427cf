/*
 * Lays out two date pickers side by side in a two-column grid and raises a separate event when
 * either one's date is selected. The constructor stores its arguments and builds the grid before
 * the pickers, because each picker is added into that grid as it is created. Both pickers share
 * one handler, which tells them apart by an AutomationId built from the component name. GetDate
 * reads the current date of either side.
 */
using Xamarin.Forms;

namespace UpLive.UI.Components.Selectors
{
    using System;
    using PclUI.Extensions;

    public class DatePickerPair : Grid
    {
        #region Properties
        
        Xamarin.Forms.DatePicker LeftPicker;
        Xamarin.Forms.DatePicker RightPicker;

        string LeftTitle;
        string RightTitle;

        private string ComponentName;

        #endregion

        public DatePickerPair(string componentName, string leftTitle, string rightTitle)
        {
            LeftTitle = leftTitle;
            RightTitle = rightTitle;

            ComponentName = componentName;

            // The grid's row and columns are defined first so that the pickers have cells to be
            // placed into.
            InitDefinitions();
            InitPickers();
        }

        #region Events

        public delegate void DateFromChanged(DateTime? value);
        public event DateFromChanged OnDateFromChanged;

        public delegate void DateToChanged(DateTime? value);
        public event DateToChanged OnDateToChanged;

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

        private void InitPickers()
        {
            LeftPicker = InitPicker(LeftTitle, 1);
            RightPicker = InitPicker(RightTitle, 2);
        }

        private Xamarin.Forms.DatePicker InitPicker(string title, int position)
        {
            // Start of the current month: on the 17th, Day - 1 is 16, and going back 16 days gives
            // the 1st.
            var startDate = DateTime.Today.AddDays(-(DateTime.Now.Day - 1));
            // Ten months before that start date. For example, with today at 17 March, startDate is
            // 1 March and minDate is 1 May of the previous year.
            var minDate = startDate.AddMonths(-10);
            var maxDate = DateTime.Today;

            // Position 1 gets the left id and starts on the first of the month. Any other position
            // gets the right id and starts on today.
            var picker = new Xamarin.Forms.DatePicker
            {
                Date = position == 1 ? startDate : maxDate,
                MinimumDate = minDate,
                MaximumDate = maxDate,
                AutomationId = (position == 1 ? "@-date-picker-left" : "@-date-picker-right").Replace("@", ComponentName),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            this.AddChild(picker, 1, position);
            picker.DateSelected += Picker_DateSelected; 

            return picker;
        }

        #endregion

        #region Behaviour

        private void Picker_DateSelected(object sender, DateChangedEventArgs e)
        {
            var picker = (Xamarin.Forms.DatePicker) sender;

            // Only the left id contains the left suffix, so a match raises the "from" event and
            // every other picker raises the "to" event.
            if (picker.AutomationId.Contains("@-date-picker-left".Replace("@", ComponentName)))
            {
                if(OnDateFromChanged != null)
                    OnDateFromChanged(picker.Date);
            }
            else
            {
                if (OnDateToChanged != null)
                    OnDateToChanged(picker.Date);
            }
        }

        #endregion

        #region Mutators

        public DateTime? GetDate(bool left)
        {
            var picker = left ? LeftPicker : RightPicker;
            // Gives null only when the requested picker has not been created yet.
            return picker != null ? picker.Date : (DateTime?) null;
        }

        #endregion
    }
}
