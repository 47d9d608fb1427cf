/*
 * Reads one device position through the cross-platform geolocator and saves it in a shared static
 * field, which callers read after awaiting the fetch.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;

namespace PclGeo
{
    public static class CurrentLocation
    {
        /// <summary>
        /// Stays null until a fetch succeeds.
        /// </summary>
        public static GeolocationData Location;
        public static async Task GetLocation(int desiredAccuracy = 50, int timeout = 10000)
        {
            try
            { 
                var locator = CrossGeolocator.Current;
                locator.DesiredAccuracy = desiredAccuracy;

                var position = await locator.GetPositionAsync(timeout);

                // A null position gives coordinates 0,0.
                Location = new GeolocationData
                {
                    Latitude = position?.Latitude ?? 0,
                    Longitude = position?.Longitude ?? 0
                };
            }
            catch (Exception ex)
            {
                // Failures are only logged, so Location keeps its previous value.
                Debug.WriteLine(ex);
            }
        }
    }

}
