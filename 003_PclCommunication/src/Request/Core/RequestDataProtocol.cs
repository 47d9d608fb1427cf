/*
 * Payload formats; RequestMessage.Protocol maps each one to a media type.
 */
namespace PclCommunication.Request.Core
{
	public static class RequestDataProtocol
	{
		public enum Protocol { XML, JSON, PLAIN, PROTBUFFER  };
	}
}
