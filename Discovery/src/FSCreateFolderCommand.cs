#region Using Directives
using System;
using System.IO;
#endregion Using Directives
namespace Discovery
{
	/// <summary> File system: Create User Folder </summary>
	public class FSCreateFolderCommand : Command<CreateFolderPayload, SerializableUInt16>
	{
		/// <summary>
		/// The reply is a 16-bit value for the new folder under parentID.
		/// </summary>
		public FSCreateFolderCommand(ITransport transport, ushort parentID, string name)
			: base(transport, new CreateFolderPayload(parentID, name), new RequestResponseFactory<SerializableUInt16>()) { }
		#region Command
		public override CommandType CommandType { get { return CommandType.CreateFolder; } }
		public override byte Flags { get { return COMMAND_PROCESSED; } }
		/// <summary>
		/// Standard default implementations of "Command" encodes. Operation return no data, simply reflects an error response.
		/// </summary>
		public override bool DeserializeIfResponseNotAccepted { get { return false; } }
		#endregion  Command
	} // Command class
} // namespace
