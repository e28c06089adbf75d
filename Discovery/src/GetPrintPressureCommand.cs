namespace Discovery
{
	/// <summary>
	/// Retrieves the setting that prints the pressure.
	/// </summary>
	public class GetPrintPressureCommand : GetCommand<SerializableBool>
	{
		public GetPrintPressureCommand(ITransport transport) : base(transport) { }
#region Command
		public override CommandType CommandType { get { return CommandType.PrintPressure; } }
#endregion  Command
	}
	/// <summary>
	/// Sets the setting that prints the pressure.
	/// </summary>
	public class SetPrintPressureCommand : SetCommand<SerializableBool>
	{
		public SetPrintPressureCommand(ITransport transport, bool value)
			: base(transport, new SerializableBool(value))
		{
		}
#region Command
		public override CommandType CommandType { get { return CommandType.PrintPressure; } }
#endregion  Command
	}
}
