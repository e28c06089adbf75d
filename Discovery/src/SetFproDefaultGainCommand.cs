namespace Discovery
{
	/// <summary>
	/// Indicate the selected TDO measurement whose gain can be set to default.
	/// </summary>
	public class SetFproDefaultGainCommand : SetCommand<SerializableByteEnum<Fpro_MeasureTypes>>
	{
		/// <summary>
		/// The measure type is sent as one byte.
		/// </summary>
		public SetFproDefaultGainCommand(ITransport transport, Fpro_MeasureTypes measureIndex)
			: base(transport, new SerializableByteEnum<Fpro_MeasureTypes>(measureIndex))
		{
		}
#region Command
		public override CommandType CommandType { get { return CommandType.DefaultGain; } }
#endregion  Command
	}
}
