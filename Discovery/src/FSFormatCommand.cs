namespace Discovery
{
	/// <summary> File System: Formatting (Deletion) </summary>
	/// <remarks>
	/// Discovery user formatting of file system.
	/// </remarks>
	public class FSFormatCommand : SetCommand<EmptyPayload>
	{
		/// <summary>
		/// Sends no data; the command type alone starts the format.
		/// </summary>
		public FSFormatCommand(ITransport transport) : base(transport, new EmptyPayload()) { }
		#region Command
		/// <summary> <inheritdoc/>
		/// </summary>
		public override CommandType CommandType { get { return CommandType.FormatFileSystem; } }
		/// <summary> <inheritdoc/>
		/// </summary>
		public override byte Flags { get { return COMMAND_PROCESSED; } }
		#endregion  Command
	} // class Command
} // namespace
