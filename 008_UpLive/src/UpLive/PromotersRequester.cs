/*
 * Fetches promoter location records for a user from the backend with a JSON GET and returns them
 * as a batch response.
 */
using System.Threading.Tasks;
using PclCommunication;
using PclCommunication.Response;

namespace UpLive
{
    public static class PromotersRequester
    {
        public static async Task<BatchResponse<PromoterLocationData>> GetLocations(int userId)
        {
            // Only an integer is interpolated, so no decimal separator can appear in the query.
            var request = new JSOnGet($"http://mobile-backend.example/MobileAppPromoters/GetLocations?userId={userId}", null);
            return await CommunicationAction.Call<BatchResponse<PromoterLocationData>>(request);
        }
    }
}
