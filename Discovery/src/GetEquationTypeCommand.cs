namespace Discovery
{
	/// <summary>
	/// The Instrument's Mode Pages' measurement equation type (ISO or CFR)
	/// </summary>
	public class GetEquationTypeCommand : Enums<System.Enum>.GetEnumCommand<EquationTypes>
	{
		/// <summary>
		/// Reads the ISO or CFR equation type as one enum byte.
		/// </summary>
		public GetEquationTypeCommand(ITransport transport) : base(transport, CommandType.EquationType) { }
	}
	/// <summary>
	/// The Instrument's Mode Pages' measurement equation type (ISO or CFR)
	/// </summary>
	public class SetEquationTypeCommand : Enums<System.Enum>.SetEnumCommand<EquationTypes>
	{
		/// <summary>
		/// The enum value is packed into one byte by the shared payload.
		/// </summary>
		public SetEquationTypeCommand(ITransport transport, EquationTypes unit)
			: base(transport, CommandType.EquationType, new Enums<System.Enum>.EnumByteTypePayload<EquationTypes>(unit))
		{
		}
	}
}
