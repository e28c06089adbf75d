using System;

namespace Discovery
{
	/// <summary>
	/// Key value, Enterance (1) or exit (0), and press duration to simulate.
	/// </summary>
	public class SetFproKeyControlCommand : SetCommand<FproKeyControlPayload>
	{
		/// <summary>
		/// The key and press duration are sent together to simulate a key press.
		/// </summary>
		public SetFproKeyControlCommand(ITransport transport, InstrumentKeys KeyToControl, UInt16 keyPressDuration)
			: base(transport, new FproKeyControlPayload(KeyToControl, keyPressDuration))
		{
		}
#region Command
		public override CommandType CommandType { get { return CommandType.FproKeyControl; } }
#endregion  Command
	}
}
