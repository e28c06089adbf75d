/*
 * Fetches the CalibRemPeriods setting list in one blocking request and returns its strings, or
 * null when the command gets no response.
 */
namespace Discovery
{
    public class RequestCalibRemPeriods
    {
        public static string[] GetAllCalibRemPeriods(ITransport _transport)
        {
            string[] calibRemList = null;
            GetSettingListCommand cmd = new GetSettingListCommand(_transport, SettingCountList.CalibRemPeriods);
            cmd.Execute().Wait();
            if (cmd.Response != null)
            {
                calibRemList = cmd.Response.Data;
            }
            return calibRemList;
        }

    }
}
