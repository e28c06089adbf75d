namespace Discovery
{
	/// <summary>
	/// Retrieves the NOx method: whether NOx is estimated from NO.
	/// </summary>
	public class GetNOxMethodCommand : GetCommand<SerializableBool>
	{
		public GetNOxMethodCommand(ITransport transport) : base(transport) { }
#region Command
		public override CommandType CommandType { get { return CommandType.NOxMethod; } }
#endregion  Command
	}
	/// <summary>
	/// Sets the NOx method: whether NOx is estimated from NO.
	/// </summary>
	public class SetNOxMethodCommand : SetCommand<SerializableBool>
	{
		public SetNOxMethodCommand(ITransport transport, bool value)
			: base(transport, new SerializableBool(value))
		{
		}
#region Command
		public override CommandType CommandType { get { return CommandType.NOxMethod; } }
#endregion  Command
	}
}
