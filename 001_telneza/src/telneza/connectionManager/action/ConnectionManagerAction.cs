/*
 * Sends a request to the server and turns the answer into text. Each overload builds a RequestData
 * and passes it to Call(RequestData). That method races the private Request against a timer and
 * maps connection failures to the offline code. Unless the caller asks for the raw body, it strips
 * quotes and undoes the hashing through SecurityHash.unhash. Every failure comes back as a string,
 * not as an exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;

using telneza.security;
using telneza.requests;
using telneza.connectionManager;
using telneza.requests.structures;

using telneza.util.strings;

using System.Net.Http.Headers;

using System.Net.Http;

namespace telneza.connectionManager.action
{
    public static class ConnectionManagerAction
    {
        /// <summary>
        /// Sends a GET with no payload; RequestData adds Requester.remoteUrl in front of the path.
        /// </summary>
        public static async Task<string> Call(string url)
        {
            var data = new RequestData(url, null, RequestData.HTTP_VERB.GET);
            return await Call(data);
        }

        /// <summary>
        /// Requester.setData joins the items into one payload; when external is true, the body is
        /// returned untouched.
        /// </summary>
        public static async Task<string> Call(string url, object[] data, RequestData.HTTP_VERB verb = RequestData.HTTP_VERB.POST, bool external = false)
        {
            var rdata = new RequestData(url, Requester.setData(data), verb);
            return await Call(rdata, external);
        }

        /// <summary>
        /// A single value (an id, a prepared batch text) sent as the only item of the data.
        /// requestLoose: the answer is returned as it came (see external).
        /// </summary>
        public static async Task<string> Call(string url, object data, RequestData.HTTP_VERB verb = RequestData.HTTP_VERB.POST, bool requestLoose = false)
        {
            return await Call(url, new object[] { data }, verb, requestLoose);
        }

        public static async Task<string> Call(RequestData data, bool external = false)
        {
            string retorno = string.Empty;
            try
            {
                var taskRequest = Request(data);
                // With the default limit of 0, the delay task is already complete, and WhenAny
                // returns the first completed task in argument order, so every call reports the
                // timeout until init sets a positive limit. When the timer wins, the request keeps
                // running.
                var timeOut = Task.Delay(TimeSpan.FromSeconds(ConnectionManager.RequestLimitInSeconds));
                var task = await Task.WhenAny(timeOut, taskRequest);
                if (task == timeOut)
                    return ConnectionManager.RequestTimeLimitExceeded;
                // The request task has finished here, so Result does not block. If the task
                // faulted, Result throws an AggregateException that wraps the real error, which is
                // why the catch checks InnerException.
                retorno = taskRequest.Result;
                if (retorno.Contains("Error: ConnectFailure (Connection refused)"))
                    return ConnectionManager.USER_OFFLINE.ToString();
                if (external)
                {
                    return retorno;
                }
                else
                {
                    if (ConnectionManager.RemoveSurroundingQuotes)
                        if (retorno.StartsWith("\"") && retorno.EndsWith("\""))
                            retorno = retorno.Substring(1, retorno.Length - 2);
                    if (ConnectionManager.RequestBase64)
                        retorno = UtilString.ToBase64(retorno);
                    // A status other than OK yields an empty body, and unhash turns that into an
                    // empty string.
                    string unhashed = SecurityHash.unhash(retorno);
                    if (ConnectionManager.RemoveSurroundingQuotes)
                        if (retorno.StartsWith("\"") && retorno.EndsWith("\""))
                            retorno = retorno.Substring(1, retorno.Length - 2);
                    return unhashed;
                }
            }
            catch (Exception e)
            {
                // Offline (connection refused, no network): the request throws instead of answering.
                if (e.InnerException is HttpRequestException)
                    return ConnectionManager.USER_OFFLINE.ToString();
                // For any other failure, the exception message itself is returned as the answer.
                return e.Message;
            }
        }

        /// <summary>
        /// Creates a new HttpClient for each call. PUT and POST send the payload as a single
        /// url-encoded form field named data; GET sends none. Only a 200 status returns the body;
        /// any other status returns an empty string.
        /// </summary>
        private static async Task<string> Request(RequestData data)
        {
            HttpClient httpClient = new HttpClient();
            HttpResponseMessage response = null;
            if (data.httpVerb.Equals(RequestData.HTTP_VERB.GET))
                response = await httpClient.GetAsync(data.url);
            else if (data.httpVerb.Equals(RequestData.HTTP_VERB.PUT))
            {
                FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
                {
                    new KeyValuePair<string, string>("data", data.data)
                });
                response = await httpClient.PutAsync(data.url, formContent);
            }
            else if (data.httpVerb.Equals(RequestData.HTTP_VERB.POST))
            {
                FormUrlEncodedContent formContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
                {
                    new KeyValuePair<string, string>("data", data.data)
                });
                response = await httpClient.PostAsync(data.url, formContent);
            }

            if (response.StatusCode.Equals(System.Net.HttpStatusCode.OK))
            {
                return await response.Content.ReadAsStringAsync();
            }
            else
            {
                return "";
            }
        }
    }
}
