using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Timers;
using BrivaZa.Model;
using Discovery;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Versioning;

namespace BrivaZa.ViewModel
{
    /// <summary>
    /// Status page: connection state, run hours, serial number, versions, display language and
    /// instrument firmware update.
    /// </summary>
    public class StatusViewModel : BrivaZaViewModelBase
    {
        public enum ConnectionStatus
        {
            Unknown,
            Disconnected,
            Connected
        }

        private System.Timers.Timer m_clockTimer;
        private OpenFileDialogFactory m_readFileDialog;
        private BackgroundWorker bwSoftwareUpdate;

        #region COMMANDS

        /// <summary>
        /// Command for updating instrument software
        /// </summary>
        public System.Windows.Input.ICommand UpdateInstrument { get; protected set; }

        #endregion COMMANDS

        #region IMMUTABLES

        /// <summary>
        /// Default used when the saved language setting cannot be parsed as a Languages name.
        /// </summary>
        private Languages startLanguage = Languages.English;

        //string keys to lookup resource strings for each Language enum
        private Dictionary<Languages, string> cultureTable = new Dictionary<Languages, string>()
        {
            { Languages.English, "en-US" },
            { Languages.French, "fr" },
            { Languages.Spanish, "es" },
            { Languages.German, "de" },
            { Languages.Italian, "it" },
            { Languages.Danish, "da" },
            { Languages.Polish, "pl" },
            { Languages.Dutch, "nl" }
        };

        #endregion IMMUTABLES

        #region MUTABLES

        #region LABELS

        /// <summary>
        /// Label for time meter
        /// </summary>
        private string m_sTimeMeterLabel;

        /// <summary>
        /// Label for time meter
        /// </summary>
        public string TimeMeterLabel
        {
            get { return m_sTimeMeterLabel; }
            set { Set(ref m_sTimeMeterLabel, value); }
        }

        /// <summary>
        /// Label for instrument
        /// </summary>
        private string m_sInstrumentLabel;

        /// <summary>
        /// Label for instrument
        /// </summary>
        public string InstrumentLabel
        {
            get { return m_sInstrumentLabel; }
            set { Set(ref m_sInstrumentLabel, value); }
        }

        /// <summary>
        /// Label for sample pump
        /// </summary>
        private string m_sSamplePumpLabel;

        /// <summary>
        /// Label for sample pump
        /// </summary>
        public string SamplePumpLabel
        {
            get { return m_sSamplePumpLabel; }
            set { Set(ref m_sSamplePumpLabel, value); }
        }

        /// <summary>
        /// Label for purge pump
        /// </summary>
        private string m_sPurgePumpLabel;

        /// <summary>
        /// Label for purge pump
        /// </summary>
        public string PurgePumpLabel
        {
            get { return m_sPurgePumpLabel; }
            set { Set(ref m_sPurgePumpLabel, value); }
        }

        /// <summary>
        /// Label for connection status
        /// </summary>
        private string m_sConnectionStatusLabel;

        /// <summary>
        /// Label for connection status
        /// </summary>
        public string ConnectionStatusLabel
        {
            get { return m_sConnectionStatusLabel; }
            set { Set(ref m_sConnectionStatusLabel, value); }
        }

        /// <summary>
        /// Label for bluetooth
        /// </summary>
        private string m_sBluetoothLabel;

        /// <summary>
        /// Label for bluetooth
        /// </summary>
        public string BluetoothLabel
        {
            get { return m_sBluetoothLabel; }
            set { Set(ref m_sBluetoothLabel, value); }
        }

        /// <summary>
        /// Label for USB
        /// </summary>
        private string m_sUSBLabel;

        /// <summary>
        /// Label for USB
        /// </summary>
        public string USBLabel
        {
            get { return m_sUSBLabel; }
            set { Set(ref m_sUSBLabel, value); }
        }

        /// <summary>
        /// Label for serial number
        /// </summary>
        private string m_sSerialNumberLabel;

