namespace Discovery
{
	/// <summary>
	/// Retrieves the model number; it is sent with its NUL terminator.
	/// </summary>
	public class GetModelNumberCommand : GetCommand<SerializableString>
	{
		public GetModelNumberCommand(ITransport transport) : base(transport) { }
#region Command
		public override CommandType CommandType { get { return CommandType.ModelNumber; } }
#endregion  Command
	}
	/// <summary>
	/// Sets the model number; it is sent with its NUL terminator.
	/// </summary>
	public class SetModelNumberCommand : SetCommand<SerializableString>
	{
		public SetModelNumberCommand(ITransport transport, string value)
			: base(transport, new SerializableString(value + "\0"))
		{
		}
#region Command
		public override CommandType CommandType { get { return CommandType.ModelNumber; } }
#endregion  Command
	}
}
