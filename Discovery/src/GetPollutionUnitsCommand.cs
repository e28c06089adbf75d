namespace Discovery
{
	/// <summary>
	/// Retrieves the pollution units.
	/// </summary>
	public class GetPollutionUnitsCommand : Enums<System.Enum>.GetEnumCommand<PollutionUnits>
	{
		public GetPollutionUnitsCommand(ITransport transport) : base(transport, CommandType.PollutionUnits) { }
	}
	/// <summary>
	/// Sets the pollution units.
	/// </summary>
	public class SetPollutionUnitsCommand : Enums<System.Enum>.SetEnumCommand<PollutionUnits>
	{
		public SetPollutionUnitsCommand(ITransport transport, PollutionUnits value)
			: base(transport, CommandType.PollutionUnits, new Enums<System.Enum>.EnumByteTypePayload<PollutionUnits>(value))
		{
		}
	}
}
