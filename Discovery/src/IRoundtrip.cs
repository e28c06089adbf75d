namespace Discovery
{
    using System.Threading.Tasks;

    /// <summary>
    /// Defines an interface for executing a request/response transaction.
    /// </summary>
    public interface IRoundtrip
    {
        /// <summary>
        /// Executes the request/response transaction.
        /// </summary>
        /// <returns>The asynchronous future for the response bytes.</returns>
        Task<byte[]> Execute();
    }
}