        /// <summary>
        /// Label for serial number
        /// </summary>
        public string SerialNumberLabel
        {
            get { return m_sSerialNumberLabel; }
            set { Set(ref m_sSerialNumberLabel, value); }
        }

        /// <summary>
        /// Label for sensor info
        /// </summary>
        private string m_sSensorInfoLabel;

        /// <summary>
        /// Label for sensor info
        /// </summary>
        public string SensorInfoLabel
        {
            get { return m_sSensorInfoLabel; }
            set { Set(ref m_sSensorInfoLabel, value); }
        }

        /// <summary>
        /// Label for version info
        /// </summary>
        private string m_sVersionInfoLabel;

        /// <summary>
        /// Label for version info
        /// </summary>
        public string VersionInfoLabel
        {
            get { return m_sVersionInfoLabel; }
            set { Set(ref m_sVersionInfoLabel, value); }
        }

        /// <summary>
        /// Label for software version
        /// </summary>
        private string m_sSoftwareVersionLabel;

        /// <summary>
        /// Label for software version
        /// </summary>
        public string SoftwareVersionLabel
        {
            get { return m_sSoftwareVersionLabel; }
            set { Set(ref m_sSoftwareVersionLabel, value); }
        }

        /// <summary>
        /// Label for firmware version
        /// </summary>
        private string m_sFirmwareVersionLabel;

        /// <summary>
        /// Label for firmware version
        /// </summary>
        public string FirmwareVersionLabel
        {
            get { return m_sFirmwareVersionLabel; }
            set { Set(ref m_sFirmwareVersionLabel, value); }
        }

        /// <summary>
        /// Label for updating an instrument
        /// </summary>
        private string m_sUpdateInstrumentLabel;

        /// <summary>
        /// Label for updating an instrument
        /// </summary>
        public string UpdateInstrumentLabel
        {
            get { return m_sUpdateInstrumentLabel; }
            set { Set(ref m_sUpdateInstrumentLabel, value); }
        }

        /// <summary>
        /// Label for updating an instrument
        /// </summary>
        private string m_sUpdateInstrumentTip;

        /// <summary>
        /// Label for updating an instrument
        /// </summary>
        public string UpdateInstrumentTip
        {
            get { return m_sUpdateInstrumentTip; }
            set { Set(ref m_sUpdateInstrumentTip, value); }
        }

        /// <summary>
        /// Label for language
        /// </summary>
        private string m_sLanguageLabel;

        /// <summary>
        /// Label for language
        /// </summary>
        public string LanguageLabel
        {
            get { return m_sLanguageLabel; }
            set { Set(ref m_sLanguageLabel, value); }
        }

        /// <summary>
        /// Copyright
        /// </summary>
        private string m_sCopyright;

        /// <summary>
        /// Copyright
        /// </summary>
        public string Copyright
        {
            get { return m_sCopyright; }
            set { Set(ref m_sCopyright, value); }
        }

        #endregion LABELS

        /// <summary>
        /// Language options
        /// </summary>
        public List<string> LanguageChoices { get; set; }

        /// <summary>
        /// Language used in display
        /// </summary>
        public string SelectedLanguage
        {
            get
            {
                return Properties.Settings.Default.Language;
            }
            set
            {
                // The guard stops a rebinding of the same value from saving settings again and
                // re-sending the language message.
                if (SelectedLanguage != value)
                {
                    // The choice is saved to user settings first, so the getter and ChangeLanguage
                    // both read the new value.
                    Properties.Settings.Default.Language = value;
                    Properties.Settings.Default.Save();
                    RaisePropertyChanged("SelectedLanguage");
                    ChangeLanguage();
                }
            }
        }

        /// <summary>
        /// String of formatted time in instrument
        /// </summary>
        private string m_sInstrumentTime;

