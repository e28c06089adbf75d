namespace Discovery
{
    /// <summary>
    /// Set program/verify command strictly for analyzer A firmware type.
    /// </summary>
    /// <remarks>
    /// The difference between analyzer A and the rest of the platforms for
    /// the program/verify command, is the special flag value 0x20 used for
    /// Analyzer A when downloading latest firmware.
    /// </remarks>
    public class SetProgVerifyAPayload : Command<ProgWriteVerifySendingPayload, ProgWriteVerifyResponsePayload>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetProgVerifyAPayload"/> class.
        /// </summary>
        /// <param name="transport">The transport to send the bytes.</param>
        /// <param name="startAddrOfProg">The start address of program.</param>
        /// <param name="sendInfo">Program data.</param>
        public SetProgVerifyAPayload(ITransport transport, int startAddrOfProg, FlashProgramData sendInfo)
            : base(transport,
                   new ProgWriteVerifySendingPayload((uint)startAddrOfProg, sendInfo),
                   new RequestResponseFactory<ProgWriteVerifyResponsePayload>())
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // The same command type carries both the get and the set of the program/verify
            // exchange; only the flags below separate this class from other platforms.
            get { return CommandType.ProgVerify; }
        }

        /// <summary>
        /// Gets a value indicating whether to deserialize if response is not accepted or response type is nACK.
        /// </summary>
        public override bool DeserializeIfResponseNotAccepted
        {
            get
            {
                // A rejected or nACK response is not parsed, so the response payload keeps its
                // default contents after a failure.
                return false;
            }
        }

        /// <summary>
        /// Gets the flags.
        /// </summary>
        /// <value>
        /// The flags.
        /// </value>
        public override byte Flags
        {
            // 0x20 is the flag value analyzer A needs when downloading firmware; it matches the
            // write flag used by SetCommand.
            get { return COMMAND_PROCESSED; }
        }
    }
}
