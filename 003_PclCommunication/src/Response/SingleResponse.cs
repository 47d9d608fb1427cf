using System.Diagnostics;

namespace PclCommunication.Response
{
	/// <summary>
	/// Entity has no setter; it is never set in this code, so it stays null.
	/// </summary>
	public class SingleResponse<T> : PclCommunication.Response.Core.ResponseMessage where T : class
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private T entity;

		public SingleResponse()
        {
        }

        public T Entity
        {
			get{ return this.entity; }
		}
    }
}
