/*
 * Request verbs; Call sends GET as GET, any other verb as POST.
 */
namespace PclCommunication.Request.Core
{
	public static class HttpVerb
	{
		public enum HTTP_VERB { GET, PUT, POST, DELETE };
	}
}
