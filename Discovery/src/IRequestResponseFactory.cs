namespace Discovery
{
    /// <summary>
    /// Defines an interface for creating a new IRequestResponse object.
    /// </summary>
    public interface IRequestResponseFactory<ResponseType> where ResponseType : class, ISerializable, new()
    {
        /// <summary>
        /// Creates a new IRequestResponse object.
        /// </summary>
        /// <returns>The newly created IRequestResponse object.</returns>
        IRequestResponse<ResponseType> CreateRequestResponse(IRequestResponseInfo info);
    }
}
