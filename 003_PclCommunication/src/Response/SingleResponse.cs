/*
 * Response wrapping one entity of type T, deserialized from the reply alongside the shared error
 * fields.
 */
using System.Diagnostics;

namespace PclCommunication.Response
{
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
			set{ this.entity = value; }
		}
    }
}
