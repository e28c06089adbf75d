namespace Discovery
{
	/// <summary>
	/// Retrieves the index of the selected fuel.
	/// </summary>
	public class GetFuelIndexCommand : GetCommand<SerializableByte>
	{
		public GetFuelIndexCommand(ITransport transport) : base(transport) { }
#region Command
		public override CommandType CommandType { get { return CommandType.FuelIndex; } }
#endregion  Command
	}
	/// <summary>
	/// Sets the index of the selected fuel.
	/// </summary>
	public class SetFuelIndexCommand : SetCommand<SerializableByte>
	{
		public SetFuelIndexCommand(ITransport transport, byte value)
			: base(transport, new SerializableByte(value))
		{
		}
#region Command
		public override CommandType CommandType { get { return CommandType.FuelIndex; } }
#endregion  Command
	}
}
