/*
 * Asks the analyzer for one line of the username text. The request carries only the line number,
 * and the reply is read back as a string.
 */
namespace Discovery
{
    public class GetUsernameCommand : Command<UsernamePayload, SerializableString>
    {
        public GetUsernameCommand(ITransport transport, byte lineNum)
            : base(transport, new UsernamePayload(lineNum), new RequestResponseFactory<SerializableString>())
        {
        }

        public override CommandType CommandType
        {
            get
            {
                return CommandType.Username;
            }
        }

        public override byte Flags
        {
            get { return REQUIRED_FLAGS; }
        }

        /// <summary>
        /// When the reply is rejected or nACK, it is not deserialized into the string.
        /// </summary>
        public override bool DeserializeIfResponseNotAccepted
        {
            get
            {
                return false;
            }
        }
    }
}
