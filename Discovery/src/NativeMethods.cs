using System;
using System.Runtime.InteropServices;

namespace Discovery
{
    /// <summary>
    /// The vendor's native USB library.
    /// </summary>
    internal static class NativeMethods
    {
        private const string UsbLibrary = "DiscoveryUSB";

        /// <summary>
        /// The bool results use default marshalling, a 4-byte BOOL, so the native functions must
        /// return that width.
        /// </summary>
        [DllImport(UsbLibrary)]
        internal static extern bool InitUSBNew();

        /// <summary>
        /// buffer must point to at least size bytes that stay valid during the call; written gets
        /// the count transferred.
        /// </summary>
        [DllImport(UsbLibrary)]
        internal static extern bool WriteUSBNew(IntPtr buffer, uint size, ref uint written);

        [DllImport(UsbLibrary)]
        internal static extern bool ReadUSBNew(IntPtr buffer, uint size, ref uint read);
    }

    /// <summary>
    /// The native Bluetooth serial port library.
    /// </summary>
    internal static class NativeBluetoothMethods
    {
        private const string BluetoothLibrary = "DiscoveryBluetooth";

        [DllImport(BluetoothLibrary)]
        internal static extern bool Init(uint port);

        [DllImport(BluetoothLibrary)]
        internal static extern bool Close();

        [DllImport(BluetoothLibrary)]
        internal static extern bool IsOpen();

        [DllImport(BluetoothLibrary)]
        internal static extern bool Open();

        [DllImport(BluetoothLibrary)]
        internal static extern bool Write(IntPtr buffer, uint size, ref uint written);

        [DllImport(BluetoothLibrary)]
        internal static extern bool Read(IntPtr buffer, uint size, ref uint read);
    }
}
