/*
 * Response carrying only a Success flag, which stays false unless the reply sets it.
 */
using System.Diagnostics;

namespace PclCommunication.Response
{
	public class StatusResponse : PclCommunication.Response.Core.ResponseMessage
    {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool success;

		public StatusResponse()
        {
        }

		public bool Success { get { return this.success; } set { this.success = value; } }
    }
}
