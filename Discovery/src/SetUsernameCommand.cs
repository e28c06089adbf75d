/*
 * Writes one username line by sending the line number together with its text. The reply is empty,
 * and the flags come from SetCommand.
 */
namespace Discovery
{
    public class SetUsernameCommand : SetCommand<UsernamePayload>
    {
        public SetUsernameCommand(ITransport transport, byte lineNum, string lineText)
            : base(transport, new UsernamePayload(lineNum, lineText))
        {
        }

        public override CommandType CommandType
        {
            get
            {
                return CommandType.Username;
            }
        }
    }
}
