namespace Discovery
{
	/// <summary>
	/// Retrieves the instrument's Date format setting. Either MMDDYY or DDMMYY.
	/// Ex:  True  -> DD/MM/YY, False -> MM/DD/YY
	/// </summary>
	public class GetDateFormatCommand : SettingCommand<SerializableBool>
	{
		/// <summary>
		/// false is only the request placeholder; true in the reply means DD/MM/YY.
		/// </summary>
		public GetDateFormatCommand(ITransport transport) : base(transport, new SerializableBool(false)) { }
#region Command
		public override CommandType CommandType { get { return CommandType.DateFormat; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }
#endregion  Command
	}
	/// <summary>
	/// Sets the instrument's Date format setting. Either MMDDYY or DDMMYY.
	/// Ex:  True  -> DD/MM/YY, False -> MM/DD/YY
	/// </summary>
	public class SetDateFormatCommand : SetCommand<SerializableBool>
	{
		/// <summary>
		/// true selects DD/MM/YY, false MM/DD/YY.
		/// </summary>
		public SetDateFormatCommand(ITransport transport, bool dmyFormatFlag)
			: base(transport, new SerializableBool(dmyFormatFlag))
		{
		}
#region Command
		public override CommandType CommandType { get { return CommandType.DateFormat; } }
#endregion  Command
	}
}
