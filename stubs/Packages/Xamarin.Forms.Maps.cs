// Stand-in for the Xamarin.Forms.Maps package (not the real one): written from how this app calls
// it. A Map keeps its pins and its visible region (set by the constructor and by MoveToRegion) so
// that a text renderer can show them; it draws no map. Position, Distance and MapSpan do the same
// arithmetic as the real types.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            // Like the real type: latitude is clamped to [-90, 90], longitude to [-180, 180].
            Latitude = Math.Min(Math.Max(latitude, -90.0), 90.0);
            Longitude = Math.Min(Math.Max(longitude, -180.0), 180.0);
        }

        public double Latitude { get; }
        public double Longitude { get; }

        public override string ToString() => FormattableString.Invariant($"{Latitude}, {Longitude}");
    }

    public struct Distance
    {
        const double MetersPerMile = 1609.344;
        const double MetersPerKilometer = 1000.0;

        public Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }
        public double Kilometers => Meters / MetersPerKilometer;

        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * MetersPerKilometer);
        public static Distance FromMiles(double miles) => new Distance(miles * MetersPerMile);
    }

    public sealed class MapSpan
    {
        const double EarthRadiusKm = 6371;
        static readonly double EarthCircumferenceKm = EarthRadiusKm * 2 * Math.PI;
        static readonly double MinimumRangeDegrees = 0.001 / EarthCircumferenceKm * 360; // 1 metre

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = Math.Min(Math.Max(latitudeDegrees, MinimumRangeDegrees), 90.0);
            LongitudeDegrees = Math.Min(Math.Max(longitudeDegrees, MinimumRangeDegrees), 180.0);
        }

        public Position Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            return new MapSpan(center,
                2 * radius.Kilometers / EarthCircumferenceKm * 360,
                2 * radius.Kilometers / LatitudeCircumferenceKm(center) * 360);
        }

        static double LatitudeCircumferenceKm(Position position)
        {
            return EarthCircumferenceKm * Math.Cos(position.Latitude * Math.PI / 180.0);
        }
    }

    public enum MapType
    {
        Street,
    }

    public enum PinType
    {
        Place,
        SavedPin,
    }

    public class Pin
    {
        public string Label { get; set; }
        public Position Position { get; set; }
        public PinType Type { get; set; }
    }

    public class Map : View
    {
        public Map()
        {
        }

        public Map(MapSpan region)
        {
            VisibleRegion = region;
        }

        public MapType MapType { get; set; } = MapType.Street;
        public bool IsShowingUser { get; set; }

        /// <summary>Null until the constructor or MoveToRegion gives the map a region.</summary>
        public MapSpan VisibleRegion { get; private set; }

        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan ?? throw new ArgumentNullException(nameof(mapSpan));
        }
    }
}
