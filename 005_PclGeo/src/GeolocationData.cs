/*
 * Holds one latitude and longitude pair as plain settable doubles.
 */
namespace PclGeo
{
    public class GeolocationData
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
