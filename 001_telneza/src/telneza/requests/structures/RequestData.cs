namespace telneza.requests.structures
{
    public class RequestData
    {
        public HTTP_VERB                            httpVerb;
        public string                               url;
        public string                               data;
        public enum HTTP_VERB
        {
            Get,
            Put,
            Post,
            Delete = Post
        }

        public RequestData(string url)
        {
            url = Requester.remoteUrl + url;
            this.url = url;
            data = null;
            httpVerb = HTTP_VERB.Get;
        }

        public RequestData(string url, string data, HTTP_VERB verb)
        {
            url = Requester.remoteUrl + url;
            this.url = url;
            this.data = data;
            httpVerb = verb;
        }
    }
}
