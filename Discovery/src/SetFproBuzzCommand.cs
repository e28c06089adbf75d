#region Using Directives
using System;
#endregion Using Directives
namespace Discovery
{
	/// <summary>
	/// Carry the cumulative time for the buzz to remain on.
	/// </summary>
	public class SetFproBuzzCommand : SetCommand<SerializableUInt32>
	{
		/// <summary>
		/// cntDuration is sent as one 32-bit count for how long the buzz stays on.
		/// </summary>
		public SetFproBuzzCommand(ITransport transport, UInt32 cntDuration)
			: base(transport, new SerializableUInt32(cntDuration))
		{
		}
#region Command
		public override CommandType CommandType { get { return CommandType.FproBuzz; } }
#endregion  Command
	}
}
