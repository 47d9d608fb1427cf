/*
 * Sends a RequestMessage with a new HttpClient and turns the reply into a ResponseMessage subtype
 * T. The request's Url is first replaced by the result of ServerSetting.Apply. GET reads the body
 * as a string and deserializes it. Every other verb goes through Post, raced against a 30-second
 * delay. A timeout, a non-success status or an HttpRequestException is recorded in T's Errors and
 * ConnectionTimedOut rather than thrown.
 */
using PclCommunication.Response.Core;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace PclCommunication
{
	public static class CommunicationAction
    {
        private static int TIMEOUT = 20000;

        /// <summary>
        /// t starts as an empty T, so every failure path has an object to record errors on.
        /// </summary>
        public static async Task<T> Call<T>(RequestMessage request) 
			where T : ResponseMessage, new()
        {
            var t = new T();
            request.Url = ServerSetting.Apply(request.Url);
            using (var client = new HttpClient())
            {
				try
				{
					switch (request.Verb){
						case Request.Core.HttpVerb.HTTP_VERB.GET:
						{
							var response = await client
								.GetStringAsync(request.Url);

							// If the JSON deserializes to null, the empty T is kept.
							if(response != null)
								t = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(response) ?? t;
						}
						break;

						default:
							// If the delay finishes first, T is returned with ConnectionTimedOut
							// set and no response read.
							var timeout = Task.Delay(30000);
							var postTask = Post(client, request);
							Task winningTask = await Task.WhenAny(timeout, postTask);

			                if (winningTask == timeout)
			                {
			                    t.ConnectionTimedOut = true;
			                    return t;
							}

							var postResponse = await postTask;
							if(postResponse.IsSuccessStatusCode)
							{
								var content = await postResponse.Content.ReadAsStringAsync();
								if(content != null )
								{
									// The body is deserialized only when it holds both a brace and the
									// text "Errors". Anything else yields an empty T.
									t = content.Contains("{") && content.Contains("Errors") ? 
										Newtonsoft.Json.JsonConvert.DeserializeObject<T>(content) : 
										new T();
								}
							}
							else
							{
			                    // ConnectionTimedOut is set here too, so the flag marks any failed
			                    // call, not only timeouts.
			                    var message = await postResponse.Content.ReadAsByteArrayAsync();
			                    if (t.Errors == null)
			                        t.Errors = new List<OperationError>();
			                    t.Errors.Add(new OperationError() { DeveloperMessage = Encoding.UTF8.GetString(message, 0, message.Length) });
			                    t.ConnectionTimedOut = true;
							}

							break;
					}
				}
				catch (HttpRequestException ex)
				{
					// An unreachable host, or a GET answered with an error status, is reported as a
					// non-success POST status is.
					if (t.Errors == null)
						t.Errors = new List<OperationError>();
					t.Errors.Add(new OperationError() { DeveloperMessage = ex.Message });
					t.ConnectionTimedOut = true;
				}
            }

            return t;
        }

		private static Task<HttpResponseMessage> Post(HttpClient client, RequestMessage message){
			// Data from JSOnPost is already a JSON string, so it is sent as it is.
			var bodyData = message.Data as string ?? Newtonsoft.Json.JsonConvert.SerializeObject(message.Data);

			// Protocol maps DataProtocol to a media type, for example JSON to application/json,
			// used for Content-Type and Accept.
			var content = new StringContent(bodyData, Encoding.UTF8, message.Protocol);
			// The Accept entry goes on the client's defaults, and Call creates a new client each
			// time.
			client.DefaultRequestHeaders.Accept.Add(
				new MediaTypeWithQualityHeaderValue(message.Protocol));
			
			return client.PostAsync(message.Url, content);
		}
    }
}
