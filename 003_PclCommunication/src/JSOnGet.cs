/*
 * Builds a JSON GET request; a non-empty host is prefixed to the URL unless the URL already
 * contains it.
 */
using PclCommunication.Request.Core;

namespace PclCommunication
{
	public class JSOnGet : RequestMessage
    {
        public JSOnGet(string url, string host = null)
        {
			this.Url = !string.IsNullOrEmpty(host) ? 
				(!url.Contains(host) ?  host + url : url) : 
				url;
			
			this.Host = host;
			this.Verb = HttpVerb.HTTP_VERB.GET;
			this.DataProtocol = RequestDataProtocol.Protocol.JSON;
        }
    }
}
