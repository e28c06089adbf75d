namespace Discovery
{
    /// <summary>
    /// Get the count of saved logged records available.
    /// </summary>
    public class GetSavedLoggedCountCommand : GetCommand<SerializableUInt32>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetSavedLoggedCountCommand" /> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        public GetSavedLoggedCountCommand(ITransport transport)
            : base(transport)
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // No flags override here, so the value comes from GetCommand; the reply is a 32-bit
            // unsigned count.
            get { return CommandType.SavedLoggedCount; }
        }
    }
}
