/*
 * Defines a tappable tile: a Grid subclass that stacks an optional icon image above an optional
 * bold title and can paint itself a random colour. UiGrid.createGrid reads its row, col, rowspan
 * and colspan to place it. The palette, the Random instance and hasRandomColor are static and
 * shared by all tiles. They must be set before a tile is constructed, because the colour is chosen
 * once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace ValmeNia
{
    public class UiGridButton : Grid
    {
        public static bool hasRandomColor = false;
        /// <summary>
        /// Hex strings passed to Color.FromHex; when null, tiles get fully random colours instead.
        /// </summary>
        public static List<string> collorPallete;
        /// <summary>
        /// Created on first use and then reused, so successive tiles draw from one sequence.
        /// </summary>
        public static Random rdm;

        public int col { get; set; }
        public int row { get; set; }
        public int colspan { get; set; }
        public int rowspan { get; set; }
        public string icon { get; set; }
        public string title { get; set; }
        public Type pageType { get; set; }
        Command command { get; set; }

        /// <summary>
        /// Takes a 1-based row and column and stores them 0-based. Example: _row 2, _col 1 gives
        /// row 1, col 0.
        /// </summary>
        public UiGridButton(string _icon, string _title, int _row, int _col, int _rowspan = 1, int _colspan = 1)
        {
            col = _col - 1;
            row = _row - 1;
            icon = _icon;
            title = _title;
            colspan = _colspan;
            rowspan = _rowspan;
            initialize();
        }
        public UiGridButton(string _icon, string _title, Type _pageType, int _row, int _col, int _rowspan = 1, int _colspan = 1)
        {
            col = _col - 1;
            row = _row - 1;
            icon = _icon;
            title = _title;
            colspan = _colspan;
            rowspan = _rowspan;
            pageType = _pageType;
            initialize();
        }
        public UiGridButton(string _icon, string _title, Command _command, int _row, int _col, int _rowspan = 1, int _colspan = 1)
        {
            col = _col - 1;
            row = _row - 1;
            icon = _icon;
            title = _title;
            colspan = _colspan;
            rowspan = _rowspan;
            command = _command;
            initialize();
        }

        public static void addCollor(string hex)
        {
            if (collorPallete == null)
                collorPallete = new List<string>();

            collorPallete.Add(hex);
        }
        public static void addCollorPallete(List<string> pallete)
        {
            if (collorPallete == null)
                collorPallete = new List<string>();

            collorPallete.AddRange(pallete);
        }
        /// <summary>
        /// Stores the caller's list itself, not a copy, so later changes to that list change the
        /// palette.
        /// </summary>
        public static void setCollorPallete(List<string> pallete)
        {
            collorPallete = pallete;
        }
        void initialize()
        {
            Padding = new Thickness(5);
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;

            // The icon must come first: initializeLabel puts the title in row 1 only when an icon
            // exists, and in row 0 otherwise.
            initializeIcon();
            initializeLabel();
            addRandomColor();

            // Only the Command constructor sets command, so tiles built any other way get no tap
            // handling here.
            if (command != null)
                GestureRecognizers.Add(new TapGestureRecognizer { Command = command });
        }
        void initializeIcon()
        {
            if (string.IsNullOrEmpty(icon))
                return;

            Image image = new Image
            {
                Source = ImageSource.FromFile(icon)
            };

            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            Children.Add(image, 0, 0);
        }
        void initializeLabel()
        {
            if (string.IsNullOrEmpty(title))
                return;

            int row = string.IsNullOrEmpty(icon) ? 0 : 1;
            // Each part that is present adds one star row, so an icon and a title split the tile's
            // height in half.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            Label lblText = new Label
            {
                Text = title,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Children.Add(lblText, 0, row);
        }

        void addRandomColor()
        {
            if (hasRandomColor)
            {
                if (rdm == null)
                    rdm = new Random();

                if (collorPallete != null)
                    BackgroundColor = Color.FromHex(collorPallete[rdm.Next(0, collorPallete.Count)]);
                else
                    BackgroundColor = Color.FromRgba(rdm.Next(256), rdm.Next(256), rdm.Next(256), 255);
            }
        }
    }
}
