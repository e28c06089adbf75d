/*
 * Builds a RequestResponse for the given info, typed to a serializable response class that has a
 * parameterless constructor.
 */
namespace Discovery
{
    public class RequestResponseFactory<ResponseType> :IRequestResponseFactory<ResponseType> where ResponseType : class, ISerializable, new()
    {
        public IRequestResponse<ResponseType> CreateRequestResponse(IRequestResponseInfo info)
        {
            return new RequestResponse<ResponseType>(info);
        }
    }
}
