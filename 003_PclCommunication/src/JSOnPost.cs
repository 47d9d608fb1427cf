using PclCommunication.Request.Core;
using Newtonsoft.Json;

namespace PclCommunication
{
    public class JSOnPost : RequestMessage
    {
        public JSOnPost(string url, object data)
        {
			this.Url = url;
			// Stored already serialized; Post sends it as it is.
			this.Data = JsonConvert.SerializeObject(data);
			this.Verb = HttpVerb.HTTP_VERB.POST;
			this.DataProtocol = RequestDataProtocol.Protocol.JSON;
        }
    }
}
