/*
 * Base for outgoing requests: holds URL, host, payload, verb and data format, and derives a media
 * type string from the format. Call reads Url, Verb, Data and Protocol.
 */
using PclCommunication.Request.Core;

namespace PclCommunication
{
	public abstract class RequestMessage
    {
        protected RequestMessage()
        {
        }

        public string Url
        {
            get; 
            set;
        }

		public string Host
		{
			get;
			set;
		}

		/// <summary>
		/// A string is sent unchanged by Post; any other object is serialized to JSON first.
		/// </summary>
		public object Data
		{
			get;
			set;
		}

		public HttpVerb.HTTP_VERB Verb
        {
			get;
			set;
		}

		public RequestDataProtocol.Protocol DataProtocol
		{
			get;
			set;
		}

		/// <summary>
		/// PLAIN falls to the default case and yields application/plain-text.
		/// </summary>
		public string Protocol
		{
			get 
			{ 
				switch(this.DataProtocol)
				{
					case PclCommunication.Request.Core.RequestDataProtocol.Protocol.XML:
						return "application/xml";

					case PclCommunication.Request.Core.RequestDataProtocol.Protocol.JSON:
						return "application/json";

					case PclCommunication.Request.Core.RequestDataProtocol.Protocol.PROTBUFFER:
						return "application/protbuf";

					default:
						return "application/plain-text";
					
				}
			}
		}
	}
}
