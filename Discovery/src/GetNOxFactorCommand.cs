namespace Discovery
{
	/// <summary>
	/// Retrieves the factor that estimates NOx from NO.
	/// </summary>
	public class GetNOxFactorCommand : GetCommand<SerializableFloat>
	{
		public GetNOxFactorCommand(ITransport transport) : base(transport) { }
#region Command
		public override CommandType CommandType { get { return CommandType.NOxFactor; } }
#endregion  Command
	}
	/// <summary>
	/// Sets the factor that estimates NOx from NO.
	/// </summary>
	public class SetNOxFactorCommand : SetCommand<SerializableFloat>
	{
		public SetNOxFactorCommand(ITransport transport, float value)
			: base(transport, new SerializableFloat(value))
		{
		}
#region Command
		public override CommandType CommandType { get { return CommandType.NOxFactor; } }
#endregion  Command
	}
}
