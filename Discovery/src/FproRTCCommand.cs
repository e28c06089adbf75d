using System;

namespace Discovery
{
	/// <summary> Discovery Fpro: Real-Time Clock </summary>
	public class GetFproRTC_Command : GetCommand<SerializableUInt32>
	{
		/// <summary>
		/// The reply is the clock as a 32-bit value.
		/// </summary>
		public GetFproRTC_Command(ITransport transport) : base(transport) { }
		#region Command
		public override CommandType CommandType { get { return CommandType.FproRTC; } }
		#endregion  Command
	}
	/// <summary> Discovery Fpro: Real-Time Clock </summary>
	public class SetFproRTC_Command : SetCommand<SerializableUInt32>
	{
		/// <summary>
		/// Seconds since the epoch as a 32-bit value.
		/// </summary>
		public SetFproRTC_Command(ITransport transport, UInt32 secondsSinceEpoch)
			: base(transport, new SerializableUInt32(secondsSinceEpoch))
		{
		}
		#region Command
		public override CommandType CommandType { get { return CommandType.FproRTC; } }
		#endregion  Command
	} // Command class
} // namespace
