using System.Threading.Tasks;
using PclCommunication;
using PclCommunication.Response;

namespace UpLive
{
    public static class PromotersRequester
    {
        public static async Task<BatchResponse<PromoterLocationData>> GetLocations(int userId)
        {
            var getResult = new JSOnGet($"http://mobile-backend.example/MobileAppPromoters/GetLocations?userId={userId}", null);
            var response = await CommunicationAction.Call<BatchResponse<PromoterLocationData>>(getResult);

            return response;
        }
    }
}
