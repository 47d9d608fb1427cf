/*
 * Carries one request: its verb, full url and payload. Both constructors put Requester.remoteUrl
 * in front of the given path, so remoteUrl must be set first.
 */
namespace telneza.requests.structures
{
    public class RequestData
    {
        public HTTP_VERB                            httpVerb;
        public string                               url;
        public string                               data;
        public enum HTTP_VERB
        {
            GET,
            PUT,
            POST,
            MULTIPART,
            /// <summary>
            /// DELETE has the same value as POST, so Request sends it as a POST.
            /// </summary>
            DELETE = POST
        }

        public RequestData(string url)
        {
            this.url = Requester.remoteUrl + url;
            data = null;
            httpVerb = HTTP_VERB.GET;
        }

        public RequestData(string url, string data, HTTP_VERB verb)
        {
            this.url = Requester.remoteUrl + url;
            this.data = data;
            httpVerb = verb;
        }
    }
}
