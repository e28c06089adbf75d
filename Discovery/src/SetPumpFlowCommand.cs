namespace Discovery
{
    /// <summary>
    /// Set Pump Run Time.
    /// </summary>
    public class SetPumpFlowCommand : SetCommand<SerializableBool>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetPumpFlowCommand"/> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        /// <param name="PumpFlowFlag">If true, extend pump run time to 90 seconds, otherwise set to 60 seconds.</param>
        public SetPumpFlowCommand(ITransport transport, bool PumpFlowFlag)
            : base(transport, new SerializableBool(PumpFlowFlag))
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // Flags are inherited from SetCommand as 0x20, which marks this as a write of the same
            // command type the getter reads.
            get { return CommandType.PumpFlow; }
        }
    }
}
