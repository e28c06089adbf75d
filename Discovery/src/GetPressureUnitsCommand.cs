namespace Discovery
{
	/// <summary>
	/// Retrieves the pressure units.
	/// </summary>
	public class GetPressureUnitsCommand : Enums<System.Enum>.GetEnumCommand<PressureUnits>
	{
		public GetPressureUnitsCommand(ITransport transport) : base(transport, CommandType.PressureUnits) { }
	}
	/// <summary>
	/// Sets the pressure units.
	/// </summary>
	public class SetPressureUnitsCommand : Enums<System.Enum>.SetEnumCommand<PressureUnits>
	{
		public SetPressureUnitsCommand(ITransport transport, PressureUnits value)
			: base(transport, CommandType.PressureUnits, new Enums<System.Enum>.EnumByteTypePayload<PressureUnits>(value))
		{
		}
	}
}
