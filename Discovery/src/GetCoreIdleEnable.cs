#region Using Directives
using System;
#endregion Using Directives
namespace Discovery
{
	/// <summary>
	/// Retrieves the instrument's configuration determining if core should idle when waiting
	/// for packet rx.
	/// </summary>
	public class GetCoreIdleEnableCommand : SettingCommand<SerializableBool>
	{
		/// <summary>
		/// false is only the request placeholder; the reply reports whether the core idles while
		/// waiting for packets.
		/// </summary>
		public GetCoreIdleEnableCommand(ITransport transport) : base(transport, new SerializableBool(false)) { }
		#region Command
		public override CommandType CommandType { get { return CommandType.CoreIdleEnable; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }
		#endregion  Command
	}
	/// <summary>
	/// Sets the instrument's configuration determining if core should idle when waiting
	/// for packet rx.
	/// </summary>
	public class SetCoreIdleEnableCommand : SetCommand<SerializableBool>
	{
		/// <summary>
		/// true asks the core to idle while waiting for packet receive.
		/// </summary>
		public SetCoreIdleEnableCommand(ITransport transport, bool coreIdleFlag)
			: base(transport, new SerializableBool(coreIdleFlag))
		{
		}
		#region Command
		public override CommandType CommandType { get { return CommandType.CoreIdleEnable; } }
		#endregion  Command
	}
}
