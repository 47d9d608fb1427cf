/*
 * Shows a map filling the page with a promoter section in a fixed-height bottom row. Selecting a
 * promoter recenters the map on it, and loaded promoter locations appear as pins. The page listens
 * to the section's events only while it is visible, subscribing in OnAppearing and unsubscribing
 * in OnDisappearing.
 */
using UpLive.UI.Components.Selectors;
using Xamarin.Forms;

namespace UpLive.UI.Pages.FindPromoters
{
    using System.Collections.Generic;
    using Constants;
    using Extensions;
    using PclMaps;
    using PclMaps.Maps;
    using PclUI.Extensions;
    using PclUI.Pages.Navigation;

    class FindPromotersPage : UINavigationPage
    {
        #region Properties

        Maps Map;
        SectionPromoters Promoters;

        #endregion

        public FindPromotersPage() : base(ColorPalette.WHITE, ColorPalette.RED)
        {
            Title = "Localização dos Promotores";
            // The Title is set before DefaultNavigation because that call passes page.Title into
            // the navigation bar.
            this.DefaultNavigation();

            // The rows and column must exist before InitComponents places the map and the section
            // into them.
            InitDefinitions();
            InitComponents();
        }

        #region Initialization

        void InitComponents()
        {
            Map = new Maps();
            var content = Map.GetMap();
            Map.MoveToCurrentLocation();

            content.Margin = new Thickness(0, 0, 0, 40);
            Grid.AddChild(content, 1, 1, 2, 1);

            Promoters = new SectionPromoters();
            Grid.AddChild(Promoters, 2, 1);
        }

        #region Presentation

        void InitDefinitions()
        {
            Grid.AddRow(GridUnitType.Star);
            // The second row has a fixed height of 240 and holds the promoter section.
            Grid.AddRowAbsolute(240);
            Grid.AddColumn(GridUnitType.Star);
        }

        #endregion

        #endregion

        #region Behaviour

        protected override void OnAppearing()
        {
            // Subscribing here and unsubscribing in OnDisappearing keeps handlers from piling up
            // each time the page reappears.
            Promoters.OnPromoterLocationLoaded += OnPromotersLoaded;
            Promoters.OnPromoterLocationSelected += OnPromoterSelected;
        }

        protected override void OnDisappearing()
        {
            Promoters.OnPromoterLocationLoaded -= OnPromotersLoaded;
            Promoters.OnPromoterLocationSelected -= OnPromoterSelected;
        }

        void OnPromotersLoaded(List<PromoterLocationData> locationData)
        {
            var points = new List<PinData>();

            // A null list still leads to DrawPins, called with an empty list.
            if(locationData != null)
                foreach (var location in locationData)
                    points.Add(new PinData(location.Name, location.Latitude, location.Longitude));

            Map.DrawPins(points);
        }

        void OnPromoterSelected(PromoterLocationData location)
        {
            // A null selection leaves the map where it is.
            if (location != null)
                Map.MoveTo(location.Latitude, location.Longitude);
        }

        #endregion
    }
}
