using System.Threading.Tasks;

namespace Discovery
{
    /// <summary>
    /// A command sent to the instrument: its type, flags and request payload, and the response
    /// read back by Execute.
    /// </summary>
    public abstract class Command<RequestType, ResponseType> : IRequestResponseInfo
        where RequestType : class, ISerializable, new()
        where ResponseType : class, ISerializable, new()
    {
        /// <summary>
        /// Flags of a plain read request.
        /// </summary>
        protected const byte REQUIRED_FLAGS = 0x00;

        /// <summary>
        /// Flags of a request the instrument acts on (Flag.IsSetterCommand).
        /// </summary>
        protected const byte COMMAND_PROCESSED = (byte)Flag.IsSetterCommand;

        private readonly IRequestResponseFactory<ResponseType> requestResponseFactory;

        protected Command(ITransport transport, RequestType payload, IRequestResponseFactory<ResponseType> requestResponseFactory)
        {
            this.Transport = transport;
            this.Payload = payload;
            this.requestResponseFactory = requestResponseFactory;
            this.RoundtripFactory = new RoundtripFactory();
        }

        public abstract CommandType CommandType { get; }

        public abstract byte Flags { get; }

        public virtual bool DeserializeIfResponseNotAccepted { get { return false; } }

        public RequestType Payload { get; private set; }

        ISerializable IRequestResponseInfo.Payload { get { return this.Payload; } }

        public ITransport Transport { get; private set; }

        public IRoundtripFactory RoundtripFactory { get; private set; }

        /// <summary>
        /// The reply of the last Execute; null when it failed, non-null (maybe empty) when accepted.
        /// </summary>
        public ResponseType Response { get; private set; }

        public Task Execute()
        {
            this.Response = null;
            return this.requestResponseFactory.CreateRequestResponse(this).Execute().ContinueWith(task =>
            {
                this.Response = (task.Status == TaskStatus.RanToCompletion) ? task.Result : null;
            });
        }
    }
}
