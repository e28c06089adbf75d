namespace Discovery
{
    using System;

    /// <summary>
    /// Defines an interface for retrieving information required by an IRoundtrip object.
    /// </summary>
    public interface IRoundtripInfo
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
        Byte[] Body { get; }

        /// <summary>
        /// Gets the transport over which the request and response are sent.
        /// </summary>
        ITransport Transport { get; }

        /// <summary>
        /// Gets a delegate that validates response flag bits are appropriate for the request.
        /// </summary>
        Func<Byte, Boolean> ResponseFlagValidator { get; }
    }
}
