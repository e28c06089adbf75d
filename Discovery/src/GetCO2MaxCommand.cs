namespace Discovery
{
	/// <summary>
	/// The Current maximum CO2 Concentration value
	/// </summary>
	public class GetCO2MaxCommand : SettingCommand<SerializableFloat>
	{
		/// <summary>
		/// 0f is only the request placeholder; the instrument supplies the current maximum.
		/// </summary>
		public GetCO2MaxCommand(ITransport transport) : base(transport, new SerializableFloat(0f)) { }

#region Command
		public override CommandType CommandType { get { return CommandType.CO2Max; } }
		public override byte Flags { get { return REQUIRED_FLAGS; } }

#endregion  Command
	}
	/// <summary>
	/// The Current maximum CO2 Concentration value
	/// </summary>
	public class SetCO2MaxCommand : SetCommand<SerializableFloat>
	{
		/// <summary>
		/// Sends the new maximum as a single float under the same command type as the getter.
		/// </summary>
		public SetCO2MaxCommand(ITransport transport, float co2MaxValue)
			: base(transport, new SerializableFloat(co2MaxValue))
		{
		}
#region Command
		public override CommandType CommandType { get { return CommandType.CO2Max; } }
#endregion  Command
	}
}
