/*
 * Sends one user's coordinates to the backend as query parameters of a JSON GET and returns the
 * parsed status response.
 */
using System;
using System.Threading.Tasks;
using PclCommunication;
using PclCommunication.Response;

namespace UpLive
{
    public static class LocationRequester
    {
        public static async Task<StatusResponse> SendLocation(int userId, double latitude, double longitude)
        {
            // Invariant formatting keeps the decimal point independent of culture, so 48.5 is sent
            // as "48.5", not "48,5".
            var request =
                new JSOnGet(
                    FormattableString.Invariant($"http://mobile-backend.example/MobileAppLocation/SendLocation?userId={userId}&latitude={latitude}&longitude={longitude}"),
                    null);
            return await CommunicationAction.Call<StatusResponse>(request);
        }
    }
}
