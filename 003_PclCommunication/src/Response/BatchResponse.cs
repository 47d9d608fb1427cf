/*
 * Response holding a list of entities deserialized from the reply, plus the shared error and
 * timeout state.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace PclCommunication.Response
{
	public class BatchResponse<T> : PclCommunication.Response.Core.ResponseMessage where T : class
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<T> entities;

        public BatchResponse()
        {
        }

		public List<T> Entities
        {
            get { return this.entities; }
            set { this.entities = value; }
		}

		public int EntityCount
		{
			// Gives 0 when Entities is null, so callers need no null check.
			get { return this.Entities?.Count ?? 0; }
		}
    }
}