        /// <summary>
        /// String of formatted time in instrument
        /// </summary>
        public string InstrumentTime
        {
            get { return m_sInstrumentTime; }
            set { Set(ref m_sInstrumentTime, value); }
        }

        /// <summary>
        /// String of formatted time in instrument
        /// </summary>
        private string m_sPurgePumpTime;

        /// <summary>
        /// String of formatted time in instrument
        /// </summary>
        public string PurgePumpTime
        {
            get { return m_sPurgePumpTime; }
            set { Set(ref m_sPurgePumpTime, value); }
        }

        /// <summary>
        /// String of formatted time in instrument
        /// </summary>
        private string m_sSamplePumpTime;

        /// <summary>
        /// String of formatted time in instrument
        /// </summary>
        public string SamplePumpTime
        {
            get { return m_sSamplePumpTime; }
            set { Set(ref m_sSamplePumpTime, value); }
        }

        /// <summary>
        /// Bluetooth connection status
        /// </summary>
        private ConnectionStatus m_bluetoothStatus;

        /// <summary>
        /// Bluetooth connection status
        /// </summary>
        public ConnectionStatus BluetoothStatus
        {
            get { return m_bluetoothStatus; }
            set { Set(ref m_bluetoothStatus, value); }
        }

        /// <summary>
        /// String version of Bluetooth connection status
        /// </summary>
        private string m_sBluetoothStatusString;

        /// <summary>
        /// String version of Bluetooth connection status
        /// </summary>
        public string BluetoothStatusString
        {
            get { return m_sBluetoothStatusString; }
            set { Set(ref m_sBluetoothStatusString, value); }
        }

        /// <summary>
        /// USB connection status
        /// </summary>
        private ConnectionStatus m_USBStatus;

        /// <summary>
        /// USB connection status
        /// </summary>
        public ConnectionStatus USBStatus
        {
            get { return m_USBStatus; }
            set { Set(ref m_USBStatus, value); }
        }

        /// <summary>
        /// String version of USB connection status
        /// </summary>
        private string m_sUSBStatusString;

        /// <summary>
        /// String version of USB connection status
        /// </summary>
        public string USBStatusString
        {
            get { return m_sUSBStatusString; }
            set { Set(ref m_sUSBStatusString, value); }
        }

        /// <summary>
        /// Discovery's Version
        /// </summary>
        private string m_sDiscoveryVersion;

        /// <summary>
        /// Discovery's Version
        /// </summary>
        public string DiscoveryVersion
        {
            get { return m_sDiscoveryVersion; }
            set { Set(ref m_sDiscoveryVersion, value); }
        }

        /// <summary>
        /// Instrument's Version
        /// </summary>
        private string m_sInstrumentVersion;

        /// <summary>
        /// Instrument's Version
        /// </summary>
        public string InstrumentVersion
        {
            get { return m_sInstrumentVersion; }
            set { Set(ref m_sInstrumentVersion, value); }
        }

        /// <summary>
        /// Serial Number of Instrument
        /// </summary>
        private string m_sSerialNumber;

        /// <summary>
        /// Serial Number of Instrument
        /// </summary>
        public string SerialNumber
        {
            get { return m_sSerialNumber; }
            set { Set(ref m_sSerialNumber, value); }
        }

        private string m_sUpdateStatus;

        /// <summary>
        /// String of current update status, this is should be bound to GUI and
        /// updated here
        /// </summary>
        public string UpdateStatus
        {
            get { return m_sUpdateStatus; }
            private set { Set(ref m_sUpdateStatus, value); }
        }

        /// <summary>
        /// Tag for localization string
        /// </summary>
        private string m_sUpdateStatusTag;

        /// <summary>
        /// Tag for localization string
        /// </summary>
        public string UpdateStatusTag
        {
            get { return m_sUpdateStatusTag; }
            private set
            {
                Set(ref m_sUpdateStatusTag, value);
                // An empty tag clears the text instead of making a resource lookup with an empty
                // key.
                if (String.IsNullOrEmpty(value))
                {
                    UpdateStatus = "";
                }
                else
                {
                    UpdateStatus = LocRM.GetString(UpdateStatusTag);
                }
            }
        }

