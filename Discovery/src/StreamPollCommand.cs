namespace Discovery
{
    /// <summary>
    /// Get the last streamed value.
    /// </summary>
    public class StreamPollCommand : GetCommand<StreamPollPayload>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StreamPollCommand"/> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        public StreamPollCommand(ITransport transport) : base(transport)
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // Each poll returns the most recent streamed value after StreamStartCommand has begun
            // streaming.
            get { return CommandType.StreamPoll; }
        }
    }
}
