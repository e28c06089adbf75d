#region Using Directives
using System;
#endregion Using Directives
namespace Discovery
{
	/// <summary> File System: Directory </summary>
	public class FSGetDirListCommand : Command<FSGetDirListRequestPayload, FSGetDirListResponsePayload>
	{
		/// <summary>
		/// Lists children starting from the first entry.
		/// </summary>
		public FSGetDirListCommand(ITransport transport, ushort nodeUID, byte nodeType)
			: base(transport, new FSGetDirListRequestPayload(nodeType, nodeUID), new RequestResponseFactory<FSGetDirListResponsePayload>()) { }
		/// <summary>
		/// offset continues a listing from a later entry, for directories longer than one reply.
		/// </summary>
		public FSGetDirListCommand(ITransport transport, ushort nodeUID, byte nodeType, ushort offset)
			: base(transport, new FSGetDirListRequestPayload(nodeType, nodeUID, offset), new RequestResponseFactory<FSGetDirListResponsePayload>()) { }
		#region Command
		public override CommandType CommandType { get { return CommandType.QueryFilesFolders; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }
		/// <summary>
		/// Standard default implementations of "Command" encodes. Operation return no data, simply reflects an error response.
		/// </summary>
		public override bool DeserializeIfResponseNotAccepted { get { return false; } }
		#endregion  Command
	} // class Command
} // namespace