        /// <summary>
        /// Current progress of update process
        /// </summary>
        private double m_fUpdateProgress;

        /// <summary>
        /// Current progress of update process
        /// </summary>
        public double UpdateProgress
        {
            get { return m_fUpdateProgress; }
            set { Set(ref m_fUpdateProgress, value); }
        }

        /// <summary>
        /// Enables updating (when correct conditions are met)
        /// </summary>
        private bool m_bEnableUpdate;

        /// <summary>
        /// Enables updating (when correct conditions are met)
        /// </summary>
        public bool EnableUpdate
        {
            get { return m_bEnableUpdate; }
            set { Set(ref m_bEnableUpdate, value); }
        }

        #endregion MUTABLES

        /// <summary>
        /// Constructor
        /// </summary>
        public StatusViewModel(TransportManager transport)
            : base(transport)
        {
            // Connections are read before the timer and commands are set up, so the first display
            // already shows USB/Bluetooth state and update enablement.
            UpdateConnections();

            //set up time meter display to update
            m_clockTimer = new System.Timers.Timer(30000);
            // Elapsed fires on a thread-pool thread, not the UI thread, and every 30000 ms (30 s).
            m_clockTimer.Elapsed += OnTimerTick;
            m_clockTimer.Start();

            // The choices are the enum names, e.g. "English" or "French", which ChangeLanguage parses back
            // with Enum.TryParse.
            LanguageChoices = Enum.GetNames(typeof(Languages)).ToList<string>();

            DiscoveryVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // This starts the status empty, so the completion handler does not treat the first run
            // as a finished update.
            UpdateStatusTag = "";

            GetInfoFromInstrument();

            m_readFileDialog = new OpenFileDialogFactory();

            UpdateInstrument = new RelayCommand<object>(SendUpdateInstrumentCommand);

            //background worker for communications back to instrument
            bwSoftwareUpdate = new BackgroundWorker();
            bwSoftwareUpdate.WorkerReportsProgress = true;
            bwSoftwareUpdate.DoWork += bwSoftwareUpdate_DoWork;
            bwSoftwareUpdate.RunWorkerCompleted += bwSoftwareUpdate_RunWorkerCompleted;
            bwSoftwareUpdate.ProgressChanged += bwSoftwareUpdate_ProgressChanged;

            // This runs last, so the language message goes out only after every field the handlers
            // may read has been set.
            ChangeLanguage();
        }

        /// <summary>
        /// Change the GUI language
        /// </summary>
        private void ChangeLanguage()
        {
            //get language choice from RWs
            Languages lang = startLanguage;
            // If parsing fails, culture stays unchanged and no message is sent; startLanguage is
            // used only as the out value.
            if (Enum.TryParse(SelectedLanguage, out lang))
            {
                //convert language enum to culture
                CultureInfo culture = CultureInfo.CreateSpecificCulture(cultureTable[lang]);

                //set thread's culture to this
                Thread.CurrentThread.CurrentCulture = culture;
                // The UI culture decides which resource set LocRM reads; CurrentCulture decides
                // number and date formatting.
                Thread.CurrentThread.CurrentUICulture = culture;
                // Threads that set no culture of their own, such as the timer's and the update
                // worker's, take these.
                CultureInfo.DefaultThreadCurrentCulture = culture;
                CultureInfo.DefaultThreadCurrentUICulture = culture;

                //notify that culture has changed
                ChangeLanguageMessage message = new ChangeLanguageMessage();
                // Listeners react to this message, for example by calling SetLanguageStrings, so
                // the labels are redrawn in the new culture.
                Messenger.Default.Send(message);
            }
        }

        #region TRANSPORT MANAGER

