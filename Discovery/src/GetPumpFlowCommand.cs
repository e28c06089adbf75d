namespace Discovery
{
    /// <summary>
    /// Retrieve current pump flow setting - PumpFlowFlag.
    /// </summary>
    /// <remarks>
    /// The PumpFlowFlag value is True if user has selected an extended pump run time for critical sample tubing flushing.
    /// </remarks>
    public class GetPumpFlowCommand : SettingCommand<SerializableBool>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetPumpFlowCommand" /> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        public GetPumpFlowCommand(ITransport transport)
            : base(transport, new SerializableBool(false))
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // Shares its command type with SetPumpFlowCommand; the flags value tells the analyzer
            // which direction is meant.
            get { return CommandType.PumpFlow; }
        }

        /// <summary>
        /// Gets the flags.
        /// </summary>
        /// <value>
        /// The flags.
        /// </value>
        public override byte Flags
        {
            // Zero flags make this a read; the false payload is only a placeholder that the
            // response overwrites.
            get { return REQUIRED_FLAGS; }
        }
    }
}
