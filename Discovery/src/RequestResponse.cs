/*
 * Wraps one command's request info so that a roundtrip can run it. Body serializes the payload
 * anew on each read, and ResponseFlagValidator picks the validator from
 * DeserializeIfResponseNotAccepted. Execute passes this object to the roundtrip factory and turns
 * the reply bytes into a new ResponseType, which fills itself through its own Deserialize.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Discovery
{
    /// <summary>
    /// Serializes a command's payload, runs its roundtrip and deserializes the reply.
    /// </summary>
    public class RequestResponse<ResponseType> : IRequestResponse<ResponseType>, IRoundtripInfo
        where ResponseType : class, ISerializable, new()
    {
        private readonly IRequestResponseInfo info;

        public RequestResponse(IRequestResponseInfo info)
        {
            this.info = info;
        }

        public CommandType CommandType { get { return info.CommandType; } }

        public byte Flags { get { return info.Flags; } }

        public ITransport Transport { get { return info.Transport; } }

        public byte[] Body
        {
            get
            {
                // Body is rebuilt on every get, so changes made to the payload later show in the
                // next request.
                using (var stream = new MemoryStream())
                using (var writer = new BinaryWriter(stream))
                {
                    info.Payload.Serialize(writer);
                    return stream.ToArray();
                }
            }
        }

        public Func<byte, bool> ResponseFlagValidator
        {
            get
            {
                // When the info asks for it, the reply is deserialized even if its flag says it
                // was not accepted.
                if (info.DeserializeIfResponseNotAccepted)
                {
                    return Roundtrip.ValidIfNotAcceptedResponseFlagValidator;
                }
                return Roundtrip.DefaultResponseFlagValidator;
            }
        }

        /// <summary>
        /// The result is null when no reply bytes came back.
        /// </summary>
        public Task<ResponseType> Execute()
        {
            Task<byte[]> roundtrip;
            try
            {
                // This object is handed over as the roundtrip's IRoundtripInfo, carrying command
                // type, flags, transport, body and validator.
                roundtrip = info.RoundtripFactory.CreateRoundtrip(this).Execute();
            }
            catch (NullReferenceException)
            {
                // The transport gave no task: nothing is connected.
                return Task.FromResult<ResponseType>(null);
            }
            // Reading task.Result on a faulted roundtrip rethrows its exception inside the
            // continuation, which faults the returned task.
            return roundtrip.ContinueWith(task =>
            {
                if (task.Result == null)
                {
                    return null;
                }
                var response = new ResponseType();
                using (var reader = new BinaryReader(new MemoryStream(task.Result)))
                {
                    response.Deserialize(reader);
                }
                return response;
            });
        }
    }
}
