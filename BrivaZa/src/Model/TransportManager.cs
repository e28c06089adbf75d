/*
 * Keeps one active link to an instrument, with USB taking priority over Bluetooth. A WMI watcher
 * for USB controller device operations and a 10-second timer both call HandleUSBEvent. That
 * method, under a lock, opens the USB transport if it is closed and asks the instrument for its
 * information. On each tick where USB is still down, the timer also tries Bluetooth on the first
 * enumerated device whose port name parses as a COM number. SendAndReceiveBytesAsync routes
 * requests by the two connection flags. Start runs from the constructor, and Stop, called from
 * Dispose or the finalizer, tears down the watcher and the timer.
 */
using System;
using System.Management;
using System.Linq;
using System.Timers;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using Discovery;
using System.Windows;
using System.Threading;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace BrivaZa.Model
{
    public class TransportManager : ObservableObject, ITransport, IDisposable
    {
        private ManagementEventWatcher m_eventWatcher;
        public USBTransport UsbTransport { get; protected set; }
        public BluetoothTransport BluetoothTransport { get; protected set; }

        static protected readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Stopped for the length of each tick, so a slow instrument probe never overlaps the next
        /// tick on another thread-pool thread.
        /// </summary>
        protected System.Timers.Timer _usbPollTimer;
        /// <summary>
        /// Serializes HandleUSBEvent across the WMI event thread, the timer thread and the thread
        /// that runs Start.
        /// </summary>
        protected object _usbPollLock = new object();

        private bool m_bUsbConnected;
        /// <summary>
        /// Set raises PropertyChanged only when the value actually changes, so repeated identical
        /// results from polling stay silent.
        /// </summary>
        public bool USBConnected
        {
            get { return m_bUsbConnected; }
            set { Set("USBConnected", ref m_bUsbConnected, value); }
        }

        private bool m_bBluetoothConnected;
        public bool BluetoothConnected
        {
            get { return m_bBluetoothConnected; }
            set { Set("BluetoothConnected", ref m_bBluetoothConnected, value); }
        }

        private bool m_bFirmwareUpdate;
        public bool FirmwareUpdate
        {
            get { return m_bFirmwareUpdate; }
            set { Set("FirmwareUpdate", ref m_bFirmwareUpdate, value); }
        }

        /// <summary>
        /// Becomes true whenever either transport's instrument reports the Boot operating mode;
        /// both transports write to this one flag.
        /// </summary>
        private bool m_bBootMode;
        public bool BootMode
        {
            get { return m_bBootMode; }
            set { Set("BootMode", ref m_bBootMode, value); }
        }

        public TransportManager()
            : base()
        {
            _log.Info("Creating TransportManager");
            // The fields already default to false, so these assignments raise no change
            // notifications.
            USBConnected = false;
            BluetoothConnected = false;
            FirmwareUpdate = false;
            BootMode = false;

            UsbTransport = new USBTransport();
            BluetoothTransport = new BluetoothTransport();
            // Start runs here, so the watcher and timer are live before construction returns, and
            // the first USB check runs synchronously on the constructing thread.
            Start();
        }

        private void _usbPollTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Pausing the timer around the work keeps ticks from overlapping; Bluetooth is probed
            // only while USB is down.
            _usbPollTimer.Stop();
            HandleUSBEvent();
            if (!USBConnected)
            {
                PollBluetooth();
            }
            _usbPollTimer.Start();
        }

        public bool Start()
        {
            _log.Warn("Start()");
            
            // WMI has no native event for this class, so WithinInterval makes it poll for instance
            // creation, deletion and modification once per second.
            var query = new WqlEventQuery("__InstanceOperationEvent", 
                "TargetInstance ISA 'Win32_USBControllerDevice'");

            query.WithinInterval = TimeSpan.FromSeconds(1);
            m_eventWatcher = new ManagementEventWatcher(query);
            m_eventWatcher.EventArrived += OnEventArrived;
            try
            {
                m_eventWatcher.Start();
            }
            catch (ManagementException mex)
            {
                // A failed watcher start is only logged; the 10-second timer still catches
                // connection changes.
                _log.Error("ManagementException", mex);
            }

            _usbPollTimer = new System.Timers.Timer(10000);
            _usbPollTimer.Elapsed += _usbPollTimer_Elapsed;
            _usbPollTimer.Start();

            // Picks up a device that is already plugged in, without waiting for an insertion event
            // or the first tick.
            HandleUSBEvent();

            return true;
        }

        public void Stop()
        {
            _log.Info("TransportManager.Stop()");

            if (BluetoothConnected)
            {
                // Close always returns true here, so a connected Bluetooth flag is always cleared.
                if (Close())
                {
                    BluetoothConnected = false;
                }
            }
            if (m_eventWatcher != null)
            {
                m_eventWatcher.Stop();
                m_eventWatcher.Dispose();
                m_eventWatcher = null;

                // OnDisconnected fires only when a watcher existed, so a second Stop call, for
                // example after Dispose, does not raise it again.
                if (OnDisconnected != null)
                {
                    OnDisconnected();
                }
            }
            if (_usbPollTimer != null)
            {
                _usbPollTimer.Stop();
                _usbPollTimer.Dispose();
                _usbPollTimer = null;
            }
        }

        public bool Close()
        {
            return true;
        }

        public Task<byte[]> SendAndReceiveBytesAsync(byte[] bytes)
        {
            // Stays null when neither flag is set, so callers get a null task rather than a failed
            // one.
            Task<byte[]> sendResultAsync = null;

            // Use USB transport if present.  Only one interface
            // should ever be connected at a time.
            if (USBConnected)
            {
                sendResultAsync = UsbTransport.SendAndReceiveBytesAsync(bytes);
            }
            else if (BluetoothConnected)
            {
                sendResultAsync = BluetoothTransport.SendAndReceiveBytesAsync(bytes);
            }
            return sendResultAsync;
        }
      
        public event OnDisconnectedEvent OnDisconnected;

        private void OnEventArrived(object sender, EventArrivedEventArgs e)
        {
            _log.DebugFormat("{0}: OnEventArrived({1}, {2})", this, sender, e);
            // TargetInstance is a Win32_USBControllerDevice, and its Dependent property holds the
            // object path of the device that changed.
            ManagementBaseObject mbo = e.NewEvent["TargetInstance"] as ManagementBaseObject;
            if (mbo != null) {
                using (ManagementObject mo = new ManagementObject(mbo["Dependent"].ToString()))
                {
                    if (mo != null)
                    {
                        try
                        {
                            // Any device change triggers a full recheck, not only changes to the
                            // instrument.
                            object id = mo.GetPropertyValue("DeviceID");
                            if (id != null && id.ToString() != string.Empty)
                            {
                                // A USB device has been inserted, removed, or changed.
                                // Check connections to all interfaces for changes. 
                                HandleUSBEvent();
                            }
                        }
                        catch (ManagementException)
                        {
                           // Device removed, but DeviceId property is inaccessible.
                           HandleUSBEvent();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If the link is closed it is opened first, and an open link is queried on every call. For
        /// example, with isConnected false, Start returning true and the instrument replying in
        /// Boot mode, the result is true and BootMode becomes true. With no reply, the transport is
        /// stopped and the result is false.
        /// </summary>
        private bool HandleCommEvent(ITransport transport, bool isConnected)
        {
            _log.DebugFormat("HandleCommEvent({0}, {1})", transport, isConnected);
            if (!isConnected)
            {
                isConnected = transport.Start();
            }

            if (isConnected)
            {
                _log.DebugFormat("HandleCommEvent(): Connection detected, checking instrument");
                InstrumentInformationPayload iip = CommandsToInstrument.GetInstrumentInformation(transport);

                if (iip == null)
                {
                    _log.WarnFormat("HandleCommEvent(): No response from instrument");
                    transport.Stop();
                    isConnected = false;
                }
                else
                {
                    _log.DebugFormat("HandleCommEvent(): Instrument mode is {0}", iip.OperatingMode.EnumData);

                    // After Disconnected the link is closed, so the next event or tick opens it
                    // and asks again.
                    switch (iip.OperatingMode.EnumData)
                    {
                        case OperatingMode.Disconnected:
                            transport.Stop(); // don't interfere with TSIC306 firmware update
                            isConnected = false;
                            break;
                        case OperatingMode.Boot:
                            BootMode = true;
                            break;
                        default:
                            BootMode = false;
                            break;
                    }
                }
            }
            return isConnected;
        }

        private void HandleUSBEvent()
        {
            lock (_usbPollLock)
            {
                // The lock covers both the read and the write of USBConnected, so two concurrent
                // checks cannot interleave their results.
                USBConnected = HandleCommEvent(UsbTransport, USBConnected);
            }
        }

        /// <summary>
        /// Until a link is up, takes the port of the first discovered analyzer that has one.
        /// </summary>
        private void PollBluetooth()
        {
            if (!BluetoothConnected)
            {
                // The port is parsed from a name such as "COM7", which gives 7. Any stops at the
                // first name that parses, leaving port at that value.
                uint port = 0;
                if (!BluetoothTransport.EnumerateDevices().Any(device => uint.TryParse(device.Port.Replace("COM", ""), out port)))
                {
                    // When no enumerated device has a numeric COM port, no connection attempt is
                    // made on this tick.
                    return;
                }
                BluetoothTransport.Port = port;
            }
            // Once connected, enumeration is skipped and the existing link is only re-queried.
            HandleBluetoothEvent();
        }

        private void HandleBluetoothEvent()
        {
            // This runs without the lock; its only caller is the timer tick, and the timer is
            // stopped while the tick runs.
            BluetoothConnected = HandleCommEvent(BluetoothTransport, BluetoothConnected);
        }

  
        #region IDisposable Support
        /// <summary>
        /// Set after the first cleanup, so Dispose and the finalizer each run Stop at most once.
        /// </summary>
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// UsbTransport is disposed only on the Dispose path. Stop runs on both the Dispose and the
        /// finalizer paths, first, so no tick or event reaches a disposed transport.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                Stop();
                if (disposing)
                {
                    UsbTransport.Dispose();
                }

                disposedValue = true;
            }
        }

        ~TransportManager() {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // Cleanup has already run, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
