using System;

namespace Discovery
{
	/// <summary>
	/// Has GetIndex member variable that tells which custom fuel profile.
	/// </summary>
	public class GetCustomFuelCommand : Command<CustomFuelPayload, CustomFuelPayload>
	{
		/// <summary>
		/// The empty data packet fills the request shape; only the index matters to the instrument.
		/// </summary>
		public GetCustomFuelCommand(ITransport transport, byte idxCustomFuel) : base(transport,
			new CustomFuelPayload(idxCustomFuel, new CustomFuelDataPacket()), new RequestResponseFactory<CustomFuelPayload>()) { }
		#region Command
		public override CommandType CommandType { get { return CommandType.CustomFuel; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }
		/// <summary>
		/// Standard default implementations of "Command" encodes. Operation return no data, simply reflects an error response.
		/// </summary>
		public override bool DeserializeIfResponseNotAccepted { get { return false; } }
		#endregion  Command
	}
	/// <summary>
	/// Has SetIndex member variable that tells which custom fuel profile.
	/// </summary>
	public class SetCustomFuelCommand : SetCommand<CustomFuelPayload>
	{
		/// <summary>
		/// The index selects which custom fuel profile is overwritten.
		/// </summary>
		public SetCustomFuelCommand(ITransport transport, byte idxCustomFuel, CustomFuelDataPacket pktCustomFuel)
			: base(transport, new CustomFuelPayload(idxCustomFuel, pktCustomFuel))
		{
		}
		/// <summary>
		/// Converts the fuel object into the wire packet before sending.
		/// </summary>
		public SetCustomFuelCommand(ITransport transport, byte idxCustomFuel, Fuel_Zaltero dataCustomFuel)
			: base(transport, new CustomFuelPayload(idxCustomFuel, dataCustomFuel.CustomFuelDataToPacket()))
		{
		}
		/// <summary>
		/// Converts the fuel object into the wire packet before sending.
		/// </summary>
		public SetCustomFuelCommand(ITransport transport, byte idxCustomFuel, Fuel_Sieg dataCustomFuel)
			: base(transport, new CustomFuelPayload(idxCustomFuel, dataCustomFuel.CustomFuelDataToPacket()))
		{
		}
		#region Command
		public override CommandType CommandType { get { return CommandType.CustomFuel; } }
		#endregion  Command
	}
}
