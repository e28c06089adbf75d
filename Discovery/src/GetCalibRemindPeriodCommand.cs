namespace Discovery
{
	/// <summary>
	/// Retrieves the instrument's calibration reminder period setting.
	/// </summary>
	public class GetCalibRemindPeriodCommand : Enums<System.Enum>.GetEnumCommand<CalibRemindPeriods>
	{
		/// <summary>
		/// The setting travels as one byte taken from the enum's numeric value.
		/// </summary>
		public GetCalibRemindPeriodCommand(ITransport transport) : base(transport, CommandType.CalibRemindPeriod) { }
	}
	/// <summary>
	/// Sets the instrument's calibration reminder period setting.
	/// </summary>
	public class SetCalibRemindPeriodCommand : Enums<System.Enum>.SetEnumCommand<CalibRemindPeriods>
	{
		/// <summary>
		/// The enum value is packed into a single byte by the shared enum payload.
		/// </summary>
		public SetCalibRemindPeriodCommand(ITransport transport, CalibRemindPeriods unit)
			: base(transport, CommandType.CalibRemindPeriod, new Enums<System.Enum>.EnumByteTypePayload<CalibRemindPeriods>(unit))
		{
		}
	}
}
