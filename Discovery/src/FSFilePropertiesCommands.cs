#region Using Directives
using System;
using System.IO;
#endregion Using Directives
namespace Discovery
{
	/// <summary> Discovery File System: Set Properties </summary>
	public class SetFSNodePropertiesCommand : SetCommand<FSNodePropertiesPayload>
	{
		/// <summary>
		/// propertyType picks which property of the node the text replaces.
		/// </summary>
		public SetFSNodePropertiesCommand(ITransport transport, byte propertyType, ushort nodeUID, string propertyText)
			: base(transport, new FSNodePropertiesPayload(propertyType, nodeUID, propertyText))
		{
		}
		#region Command
		public override CommandType CommandType { get { return CommandType.FSNodeProperties; } }
		public override byte Flags { get { return COMMAND_PROCESSED; } }
		#endregion  Command
	}
	/// <summary> Discovery File System: Get Properties </summary>
	/// <remarks>
	///  The changes specified provide the file name for save and load operations.
	/// </remarks>
	public class GetFSNodePropertiesCommand : SettingCommand<FSNodePropertiesPayload>
	{
		/// <summary>
		/// The request sends only the property type and node id; the reply fills in the text.
		/// </summary>
		public GetFSNodePropertiesCommand(ITransport transport, FilePropertyTypes propertyType, ushort nodeUID)
			: base(transport, new FSNodePropertiesPayload((byte)propertyType, nodeUID))
		{
		}
		#region Command
		public override CommandType CommandType { get { return CommandType.FSNodeProperties; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }
		/// <summary>
		/// Standard default implementations of "Command" encodes. Operation return no data, simply reflects an error response.
		/// </summary>
		public override bool DeserializeIfResponseNotAccepted { get { return false; } }
		#endregion  Command
	}
} // namespace
