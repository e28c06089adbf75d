namespace Discovery
{
    /// <summary>
    /// Return specified print out text line.
    /// </summary>
    public class GetTestIDCommand : SettingCommand<TestIDPayload>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetTestIDCommand" /> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        /// <param name="idNum">The text ID number.</param>
        /// <param name="idLineNum">The id line number within the ID number.</param>
        public GetTestIDCommand(ITransport transport, byte idNum, byte idLineNum)
            : base(transport, new TestIDPayload(idNum, idLineNum))
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // The text ID number and line number pick one line, and the reply returns the same
            // payload carrying its text.
            get { return CommandType.TestID; }
        }

        /// <summary>
        /// Gets the flags.
        /// </summary>
        /// <value>
        /// The flags.
        /// </value>
        public override byte Flags
        {
            // Zero flags make this a read; SetTestIDCommand writes the line under the same command
            // type.
            get { return REQUIRED_FLAGS; }
        }
    }
}
