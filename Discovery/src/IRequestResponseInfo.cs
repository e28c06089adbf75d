namespace Discovery
{
    using System;

    /// <summary>
    /// Defines an interface for retrieving information required by an IRequestResponse object.
    /// </summary>
    public interface IRequestResponseInfo
    {
        /// <summary>
        /// Gets the type of command to send to the instrument.
        /// </summary>
        CommandType CommandType { get; }

        /// <summary>
        /// Gets a byte that encodes boolean flags and a response result.
        /// </summary>
        /// <remarks>
        /// Flag bits values are defined in Flags.
        /// </remarks>
        Byte Flags { get; }

        /// <summary>
        /// Gets the data that is sent to the instrument.
        /// </summary>
        ISerializable Payload { get; }

        /// <summary>
        /// Gets the transport over which the request and response are sent.
        /// </summary>
        ITransport Transport { get; }

        /// <summary>
        /// Gets a roundtrip factory to be used by the IRequestResponse object.
        /// </summary>
        IRoundtripFactory RoundtripFactory { get; }

        /// <summary>
        /// Gets a boolean that indicates whether to deserialize the response when the Accepted flag is not set.
        /// </summary>
        /// <remarks>
        /// There are cases where a response is returned when the command is not accepted.
        /// Setting this property to true causes the RequestResponse object to deserialize that data.
        /// </remarks>
        bool DeserializeIfResponseNotAccepted { get; }
    }
}