        private void UpdateConnections()
        {
            UpdateUSBConnection();
            UpdateBTConnection();

            // With neither link up, the instrument cannot be queried, so both fields show "NA" and
            // the query is skipped.
            if (!Transport.BluetoothConnected &&
                !Transport.USBConnected)
            {
                SerialNumber = "NA";
                InstrumentVersion = "NA";
                return;
            }

            string vers = CommandsToInstrument.GetInstrumentVersion(Transport);
            // An empty reply leaves the previous InstrumentVersion shown rather than blanking it.
            if (!String.IsNullOrEmpty(vers))
            {
                // Boot mode is added to the version text so the user can see the instrument is not
                // running its application.
                if (Transport.BootMode)
                {
                    vers += " (" + LocRM.GetString("BootString") + ")";
                }

                InstrumentVersion = vers;
            }
        }

        private void UpdateUSBConnection()
        {
            if (Transport.USBConnected)
            {
                USBStatus = ConnectionStatus.Connected;
                USBStatusString = LocRM.GetString("ConnectionStatusConnected");
                // While a firmware update runs, reconnect events must not re-enable the update
                // command.
                if (!Transport.FirmwareUpdate)
                {
                    EnableUpdate = true;
                }
            }
            else
            {
                USBStatus = ConnectionStatus.Disconnected;
                USBStatusString = LocRM.GetString("ConnectionStatusDisconnected");
                // Unplugging USB disables updates, since flashing uses only the USB transport.
                EnableUpdate = false; //lock firmware prog. if disconn
            }
        }

        private void UpdateBTConnection()
        {
            if (Transport.BluetoothConnected)
            {
                BluetoothStatus = ConnectionStatus.Connected;
                BluetoothStatusString = LocRM.GetString("ConnectionStatusConnected");
            }
            else
            {
                BluetoothStatus = ConnectionStatus.Disconnected;
                BluetoothStatusString = LocRM.GetString("ConnectionStatusDisconnected");
            }
        }

        private void SendUpdateInstrumentCommand(object arg)
        {
            // A second press while the worker is busy is ignored; RunWorkerAsync would throw if
            // called while busy.
            if (!bwSoftwareUpdate.IsBusy)
            {
                // This is set before the worker starts, so connection events during flashing do
                // not re-enable updating.
                Transport.FirmwareUpdate = true;
                UpdateStatusTag = "";
                bwSoftwareUpdate.RunWorkerAsync(arg);
            }
        }

