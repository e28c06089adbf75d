namespace Discovery
{
    /// <summary>
    /// Retrieve the run/hold format value of a slot.
    /// </summary>
    public class GetRunHoldFormatCommand : SettingCommand<RunHoldFormatPayload>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetRunHoldFormatCommand" /> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        /// <param name="slotId">The slot id.</param>
        public GetRunHoldFormatCommand(ITransport transport, byte slotId)
            : base(transport, new RunHoldFormatPayload(slotId))
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // The slot id must be sent in the request so the analyzer knows which slot's value to
            // return.
            get { return CommandType.RunHoldFormat; }
        }

        /// <summary>
        /// Gets the flags.
        /// </summary>
        /// <value>
        /// The flags.
        /// </value>
        public override byte Flags
        {
            // Zero flags make this a read of the slot named in the payload.
            get { return REQUIRED_FLAGS; }
        }
    }
}
