namespace Discovery
{
    /// <summary>
    /// Set specified print out text line.
    /// </summary>
    public class SetTestIDCommand : SetCommand<TestIDPayload>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetTestIDCommand" /> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        /// <param name="idNum">The ID number.</param>
        /// <param name="idLineNum">The ID line number.</param>
        /// <param name="idText">The id text.</param>
        public SetTestIDCommand(ITransport transport, byte idNum, byte idLineNum, string idText)
            : base(transport, new TestIDPayload(idNum, idLineNum, idText))
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // Writes the text of the line chosen by the ID and line number.
            get { return CommandType.TestID; }
        }
    }
}
