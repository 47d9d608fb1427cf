/*
 * Base for every response type. Call fills Errors and ConnectionTimedOut on failure, and HasErrors
 * is false for both a null and an empty list.
 */
using System.Collections.Generic;

namespace PclCommunication.Response.Core
{
    public abstract class ResponseMessage
    {
        protected ResponseMessage()
        {
        }

        public List<OperationError> Errors
        {
            get;
            set;
        }

        public bool HasErrors
        {
            get { return this.Errors != null && this.Errors.Count > 0; }
        }

        public bool ConnectionTimedOut
        {
            get;
            set;
        }
    }
}
