/*
 * Moves raw command bytes over a Bluetooth serial link through NativeBluetoothMethods, and finds
 * nearby devices whose name contains PCA400. SendAndReceive opens the link when needed, writes the
 * whole request from unmanaged memory, then reads one reply of up to the receive size into a new
 * array, and can pause afterwards. Port is used by Init and the receive size limits each read, so
 * both should be set before traffic starts. EnumerateDevices does not use the link: a Bluetooth
 * inquiry builds the device list, then a WMI query over serial ports fills in each device's COM
 * port name.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using InTheHand.Net.Sockets;
using System.Management;
using System.Threading.Tasks;
using System.Linq;

namespace Discovery
{
    public class BluetoothTransport : BaseTransport
    {
        /// <summary>
        /// Write-only; the value sets the size of the unmanaged buffer and the capacity passed to
        /// every Read call in ReceiveBytes.
        /// </summary>
        public ushort MessageReceiveSize { set { nMessageReceiveSize = value; } }
        public ushort MessageTransmitSize { set { nMessageTransmitSize = value; } }
        /// <summary>
        /// Passed to NativeBluetoothMethods.Init, so it must be set before Init runs.
        /// </summary>
        public uint Port { get; set; }
        /// <summary>
        /// Milliseconds to block after each exchange on an open link; zero or less skips the wait.
        /// </summary>
        public int SendReceiveDelay { get; set; }

        private ushort nMessageReceiveSize = 4096;
        private ushort nMessageTransmitSize = 4096;


        /// <summary>
        /// A missing native library is rethrown so the caller sees it, while a missing entry point
        /// is only logged and reported as false.
        /// </summary>
        protected override bool Init()
        {
            Boolean retVal = false;
            try
            {
                retVal = NativeBluetoothMethods.Init(Port);
            }
            catch (DllNotFoundException)
            {
                throw;
            }
            catch (EntryPointNotFoundException e)
            {
                _log.Error("Init() entry point not found", e);
            }
            return retVal;
        }

        public override Boolean Close()
        {
            return NativeBluetoothMethods.Close();
        }

        /// <summary>
        /// Returns null when the link cannot be opened, the write is short or fails, or the read
        /// yields no bytes. The delay still runs after a failed send or read, but not when opening
        /// fails.
        /// </summary>
        protected override byte[] SendAndReceive(byte[] bytes)
        {
            byte[] returnVal = null;
            if (NativeBluetoothMethods.IsOpen() ||
                NativeBluetoothMethods.Open())   // attempt to open Bluetooth serial port if not already connected
            {
                if (SendBytes(bytes))            // send the command bytes
                {
                    if (!ReceiveBytes(out returnVal))
                        returnVal = null;
                }
                if (SendReceiveDelay > 0)   // task.delay() makes command execution complete in 0 time
                    Task.Delay(SendReceiveDelay).Wait();
            }
            return returnVal;
        }


        /// <summary>
        /// Copies the managed bytes into unmanaged memory for the native call and frees that memory
        /// in finally, even when an exception is thrown.
        /// </summary>
        private Boolean SendBytes(byte[] bytes)
        {
            Boolean retVal = false;
            IntPtr intPtr = Marshal.AllocHGlobal(bytes.Length);
            Marshal.Copy(bytes, 0, intPtr, bytes.Length);

            UInt32 first = 0;
            try
            {
                // A partial write counts as failure: for a 10-byte request, a reported count of 8
                // returns false.
                if (NativeBluetoothMethods.Write(intPtr, (uint)bytes.Length, ref first) && first == bytes.Length)
                {
                    retVal = true;
                }
            }
            catch (DllNotFoundException)
            {
                throw;
            }
            catch (EntryPointNotFoundException e)
            {
                _log.Error("Write() entry point not found", e);
            }
            finally
            {
                Marshal.FreeHGlobal(intPtr);
            }

            return retVal;
        }


        /// <summary>
        /// Succeeds only when Read returns true and reports at least one byte; an empty read leaves
        /// bytes null and returns false.
        /// </summary>
        private Boolean ReceiveBytes(out byte[] bytes)
        {
            Boolean retVal = false;
            uint first = 0;
            IntPtr intPtr = Marshal.AllocHGlobal(this.nMessageReceiveSize);
            bytes = null;

            try
            {
                if (NativeBluetoothMethods.Read(intPtr, this.nMessageReceiveSize, ref first))
                {
                    if (first > 0)
                    {
                        // The result array is sized to the reported count, not the buffer size, so
                        // a 12-byte reply from a 4096-byte buffer gives a 12-element array.
                        bytes = new byte[first];
                        Marshal.Copy(intPtr, bytes, 0, (int)first);
                        retVal = true;
                    }
                }
            }
            catch (DllNotFoundException)
            {
                throw;
            }
            catch (EntryPointNotFoundException e)
            {
                _log.Error("Read() entry point not found", e);
            }
            finally
            {
                Marshal.FreeHGlobal(intPtr);
            }

            return retVal;
        }



        public class PCA400BluetoothInfo
        {
            public String Name;
            public String Address;
            public String Port;
        }


        /// <summary>
        /// Returns an empty list when Bluetooth discovery throws PlatformNotSupportedException,
        /// because the WMI pass then has no devices to match.
        /// </summary>
        public List<PCA400BluetoothInfo> EnumerateDevices()
        {
            var returnVal = new List<PCA400BluetoothInfo>();

            // get ports discovered by the InTheHand library here - GetAvailablePorts() from InTheHand.Bluetooth.BluetoothClient not available in .NET 4.5
            try {
                var btClient = new BluetoothClient();
                BluetoothDeviceInfo[] devices = btClient.DiscoverDevices();
                var i = 0;
                foreach (var device in devices) {
                    // Contains is case-sensitive, so only names with PCA400 in that exact case are
                    // kept.
                    if (devices[i].DeviceName.ToString().Contains("PCA400")) {
                        returnVal.Add(new PCA400BluetoothInfo{
                                            Name = devices[i].DeviceName.ToString(),
                                            Address = devices[i].DeviceAddress.ToString(),
                                            Port = "UNKNOWN_COM_PORT"
                                            });
                    }
                    i++;
                }
            } catch (PlatformNotSupportedException e)
            {
                _log.Error("An error occurred while enumerating Bluetooth devices: ", e);
            }


            // Now also get all Ports and match them with the discovered devices. This is because the .NET library does not allow to query the COM port of the discovered devices.
            try {
                var scope = new ManagementScope("\\\\.\\ROOT\\cimv2");
                var query2 = new ObjectQuery("SELECT * FROM Win32_SerialPort");
                var searcher = new ManagementObjectSearcher(scope, query2);

                foreach (ManagementObject result in searcher.Get()) {
                    foreach(var device in returnVal) {
                        // Matches by text: the address as printed must appear inside PNPDeviceID.
                        // If several ports match one device, the port enumerated last wins.
                        if (result["PNPDeviceID"].ToString().Contains(device.Address))
                        {
                            device.Port = result["DeviceID"].ToString();
                        }
                    }
                }
            } catch (ManagementException e)
            {
                _log.Error("An error occurred while querying for WMI data", e);
            }

            return returnVal;
        }
    }
}
