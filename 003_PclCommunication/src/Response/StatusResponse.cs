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

		/// <summary>
		/// Never set in this code, so Success is false unless assigned through deserialization.
		/// </summary>
		public bool Success { get { return this.success; } }
    }
}
