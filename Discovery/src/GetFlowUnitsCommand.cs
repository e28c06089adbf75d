namespace Discovery
{
	/// <summary>
	/// The Instrument's current flow unit-of-measure setting.
	/// </summary>
	public class GetFlowUnitsCommand : Enums<System.Enum>.GetEnumCommand<FlowUnits>
	{
		/// <summary>
		/// Reads the flow unit as one enum byte.
		/// </summary>
		public GetFlowUnitsCommand(ITransport transport) : base(transport, CommandType.FlowUnits) { }
	}
	/// <summary>
	/// The Instrument's current flow unit-of-measure setting.
	/// </summary>
	public class SetFlowUnitsCommand : Enums<System.Enum>.SetEnumCommand<FlowUnits>
	{
		/// <summary>
		/// The enum value is packed into one byte by the shared payload.
		/// </summary>
		public SetFlowUnitsCommand(ITransport transport, FlowUnits unit)
			: base(transport, CommandType.FlowUnits, new Enums<System.Enum>.EnumByteTypePayload<FlowUnits>(unit))
		{
		}
	}
}
