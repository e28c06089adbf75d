namespace Discovery
{
    /// <summary>
    /// Retrieve current run/hold mode - RunHoldFlag.
    /// </summary>
    public class GetRunHoldControlCommand : SettingCommand<SerializableBool>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetRunHoldControlCommand" /> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        public GetRunHoldControlCommand(ITransport transport)
            : base(transport, new SerializableBool(false))
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // Same command type as SetRunHoldControlCommand; only the flags value separates
            // reading from writing.
            get { return CommandType.RunHoldControl; }
        }

        /// <summary>
        /// Gets the flags.
        /// </summary>
        /// <value>
        /// The flags.
        /// </value>
        public override byte Flags
        {
            // Zero flags request the current value; the false sent in the payload is overwritten
            // by the reply.
            get { return REQUIRED_FLAGS; }
        }
    }
}
