/*
 * Gets and sets the instrument's lower limit for the CO application value as a single float, with
 * both commands using the COAppValLowerLimit command type.
 */
namespace Discovery
{
	/// <summary>
	/// PreCOFltValue -> 0.00f
	/// </summary>
	public class GetCOAppValLowerLimitCommand : SettingCommand<SerializableFloat>
	{
		/// <summary>
		/// The get request is built with a float payload of 0f.
		/// </summary>
		public GetCOAppValLowerLimitCommand(ITransport transport) : base(transport, new SerializableFloat(0f)) { }

#region Command
		public override CommandType CommandType { get { return CommandType.COAppValLowerLimit; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }

#endregion  Command
	}
	/// <summary>
	/// PreCOFltValue -> 0.00f
	/// </summary>
	public class SetCOAppValLowerLimitCommand : SetCommand<SerializableFloat>
	{
		/// <summary>
		/// The given value is sent as it is, with no range check here.
		/// </summary>
		public SetCOAppValLowerLimitCommand(ITransport transport, float coLoLimValue)
			: base(transport, new SerializableFloat(coLoLimValue))
		{
		}
#region Command
		public override CommandType CommandType { get { return CommandType.COAppValLowerLimit; } }
#endregion  Command
	}
}
