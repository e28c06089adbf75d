using System;

namespace Discovery
{
	/// <summary> File System: Available Space </summary>
	public class FSAvailableSpaceCommand : Command<SerializableByte, FSAvailableSpacePayload>
	{
		/// <summary>
		/// The node type byte selects which kind of storage the space figure refers to.
		/// </summary>
		public FSAvailableSpaceCommand(ITransport transport, byte eNodeType)
			: base(transport, new SerializableByte(eNodeType), new RequestResponseFactory<FSAvailableSpacePayload>()) { }
		#region Command
		public override CommandType CommandType { get { return CommandType.FSAvailableSpace; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }
		/// <summary>
		/// Standard default implementations of "Command" encodes. Operation return no data, simply reflects an error response.
		/// </summary>
		public override bool DeserializeIfResponseNotAccepted { get { return false; } }
		#endregion  Command
	} // Command class
} // namespace
