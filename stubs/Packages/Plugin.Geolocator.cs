// Stand-in for the Xam.Plugin.Geolocator package (Plugin.Geolocator; not the real one): written
// from how this app calls it. The device's position comes from the environment variable
// UPLIVE_POSITION ("lat,lng", invariant culture, e.g. "-23.5505,-46.6333"), read on every call.
// Unset or empty, the device has GPS switched on but no fix: GetPositionAsync throws a
// GeolocationException (PositionUnavailable), as the real plugin does when no provider gives a
// position. The callers (PclGeo CurrentLocation, BehaviourLocation) catch that and keep the last
// known position, which a null answer would not do (CurrentLocation would store 0,0).
// PositionChanged is never raised: it belongs to listening, which the app never starts.
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position()
        {
        }

        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position)
        {
            Position = position ?? throw new ArgumentNullException(nameof(position));
        }

        public Position Position { get; }
    }

    public enum GeolocationError
    {
        PositionUnavailable,
    }

    public class GeolocationException : Exception
    {
        public GeolocationException(GeolocationError error)
            : base("A geolocation error occured: " + error)
        {
            Error = error;
        }

        public GeolocationError Error { get; }
    }

    public interface IGeolocator
    {
        /// <summary>Desired accuracy in metres.</summary>
        double DesiredAccuracy { get; set; }
        bool IsGeolocationAvailable { get; }
        bool IsGeolocationEnabled { get; }
        event EventHandler<PositionEventArgs> PositionChanged;
        Task<Position> GetPositionAsync(int timeoutMilliseconds = Timeout.Infinite, CancellationToken? token = null, bool includeHeading = false);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        static readonly Lazy<IGeolocator> Implementation = new Lazy<IGeolocator>(() => new EnvironmentGeolocator());

        public static IGeolocator Current => Implementation.Value;
    }

    /// <summary>The device's GPS, played from the environment variable UPLIVE_POSITION.</summary>
    public class EnvironmentGeolocator : IGeolocator
    {
        public const string PositionVariable = "UPLIVE_POSITION";

        public double DesiredAccuracy { get; set; } = 100;
        public bool IsGeolocationAvailable => true;
        public bool IsGeolocationEnabled => true;
        public event EventHandler<PositionEventArgs> PositionChanged;

        public Task<Position> GetPositionAsync(int timeoutMilliseconds = Timeout.Infinite, CancellationToken? token = null, bool includeHeading = false)
        {
            if (timeoutMilliseconds <= 0 && timeoutMilliseconds != Timeout.Infinite)
                throw new ArgumentOutOfRangeException(nameof(timeoutMilliseconds), "timeout must be positive or Timeout.Infinite");
            token?.ThrowIfCancellationRequested();

            var value = Environment.GetEnvironmentVariable(PositionVariable);
            if (string.IsNullOrWhiteSpace(value))
                throw new GeolocationException(GeolocationError.PositionUnavailable);

            return Task.FromResult(Parse(value));
        }

        /// <summary>Reads "lat,lng" (invariant culture); anything else is a FormatException.</summary>
        public static Position Parse(string value)
        {
            var parts = value.Split(',');
            if (parts.Length == 2
                && double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                && double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude)
                && latitude >= -90 && latitude <= 90 && longitude >= -180 && longitude <= 180)
            {
                return new Position(latitude, longitude);
            }
            throw new FormatException(PositionVariable + " must be \"lat,lng\" in invariant culture (e.g. \"-23.5505,-46.6333\"), not \"" + value + "\".");
        }
    }
}
