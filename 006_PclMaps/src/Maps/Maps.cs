/*
 * Wraps a single Xamarin.Forms map, created in the constructor and exposed through GetMap, and
 * moves or fills it. MoveTo centers a span whose radius in kilometers is the shared
 * DefaultDistanceOnMoveToRegion. MoveToCurrentLocation feeds MoveTo from PclGeo's current
 * location, falling back per coordinate to the visible center. DrawPins replaces the pins.
 */
using PclGeo;
using System.Collections.Generic;
using PclMaps;

namespace PclMaps.Maps
{
    public class Maps
    {
        private readonly Xamarin.Forms.Maps.Map Map;

        public Maps()
        {
            Map = new Xamarin.Forms.Maps.Map();
        }
        
        public Xamarin.Forms.Maps.Map GetMap()
        {
            return this.Map;
        }

        /// <summary>
        /// Static, so a change affects every instance; MoveTo reads it on each call, so 1.5 gives a
        /// 1.5 km radius.
        /// </summary>
        public static double DefaultDistanceOnMoveToRegion = 1.5;

        public void MoveTo(double latitude, double longitude)
        {
            if (Map == null)
                return;

            this.Map.MoveToRegion(
                Xamarin.Forms.Maps.MapSpan.FromCenterAndRadius(
                    new Xamarin.Forms.Maps.Position(latitude, longitude),
                    Xamarin.Forms.Maps.Distance.FromKilometers(DefaultDistanceOnMoveToRegion)
                )
            );

        }

        public void MoveToCurrentLocation()
        {
            if (Map == null)
                return;

            // With no visible region the fallback center is position 0,0.
            var center = Map?.VisibleRegion?.Center ?? new Xamarin.Forms.Maps.Position(0, 0);
            MoveTo(
                PclGeo.CurrentLocation.Location?.Latitude ?? center.Latitude,
                PclGeo.CurrentLocation.Location?.Longitude ?? center.Longitude);
        }

        public void DrawPins(List<PinData> pins)
        {
            // Clearing first drops pins from earlier calls; a null list leaves the map empty.
            Map.Pins.Clear();
            if (pins != null) {
                foreach (PinData pin in pins)
                {
                    Map.Pins.Add(
                        new Xamarin.Forms.Maps.Pin()
                        {
                            Label = pin.Title,
                            Position = new Xamarin.Forms.Maps.Position(pin.Latitude, pin.Longitude)
                        }
                        );
                }
            }
        }
    }
}
