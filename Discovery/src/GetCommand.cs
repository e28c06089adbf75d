namespace Discovery
{
    /// <summary>
    /// A command that sends no payload and reads one back.
    /// </summary>
    public abstract class GetCommand<ResponseType> : Command<EmptyPayload, ResponseType>
        where ResponseType : class, ISerializable, new()
    {
        protected GetCommand(ITransport transport)
            : base(transport, new EmptyPayload(), new RequestResponseFactory<ResponseType>())
        {
        }

        public override byte Flags { get { return REQUIRED_FLAGS; } }
    }
}