        private void bwSoftwareUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            // If EnableUpdate is false, e.Result stays null and the completion handler shows no
            // error.
            if (EnableUpdate)
            {
                //select package file
                FlashingResponseCode frc;
                ModelClass mc;

                string path;

                //optional, use this input to skip file dialog (primarily for testing)
                if (e.Argument != null &&
                    e.Argument is string)
                {
                    path = e.Argument as string;
                }
                else
                {
                    // Runs on the worker thread, so the dialog factory must be able to show a
                    // dialog from a non-UI thread.
                    m_readFileDialog.CreateNewDialog("PKG (*.pkg)|*.pkg");
                    path = m_readFileDialog.GetFilePath();
                }

                // A cancelled or empty selection ends the job with no result and without stopping
                // the transport.
                if (!String.IsNullOrEmpty(path))
                {
                    _log.Info("Initiating firmware update");

                    //only stop commands thread, otherwise firmware update gets killed
                    Transport.Stop();

                    //wrap in feedback to UI for status returns
                    try
                    {
                        if (!CommandsToInstrument.FlashApplication(Transport.UsbTransport, path, ref bwSoftwareUpdate, out frc, out mc))
                        {
                            string msg = "";
                            switch (frc)
                            {
                                case FlashingResponseCode.BadSize:
                                case FlashingResponseCode.InvalidPackage:
                                    msg = LocRM.GetString("PackageCorruptUnableToUpdateInstrumentString");
                                    break;
                                case FlashingResponseCode.InternalError:
                                case FlashingResponseCode.EraseFailed:
                                    msg = LocRM.GetString("ProgrammingInterruptedRestartInstrumentString");
                                    break;
                                case FlashingResponseCode.IncompatiblePkg:
                                    msg = LocRM.GetString("ProgrammingFailedPackageFileNotMeantForInstrumentString");
                                    break;
                                case FlashingResponseCode.IncompatibleCPU:
                                    msg = LocRM.GetString("PackageFileIncompatibleWithThisInstrumentString");
                                    break;
                                case FlashingResponseCode.CommFailed:
                                    msg = LocRM.GetString("CommunicationFailedProgrammingFailedString");
                                    break;
                                case FlashingResponseCode.ModeChangeFailed:
                                    msg = LocRM.GetString("InstrumentCannotBeProgrammedString");
                                    break;
                                case FlashingResponseCode.Failure:
                                    msg = LocRM.GetString("InstrumentFailedToProgramProperlyString");
                                    break;
                                case FlashingResponseCode.CannotProgram:
                                case FlashingResponseCode.Invalid:
                                default:
                                    msg = LocRM.GetString("ProgrammingFailedUnexpectantlyString");
                                    break;
                            }
                            // The numeric code is appended so that causes sharing one message can
                            // still be told apart, e.g. "...\nCode: 7".
                            e.Result = msg + "\nCode: " + (int)frc;
                            _log.WarnFormat("Firmware update fail: {0}", (int)frc);
                        }
                        else
                        {
                            e.Result = null;

                            _log.Info("Firmware update success");
                        }
                    }
                    finally
                    {
                        // The transport restarts on success, on failure and on an exception,
                        // which reaches the completion handler as e.Error.
                        Transport.Start();
                    }
                }
                else
                {
                    e.Result = null;
                }
            }
        }

        private void bwSoftwareUpdate_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState must be a CommandType. Any other non-null object throws an invalid cast
            // here, and a null throws a null reference.
            if ((CommandType)e.UserState == CommandType.ProgWrite)
            {
                UpdateStatusTag = "ProgrammingString";
            }
            else if ((CommandType)e.UserState == CommandType.ProgVerify)
            {
                UpdateStatusTag = "VerifyingString";
            }

