using System;

namespace Discovery
{
	/// <summary>
	/// Set a bit masked that represents the desired on/off state of the
	/// Fpro pump.
	/// </summary>
	public class SetFproPumpControlCommand : SetCommand<SerializableUInt32>
	{
		/// <summary>
		/// Each bit of the mask sets one pump state on or off.
		/// </summary>
		public SetFproPumpControlCommand(ITransport transport, UInt32 flgPumpControl)
			: base(transport, new SerializableUInt32(flgPumpControl))
		{
		}
#region Command
		public override CommandType CommandType { get { return CommandType.FproPumpControl; } }
#endregion  Command
	}
}
