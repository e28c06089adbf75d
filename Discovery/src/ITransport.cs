namespace Discovery
{
    using System.Threading.Tasks;

    /// <summary>
    /// Raised by the transport when the link drops.
    /// </summary>
    public delegate void OnDisconnectedEvent();

    /// <summary>
    /// Defines an interface for sending and optionally receiving a transport layer message.
    /// </summary>
    public interface ITransport
    {
        bool Start();

        void Stop();

        bool Close();

        /// <summary>
        /// The request/response layer sends its bytes through this.
        /// </summary>
        Task<byte[]> SendAndReceiveBytesAsync(byte[] bytes);

        event OnDisconnectedEvent OnDisconnected;
    }
}
