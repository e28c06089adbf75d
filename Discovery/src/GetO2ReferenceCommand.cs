namespace Discovery
{
	/// <summary>
	/// Retrieves the O2 reference of a pollutant; the request names the pollutant.
	/// </summary>
	public class GetO2ReferenceCommand : SettingCommand<O2ReferencePayload>
	{
		public GetO2ReferenceCommand(ITransport transport, PollutantRefO2 pollutant)
			: base(transport, new O2ReferencePayload { PollutantSensorType = pollutant })
		{
		}
#region Command
		public override CommandType CommandType { get { return CommandType.O2Reference; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }
#endregion  Command
	}
	/// <summary>
	/// Sets the O2 reference of a pollutant.
	/// </summary>
	public class SetO2ReferenceCommand : SetCommand<O2ReferencePayload>
	{
		public SetO2ReferenceCommand(ITransport transport, PollutantRefO2 pollutant, byte value)
			: base(transport, new O2ReferencePayload { PollutantSensorType = pollutant, O2ReferenceValue = value })
		{
		}
#region Command
		public override CommandType CommandType { get { return CommandType.O2Reference; } }
#endregion  Command
	}
}
