/*
 * Retrieves fuel names from the device, either with one list request or with a loop of per-fuel
 * requests. The model-aware overload first asks for the fuel count. Only a PCA3 with a nonzero
 * count is queried name by name; every other case falls back to the single list request that the
 * other overload always uses. Both overloads block on each command and return null when the first
 * request gets no response.
 */
namespace Discovery
{
    public class RequestFuelNames
    {
        public static string[] GetAllFuelNames(ITransport _transport, ModelClass modelClass)
        {
            string[] fuelList = null;
            GetSettingCountCommand cmd = new GetSettingCountCommand(_transport, SettingCountList.Fuels);
            cmd.Execute().Wait();
            if (cmd.Response != null)
            {
                uint nFuels = cmd.Response.Data;
                if ((modelClass == ModelClass.PCA3) && (nFuels != 0))
                {
                    // A fuel whose name request gets no response keeps its slot as an empty
                    // string, so array positions stay aligned with the fuel index that was sent.
                    fuelList = new string[nFuels];
                    for (int idx = 0; idx < nFuels; idx++)
                    {
                        GetFuelNameCommand fuelcmd = new GetFuelNameCommand(_transport, (byte)idx);
                        fuelcmd.Execute().Wait();
                        if (fuelcmd.Response != null)
                        {
                            string fuelName = (string)fuelcmd.Response;
                            fuelList[idx] = fuelName;
                        }
                        else
                        {
                            fuelList[idx] = "";
                        }
                    }
                }
                else
                {
                    GetSettingListCommand cmd1 = new GetSettingListCommand(_transport, SettingCountList.Fuels);
                    cmd1.Execute().Wait();
                    if (cmd1.Response != null)
                    {
                        fuelList = cmd1.Response.Data;
                    }
                }
            }
            return fuelList;
        }

        public static string[] GetAllFuelNames(ITransport _transport)
        {
            string[] fuelList = null;
            GetSettingListCommand cmd = new GetSettingListCommand(_transport, SettingCountList.Fuels);
            cmd.Execute().Wait();
            if (cmd.Response != null)
            {
                fuelList = cmd.Response.Data;
            }
            return fuelList;
        }
    }
}
