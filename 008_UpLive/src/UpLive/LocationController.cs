/*
 * Gets a fresh device position. If a user is logged in and the fix is usable, it sends the
 * coordinates to the backend through LocationRequester and returns that status.
 */
using System.Threading.Tasks;
using PclCommunication.Response;
using PclGeo;
using UpLive.Business.Core.Login;

namespace UpLive
{
    public static class LocationController
    {
        public static async Task<StatusResponse> SendLocation()
        {
            if (LoginController.Id > 0)
            {
                await CurrentLocation.GetLocation(50, 10000);
                var locationData = CurrentLocation.Location;

                // A coordinate that is exactly zero is treated as unset, so a fix with either
                // value at zero is never sent.
                if (locationData != null && locationData.Latitude != 0 && locationData.Longitude != 0)
                {
                    return
                        await
                            LocationRequester.SendLocation(LoginController.User.Id, locationData.Latitude,
                                locationData.Longitude);
                }
            }

            // Null means nothing was sent, either because no one is logged in or because there was
            // no usable fix.
            return null;
        }
    }
}
