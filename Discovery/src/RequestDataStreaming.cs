/*
 * Starts streaming and polls for streamed data over a transport, each as one blocking command.
 */
namespace Discovery
{
    public class RequestDataStreaming
    {
        public static StreamingState StartDataStreaming(ITransport _transport, byte[] measureList)
        {
            // If no response arrives, CmdError is returned unchanged.
            StreamingState streamState = StreamingState.CmdError;
            byte[] measureArray = new byte[measureList.Length + 1];
            // The command body is the measure count in one byte followed by the measure ids; for
            // example, {5, 9} becomes {2, 5, 9}. A list longer than 255 entries has its count
            // truncated to the low byte.
            measureArray[0] = (byte)measureList.Length;

            for (int ii = 1; ii <= measureList.Length; ii++)
            {
                measureArray[ii] = measureList[ii - 1];
            }

            StreamStartCommand cmd = new StreamStartCommand(_transport, measureArray);
            cmd.Execute().Wait();
            if (cmd.Response != null)
            {
                streamState = (StreamingState)cmd.Response.StreamState.Data;
            }

            return streamState;
        }

        public StreamPollPayload PollForStreamedData(ITransport _transport)
        {
            StreamPollPayload streamPayload = null;

            StreamPollCommand cmd = new StreamPollCommand(_transport);
            cmd.Execute().Wait();
            if (cmd.Response != null)
            {
                streamPayload = cmd.Response;
            }

            return streamPayload;
        }
    }
}
