namespace Discovery
{
	/// <summary>
	/// Retrieves the instrument's Time format setting.
	/// </summary>
	public class GetTimeFormatCommand : SettingCommand<SerializableBool>
	{
		/// <summary>
		/// false is only the request placeholder; true in the reply means day-month-year.
		/// </summary>
		public GetTimeFormatCommand(ITransport transport) : base(transport, new SerializableBool(false)) { }
#region Command
		public override CommandType CommandType { get { return CommandType.TimeFormat; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }
#endregion  Command
	}
	/// <summary>
	/// Sets the instrument's Time format setting.
	/// </summary>
	public class SetTimeFormatCommand : SetCommand<SerializableBool>
	{
		/// <summary>
		/// true selects day-month-year, matching the getter's meaning.
		/// </summary>
		public SetTimeFormatCommand(ITransport transport, bool dmyFormatFlag)
			: base(transport, new SerializableBool(dmyFormatFlag))
		{
		}
#region Command
		public override CommandType CommandType { get { return CommandType.TimeFormat; } }
#endregion  Command
	}
}
