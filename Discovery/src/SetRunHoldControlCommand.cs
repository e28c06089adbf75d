namespace Discovery
{
    /// <summary>
    /// Toggles the analyzer between Run and Hold modes.
    /// </summary>
    /// <remarks>
    /// The RunHoldFlag value from SetAnalyzerMode payload is True if analyzer is
    ///     to run (setup point will not shut air supply down) and False if analyzer
    ///     is to hold at a free purge condition.
    /// </remarks>
    public class SetRunHoldControlCommand : SetCommand<SerializableBool>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetRunHoldControlCommand"/> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        /// <param name="runHoldFlag">The runHoldFlag.</param>
        public SetRunHoldControlCommand(ITransport transport, bool runHoldFlag)
            : base(transport, new SerializableBool(runHoldFlag))
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // The write flag 0x20 comes from SetCommand; true means run and false means hold.
            get { return CommandType.RunHoldControl; }
        }
    }
}
