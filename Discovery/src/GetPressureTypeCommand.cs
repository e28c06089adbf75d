namespace Discovery
{
	/// <summary>
	/// Retrieves the pressure type.
	/// </summary>
	public class GetPressureTypeCommand : Enums<System.Enum>.GetEnumCommand<PressureTypes>
	{
		public GetPressureTypeCommand(ITransport transport) : base(transport, CommandType.PressureType) { }
	}
	/// <summary>
	/// Sets the pressure type.
	/// </summary>
	public class SetPressureTypeCommand : Enums<System.Enum>.SetEnumCommand<PressureTypes>
	{
		public SetPressureTypeCommand(ITransport transport, PressureTypes value)
			: base(transport, CommandType.PressureType, new Enums<System.Enum>.EnumByteTypePayload<PressureTypes>(value))
		{
		}
	}
}
