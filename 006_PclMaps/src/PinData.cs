/*
 * Carries a pin's label and coordinates to Maps.DrawPins, which turns each one into a map pin.
 */
namespace PclMaps
{
    public class PinData
    {
        public PinData(string title, double latitude, double longitude)
        {
            Title = title;
            Latitude = latitude;
            Longitude = longitude;
        }
        public string Title { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