            // ProgressPercentage is passed on unchanged, so the sender must report values from 0
            // to 100.
            UpdateProgress = e.ProgressPercentage;
        }

        private void bwSoftwareUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Progress resets and the update flag clears before the result is read, so a later
            // reconnect can enable updating again.
            UpdateProgress = 0;
            Transport.FirmwareUpdate = false;

            // The outcome is shown when progress set a status or the update failed. A run that
            // never reported progress and did not fail, such as a cancelled dialog, ends silently.
            // An exception or a string result is an error message from DoWork; success leaves the
            // result null. e.Result is read only when DoWork did not throw, as it rethrows e.Error.
            bool failed = e.Error != null || e.Result is String;
            if (!String.IsNullOrEmpty(UpdateStatus) || failed)
            {
                if (failed)
                {
                    UpdateStatusTag = "ErrorUpdateInstrumentString";
                    // The localized error message is used as the dialog caption, and the detailed
                    // message with its code as the body.
                    System.Windows.MessageBox.Show(e.Error != null ? e.Error.Message : (String)e.Result, UpdateStatus);
                }
                else
                {
                    UpdateStatusTag = "UpdateCompleteString";
                }
            }
        }

        #endregion TRANSPORT MANAGER

        /// <summary>
        /// Timer tick for time meter update
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTimerTick(object sender, ElapsedEventArgs e)
        {
            // The timer is stopped during the instrument queries so a slow reply cannot overlap
            // the next tick; ticks are skipped while commands are disabled.
            if (EnableCommands)
            {
                m_clockTimer.Stop();
                UpdateTimeMeterDisplay();
                m_clockTimer.Start();
            }
        }

        /// <summary>
        /// Write the time meter display
        /// </summary>
        private void UpdateTimeMeterDisplay()
        {
            // Each meter value gets a localized hours suffix, e.g. "120" becomes "120 Hours" in
            // English.
            string hourStr = " " + LocRM.GetString("Hours");
            InstrumentTime = CommandsToInstrument.GetTimeMeter(
                Transport, TimeMeterTypes.On) +
                hourStr;
            PurgePumpTime = CommandsToInstrument.GetTimeMeter(
                Transport, TimeMeterTypes.PurgePump) +
                hourStr;
            SamplePumpTime = CommandsToInstrument.GetTimeMeter(
                Transport, TimeMeterTypes.SamplePump) +
                hourStr;
        }

        /// <summary>
        /// Update the monitor label and enabled status if detector/data type changes
        /// </summary>
        protected override void Transport_PropertyChanged(object sender,
            PropertyChangedEventArgs e)
        {
            // Connection state is refreshed before the base handler runs, on every transport
            // property change.
            UpdateConnections();

            base.Transport_PropertyChanged(sender, e);
        }

        /// <summary>
        /// Populate display
        /// </summary>
        protected override void GetInfoFromInstrument()
        {
            if (EnableCommands)
            {
                UpdateTimeMeterDisplay();

                SerialNumber = CommandsToInstrument.GetSerialNumber(Transport);
            }
        }

        /// <summary>
        /// Set/update the display and Iinternal strings to display based on current language set
        /// </summary>
        protected override void SetLanguageStrings()
        {
            TimeMeterLabel = LocRM.GetString("TimeMeterLabel");
            InstrumentLabel = LocRM.GetString("InstrumentLabel");
            SamplePumpLabel = LocRM.GetString("SamplePumpLabel");
            PurgePumpLabel = LocRM.GetString("PurgePumpLabel");
            ConnectionStatusLabel = LocRM.GetString("ConnectionStatusLabel");
            BluetoothLabel = LocRM.GetString("BluetoothLabel");
            USBLabel = LocRM.GetString("USBLabel");
            SerialNumberLabel = LocRM.GetString("SerialNumberLabel");
            SensorInfoLabel = LocRM.GetString("SensorInfoLabel");
            VersionInfoLabel = LocRM.GetString("VersionInfoLabel");
            SoftwareVersionLabel = LocRM.GetString("SoftwareVersionLabel");
            FirmwareVersionLabel = LocRM.GetString("FirmwareVersionLabel");
            UpdateInstrumentLabel = LocRM.GetString("UpdateInstrumentLabel");
            UpdateInstrumentTip = LocRM.GetString("UpdateInstrumentTip");
            LanguageLabel = LocRM.GetString("LanguageLabel");
            Copyright = LocRM.GetString("Copyright");

            // UpdateStatus is re-read under the new culture. An empty tag is passed straight to
            // the lookup here, unlike in the UpdateStatusTag setter.
            UpdateStatus = LocRM.GetString(UpdateStatusTag);

            // Status strings are rebuilt from the enum state, because the stored strings keep the
            // old language.
            if (USBStatus == ConnectionStatus.Connected)
            {
                USBStatusString = LocRM.GetString("ConnectionStatusConnected");
            }
            else if (USBStatus == ConnectionStatus.Disconnected)
            {
                USBStatusString = LocRM.GetString("ConnectionStatusDisconnected");
            }
            else
            {
                USBStatusString = LocRM.GetString("ConnectionStatusUnknown");
            }

            if (BluetoothStatus == ConnectionStatus.Connected)
            {
                BluetoothStatusString = LocRM.GetString("ConnectionStatusConnected");
            }
            else if (BluetoothStatus == ConnectionStatus.Disconnected)
            {
                BluetoothStatusString = LocRM.GetString("ConnectionStatusDisconnected");
            }
            else
            {
                BluetoothStatusString = LocRM.GetString("ConnectionStatusUnknown");
            }
        }
    }
}
