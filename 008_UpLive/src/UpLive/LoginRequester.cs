/*
 * Sends the login and password as escaped query parameters in a GET request and returns the parsed
 * single-result response, or null when either credential is empty.
 */
using PclCommunication;
using PclCommunication.Response;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using MiviTec.System;

namespace UpLive
{
    public static class LoginRequester
    {
        public async static Task<SingleResponse<LoggedUser>> Login(string login, string password)
        {
            if (String.IsNullOrEmpty(login) || String.IsNullOrEmpty(password))
                return null;

            // Both values are escaped before they replace the # and $ placeholders, so a character
            // such as & stays inside its own parameter.
            var loginRequest = new JSOnGet("https://sales-login.example/MobileAppLogin/Login?login=#&pass=$".Replace("#", Uri.EscapeDataString(login)).Replace("$", Uri.EscapeDataString(password)), null);
            return await CommunicationAction.Call<SingleResponse<LoggedUser>>(loginRequest);
        }
    }
}
