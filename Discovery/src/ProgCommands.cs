namespace Discovery
{
	/// <summary>
	/// Retrieves the flash information of the instrument in boot mode: CPU, range and block size.
	/// </summary>
	public class GetProgFlashInfoCommand : GetCommand<ProgFlashInfoPayload>
	{
		public GetProgFlashInfoCommand(ITransport transport) : base(transport) { }
#region Command
		public override CommandType CommandType { get { return CommandType.ProgFlashInfo; } }
#endregion  Command
	}
	/// <summary>
	/// Prepares (erases) the flash range to program; the reply carries the response code.
	/// </summary>
	public class SetProgPrepareCommand : Command<ProgPreparePayload, ProgPreparePayload>
	{
		public SetProgPrepareCommand(ITransport transport, uint startAddr, uint sizeToProg)
			: base(transport, new ProgPreparePayload(startAddr, sizeToProg), new RequestResponseFactory<ProgPreparePayload>()) { }
#region Command
		public override CommandType CommandType { get { return CommandType.ProgPrepare; } }
		public override byte Flags { get { return COMMAND_PROCESSED; } }
#endregion  Command
	}
	/// <summary>
	/// Writes one block of program data; SetProgVerifyAPayload verifies it.
	/// </summary>
	public class SetProgWriteCommand : Command<ProgWriteVerifySendingPayload, ProgWriteVerifyResponsePayload>
	{
		public SetProgWriteCommand(ITransport transport, uint startAddr, FlashProgramData block)
			: base(transport, new ProgWriteVerifySendingPayload(startAddr, block), new RequestResponseFactory<ProgWriteVerifyResponsePayload>()) { }
#region Command
		public override CommandType CommandType { get { return CommandType.ProgWrite; } }
		public override byte Flags { get { return COMMAND_PROCESSED; } }
#endregion  Command
	}
}
