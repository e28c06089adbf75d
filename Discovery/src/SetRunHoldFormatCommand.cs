namespace Discovery
{
    /// <summary>
    /// Set the run/hold format value of a slot.
    /// </summary>
    public class SetRunHoldFormatCommand : SetCommand<RunHoldFormatPayload>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetRunHoldFormatCommand"/> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        /// <param name="slotId">The slot id.</param>
        /// <param name="slotValue">The slot value.</param>
        public SetRunHoldFormatCommand(ITransport transport, byte slotId, byte slotValue)
            : base(transport, new RunHoldFormatPayload(slotId, slotValue))
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // Shares the command type with the getter; the inherited 0x20 flag makes the slot
            // value a write.
            get { return CommandType.RunHoldFormat; }
        }
    }
}
