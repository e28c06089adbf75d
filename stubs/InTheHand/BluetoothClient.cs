// Stand-in for 32feet's InTheHand.Net.Sockets, which no registry serves: only the members that
// Discovery's BluetoothTransport calls. The nearby devices come from the setting
// INTHEHAND_DEVICES, "name=address" pairs separated by ';'.
using System;
using System.Linq;

namespace InTheHand.Net.Sockets
{
    public class BluetoothDeviceInfo
    {
        public BluetoothDeviceInfo(string deviceName, string deviceAddress)
        {
            DeviceName = deviceName;
            DeviceAddress = deviceAddress;
        }

        public string DeviceName { get; private set; }

        public string DeviceAddress { get; private set; }
    }

    public class BluetoothClient
    {
        public BluetoothDeviceInfo[] DiscoverDevices()
        {
            string setting = Environment.GetEnvironmentVariable("INTHEHAND_DEVICES") ?? "";
            return setting.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(device => device.Split('='))
                .Select(parts => new BluetoothDeviceInfo(parts[0], parts.Length > 1 ? parts[1] : ""))
                .ToArray();
        }
    }
}
