namespace Discovery
{
    /// <summary>
    /// Start or stop streaming data.
    /// </summary>
    public class StreamStartCommand : SettingCommand<StreamStartPayload>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StreamStartCommand"/> class.
        /// </summary>
        /// <param name="transport">The ICommand Transport to use.</param>
        /// <param name="payload">The payload.</param>
        public StreamStartCommand(ITransport transport, StreamStartPayload payload)
            : base(transport, payload)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StreamStartCommand"/> class.
        /// </summary>
        /// <param name="transport">The ICommand Transport to use.</param>
        /// <param name="measurementIds">The measurement ids.</param>
        public StreamStartCommand(ITransport transport, byte[] measurementIds)
            : base(transport, new StreamStartPayload(measurementIds))
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // Uses SettingCommand, so the reply comes back in a StreamStartPayload like the
            // request.
            get { return CommandType.StreamStart; }
        }

        /// <summary>
        /// Gets the flags.
        /// </summary>
        /// <value>
        /// The flags.
        /// </value>
        public override byte Flags
        {
            // 0x20 is the write flag; the measurement ids select which values the analyzer will
            // stream.
            get { return COMMAND_PROCESSED; }
        }
    }
}
