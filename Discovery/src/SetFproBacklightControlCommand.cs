using System;

namespace Discovery
{
	/// <summary>
	/// Set a bit masked that represents the desired on/off state of the
	/// Fpro backlights.
	/// </summary>
	public class SetFproBacklightControlCommand : SetCommand<SerializableUInt32>
	{
		/// <summary>
		/// Each bit of the mask sets one backlight on or off.
		/// </summary>
		public SetFproBacklightControlCommand(ITransport transport, UInt32 flgBacklightControl)
			: base(transport, new SerializableUInt32(flgBacklightControl))
		{
		}
#region Command
		public override CommandType CommandType { get { return CommandType.FproBacklightControl; } }
#endregion  Command
	}
}
