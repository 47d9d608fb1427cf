using System.Diagnostics;

namespace PclCommunication.Response.Core
{
	/// <summary>
	/// Message and DeveloperMessage can be read back. The other values are write-only, and
	/// StackTrace writes into the message field, not into Message.
	/// </summary>
	public class OperationError
    {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int errorCode;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string message;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string developerMessage;

        public OperationError()
        {
        }

		public int ErrorCode
		{
			set { this.errorCode = value; }
		}

		public string Message
        {
            get ;
            set ;
        }

        public string StackTrace
        {
            set { this.message = value; }
        }

		public string DeveloperMessage
        {
            get { return this.developerMessage; }
            set { this.developerMessage = value; }
        }
    }
}
