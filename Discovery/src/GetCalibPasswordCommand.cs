namespace Discovery
{
	/// <summary>
	/// Retrieves the instruments Calibration password.
	/// This is the subset of the Password Mode 6 which allows viewing/changing
	/// calibration values.
	/// </summary>
	public class GetCalibrationPasswordCommand : SettingCommand<SerializableString>
	{
		/// <summary>
		/// The password passed in is sent with the read request, unlike most getters here which
		/// send a fixed placeholder.
		/// </summary>
		public GetCalibrationPasswordCommand(ITransport transport, string calibPasswd) : base(transport, new SerializableString(calibPasswd)) { }
#region Command
		public override CommandType CommandType { get { return CommandType.CalibPassword; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }
#endregion  Command
	}
	/// <summary>
	/// Sets the instruments Calibration password.
	/// This is the subset of the Password Mode 6 which allows viewing/changing
	/// calibration values.
	/// </summary>
	public class SetCalibrationPasswordCommand : SetCommand<SerializableString>
	{
		/// <summary>
		/// Uses the same command type as the getter; the setter and getter differ only by their
		/// flags.
		/// </summary>
		public SetCalibrationPasswordCommand(ITransport transport, string calibPassword)
			: base(transport, new SerializableString(calibPassword))
		{
		}
#region Command
		public override CommandType CommandType { get { return CommandType.CalibPassword; } }
		public override byte Flags { get { return COMMAND_PROCESSED; } }
#endregion  Command
	}
}
