#region Using Directives
using System;
#endregion Using Directives
namespace Discovery
{
	/// <summary> File System Busy</summary>
	/// <remarks>
	/// Retrieves the file system's busy protect lock considering incoming non-posted writes
	/// to the data log file.
	/// </remarks>
	public class FSBusyCommand : SettingCommand<SerializableBool>
	{
		/// <summary>
		/// false is only the request placeholder; true in the reply means the file system is locked
		/// by pending log writes.
		/// </summary>
		public FSBusyCommand(ITransport transport) : base(transport, new SerializableBool(false)) { }
		#region Command
		public override CommandType CommandType { get { return CommandType.FileSystemBusy; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }
		#endregion  Command
	}
}
