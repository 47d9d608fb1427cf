/*
 * Pairs a type name with a JSON string, both plain properties over fields hidden from the
 * debugger.
 */
using System.Diagnostics;

namespace PclCommunication
{
	public class JSOnList
    {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string typeName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string jsonContent;

		public string TypeName { get{return this.typeName; } set{this.typeName = value; } }
		public string JSOnContent { get{return this.jsonContent; } set{this.jsonContent = value; } }
    }
}
