#region Using Directives
using System;
using System.IO;
#endregion Using Directives
namespace Discovery
{
	/// <summary> File System Corruption </summary>
	/// <remarks>
	/// Retrieves the file system's diagnostic corruption condition in datalog file.
	/// </remarks>
	public class FSCorruptCommand : SettingCommand<SerializableBool>
	{
		/// <summary>
		/// false is only the request placeholder; true in the reply reports data log corruption.
		/// </summary>
		public FSCorruptCommand(ITransport transport) : base(transport, new SerializableBool(false)) { }
		#region Command
		public override CommandType CommandType { get { return CommandType.FileSystemCorrupt; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }
		#endregion  Command
	} // Command class
} // namespace
