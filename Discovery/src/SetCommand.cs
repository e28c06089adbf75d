namespace Discovery
{
    /// <summary>
    /// The set command.
    /// </summary>
    /// <typeparam name="Payload">
    /// The payload type sent to the analyzer.
    /// </typeparam>
    /// <remarks>
    /// The must be a reference type with a default constructor and implement the ISerializable
    ///     interface.
    /// </remarks>
    public abstract class SetCommand<Payload> : Command<Payload, EmptyPayload>
        where Payload : class, ISerializable, new()
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetCommand{Payload}"/> class.
        /// </summary>
        /// <param name="transport">
        /// The transport.
        /// </param>
        /// <param name="payload">
        /// The payload.
        /// </param>
        protected SetCommand(ITransport transport, Payload payload)
            : base(transport, payload, new RequestResponseFactory<EmptyPayload>())
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public abstract override CommandType CommandType { get; }

        /// <summary>
        /// Gets the flags.
        /// </summary>
        /// <value>
        /// The flags.
        /// </value>
        public override byte Flags
        {
            // 0x20 is the write flag for every derived set command unless a subclass overrides it.
            get { return COMMAND_PROCESSED; }
        }

        /// <summary>
        /// Gets a value indicating whether to deserialize if response is not accepted or response type is nACK.
        /// </summary>
        public override bool DeserializeIfResponseNotAccepted
        {
            get
            {
                // Set commands expect an empty reply, so a rejected or nACK response is never
                // parsed.
                return false;
            }
        }
    }
}
