using System.Threading.Tasks;

namespace Discovery
{
    /// <summary>
    /// Defines an interface for executing a request/response transaction with the instrument.
    /// </summary>
    public interface IRequestResponse<ResponseType> where ResponseType : class, ISerializable, new()
    {
        /// <summary>
        /// Executes the request/response transaction.
        /// </summary>
        /// <returns>The asynchronous future for the response.</returns>
        Task<ResponseType> Execute();
    }
}
