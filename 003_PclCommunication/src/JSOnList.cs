using System.Diagnostics;

namespace PclCommunication
{
	/// <summary>
	/// Both fields are never assigned here, so both properties return null.
	/// </summary>
	public class JSOnList
    {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string typeName;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string jsonContent;

		public string TypeName { get{return this.typeName; } }
		public string JSOnContent { get{return this.jsonContent; } }
    }
}
