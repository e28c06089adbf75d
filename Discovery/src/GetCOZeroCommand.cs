namespace Discovery
{
	/// <summary>
	/// Toggle the Panel's Carbon Monoxide sensor serveral times.
	/// Then return True, cal completed.
	/// </summary>
	public class GetCOZeroCommand : SettingCommand<SerializableBool>
	{
		/// <summary>
		/// The reply is true once the zeroing cycle has completed.
		/// </summary>
		public GetCOZeroCommand(ITransport transport) : base(transport, new SerializableBool(false)) { }
#region Command
		public override CommandType CommandType { get { return CommandType.COZero; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }
#endregion  Command
	}
	/// <summary>
	/// Toggle the Panel's Carbon Monoxide sensor serveral times.
	/// </summary>
	public class SetCOZeroCommand : SetCommand<SerializableBool>
	{
		/// <summary>
		/// Starts the CO sensor zeroing cycle on the instrument.
		/// </summary>
		public SetCOZeroCommand(ITransport transport, bool cozeroFlag)
			: base(transport, new SerializableBool(cozeroFlag))
		{
		}
#region Command
		public override CommandType CommandType { get { return CommandType.COZero; } }
#endregion  Command
	}
}
