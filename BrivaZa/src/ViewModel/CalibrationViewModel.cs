/*
 * Supplies the view-model layer for an instrument reached through a TransportManager, and the
 * calibration-password page built on it. The base class watches the transport's property changes
 * and the messenger's language-change message. It keeps EnableCommands true only while a USB or
 * Bluetooth link is up outside boot mode and firmware update, and on a connect it asks the derived
 * class to pull data from the instrument and refresh its localized labels. CalibrationViewModel
 * reads the stored password on construction and on reconnect, and binds buttons that write a new
 * password or the value "0" back through CommandsToInstrument. Label text comes from one shared
 * resource table.
 */
using System.Linq;
using System.Text;
using System.Resources;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Discovery;
using BrivaZa.Model;


namespace BrivaZa.ViewModel
{
    /// <summary>
    /// dummy message sent to ViewModelLocator if language changes
    /// http://stackoverflow.com/questions/9280163/how-to-handle-a-tabcontrol-with-content-from-usercontrols-and-viemodellocator-su
    /// </summary>
    public class ChangeLanguageMessage
    {
        /// <summary>
        /// Carries no data; receiving the type alone makes each registered view model reload its
        /// strings.
        /// </summary>
        public ChangeLanguageMessage() { }
    }

    public class BrivaZaViewModelBase : ViewModelBase
    {
        /// <summary>
        /// One static table shared by all view models; GetString looks names up for the current UI
        /// culture and returns null for a missing name.
        /// </summary>
        protected static ResourceManager LocRM = new ResourceManager("BrivaZa.Resources.Strings", System.Reflection.Assembly.GetExecutingAssembly());
        /// <summary>
        /// Created once in a static initializer, where the declaring type is BrivaZaViewModelBase,
        /// so derived view models log under that one logger name.
        /// </summary>
        protected static readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        protected TransportManager Transport;

        // Enable commands if connected over USB or Bluetooth and not in boot mode
        private bool m_bEnable;
        public bool EnableCommands
        {
            get { return m_bEnable; }
            set
            {
                // Set raises PropertyChanged only when the value changes, so bound controls update
                // without extra calls.
                Set("EnableCommands", ref m_bEnable, value);
            }
        }

        public BrivaZaViewModelBase(TransportManager transport)
        {
            Transport = transport;
            // The handler reads connection state from Transport itself and uses the event
            // arguments only to see which property changed.
            Transport.PropertyChanged += Transport_PropertyChanged;
            // Sets the starting state directly, since no PropertyChanged event arrives for a link
            // that was already up before this view model existed.
            if ((Transport.USBConnected || Transport.BluetoothConnected) && !Transport.BootMode)
                EnableCommands = true;
            else
                EnableCommands = false;

            // start listening for messages to change language
            Messenger.Default.Register<ChangeLanguageMessage>(this, (action) => { SetLanguageStrings(); });

        }

        protected virtual void Transport_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _log.DebugFormat("{0}: Transport_PropertyChanged({1}, {2})", this, sender, e);
            // get info from instrument if device has connected or entered boot mode;
            // VM will not get notice of change to Boot until the new firmware is fully written.
            bool bConnected = Transport.USBConnected || Transport.BluetoothConnected;
            // Any of these three states disables commands whatever property changed, so this check
            // runs before the connect branch.
            if (Transport.FirmwareUpdate || Transport.BootMode || !bConnected)
            {
                EnableCommands = false;
            }
            else if (((e.PropertyName == "USBConnected") ||
                    (e.PropertyName == "BluetoothConnected") ||
                    (e.PropertyName == "FirmwareUpdate") ||
                    (e.PropertyName == "BootMode")) && bConnected)
            {
                // Reached only when one of the four link properties changed and the link is up;
                // other properties changing while connected leave EnableCommands and the data as
                // they are.
                _log.InfoFormat("Updating info for VM: {0}", this);
                EnableCommands = true;
                // Runs after EnableCommands is set, since CalibrationViewModel's override only
                // talks to the instrument when EnableCommands is true.
                GetInfoFromInstrument();
                // Labels are refreshed after each connect as well as on a ChangeLanguageMessage.
                SetLanguageStrings();
            }
        }

        /// <summary>
        /// GetInfoFromInstrument will be overridden by derived class, if needed
        /// </summary>
        protected virtual void GetInfoFromInstrument()
        {
        }

        /// <summary>
        /// SetLanguageStrings() will be overridden by derived classes.
        /// </summary>
        protected virtual void SetLanguageStrings()
        {
        }
    }

    public class CalibrationViewModel : BrivaZaViewModelBase
    {
        #region labels
        private string m_sCalibPassLabel;
        public string CalibPassLabel
        {
            get { return m_sCalibPassLabel; }
            set
            {
                Set(ref m_sCalibPassLabel, value);
            }
        }

        private string m_sSetPassLabel;
        public string SetPassLabel
        {
            get { return m_sSetPassLabel; }
            set
            {
                Set(ref m_sSetPassLabel, value);
            }
        }

        private string m_sDisablePassLabel;
        public string DisablePassLabel
        {
            get { return m_sDisablePassLabel; }
            set
            {
                Set(ref m_sDisablePassLabel, value);
            }
        }

        private string m_sCalibStatusLabel;
        public string CalibStatusLabel
        {
            get { return m_sCalibStatusLabel; }
            set
            {
                Set(ref m_sCalibStatusLabel, value);
            }
        }

        private string m_sCalibrateLabel;
        public string CalibrateLabel
        {
            get { return m_sCalibrateLabel; }
            set
            {
                Set(ref m_sCalibrateLabel, value);
            }
        }

        private string m_sSensorNameLabel;
        public string SensorNameLabel
        {
            get { return m_sSensorNameLabel; }
            set
            {
                Set(ref m_sSensorNameLabel, value);
            }
        }

        private string m_sSensorStatusLabel;
        public string SensorStatusLabel
        {
            get { return m_sSensorStatusLabel; }
            set
            {
                Set(ref m_sSensorStatusLabel, value);
            }
        }

        private string m_sSensorTypeLabel;
        public string SensorTypeLabel
        {
            get { return m_sSensorTypeLabel; }
            set
            {
                Set(ref m_sSensorTypeLabel, value);
            }
        }

        private string m_sSensorDateLabel;
        public string SensorDateLabel
        {
            get { return m_sSensorDateLabel; }
            set
            {
                Set(ref m_sSensorDateLabel, value);
            }
        }

        private string m_sSensorBSmartLabel;
        public string SensorBSmartLabel
        {
            get { return m_sSensorBSmartLabel; }
            set
            {
                Set(ref m_sSensorBSmartLabel, value);
            }
        }
        #endregion

        #region commands
        /// <summary>
        /// Set only inside the class or derived classes; the constructor assigns the commands
        /// before returning, so bindings find them.
        /// </summary>
        public ICommand Calibrate { get; protected set; }

        public ICommand SetPass { get; protected set; }

        public ICommand DisablePass { get; protected set; }
        #endregion

        private string m_sCalibPass;
        public string CalibPass
        {
            get { return m_sCalibPass; }
            set
            {
                Set(ref m_sCalibPass, value);
            }
        }

        #region ctor
        /// <summary>
        /// Gates the password commands together with EnableCommands; GetInfoFromInstrument sets it
        /// true even when it could not read, and the constructor calls that, so it is true once
        /// construction ends.
        /// </summary>
        bool ConnectDataInitialized;

        public CalibrationViewModel(TransportManager transport) : base(transport)
        {
            ConnectDataInitialized = false;

            ResetDefaults();

            // commands: 
            Calibrate = new RelayCommand(CalibrateSensors); // "Calibrate" button
            // "Set password" button
            SetPass = new RelayCommand(SetPassword, HasPassword);
            // "Disable password" button
            DisablePass = new RelayCommand(DisablePassword);

            // get password
            ResetDefaults();
            // Reads the password only if the base constructor found the link up, since
            // GetInfoFromInstrument checks EnableCommands.
            GetInfoFromInstrument();

            // Fills the labels once here; later changes arrive through a connect or a
            // ChangeLanguageMessage.
            SetLanguageStrings();
        }
        #endregion

        /// <summary>
        /// reset values to default
        /// </summary>
        private void ResetDefaults()
        {
        }

        private void CalibrateSensors()
        {
            if (EnableCommands && ConnectDataInitialized == true)
            {
            }
        }

        /// <summary>
        /// set password in EEPROM
        /// </summary>
        private void SetPassword()
        {
            if (EnableCommands && ConnectDataInitialized == true)
            {
                // The password goes out with a trailing NUL character: "1234" is sent as the five
                // characters "1234\0".
                string str = CalibPass + "\0";
                CommandsToInstrument.SetCalibPassword(Transport, str);
            }
        }

        /// <summary>
        /// Can-execute test for SetPass: a null or empty CalibPass disables the button; any other
        /// text, including "0", enables it.
        /// </summary>
        private bool HasPassword()
        {
            bool bResult = false;
            if (!string.IsNullOrEmpty(CalibPass))
            {
                bResult = true;
            }
            return bResult;
        }

        /// <summary>
        /// Disable password by writing a 0 to it (just once)
        /// </summary>
        private void DisablePassword()
        {
            if (EnableCommands && ConnectDataInitialized == true)
            {
                string pass = "0" + "\0";
                CommandsToInstrument.SetCalibPassword(Transport, pass);
                // The local copy is set to match what was just sent, which keeps HasPassword true
                // so Set password stays enabled.
                CalibPass = "0";
            }
        }

        /// <summary>
        /// Bring in data from instrument
        /// </summary>
        protected override void GetInfoFromInstrument()
        {
            // Without a link the stored password is not read and CalibPass keeps its previous
            // value.
            if (EnableCommands)
            {
                // get calibration password
                string pass = CommandsToInstrument.GetCalibPassword(Transport);
                CalibPass = pass;
            }
            // Set whether or not the read happened, so afterwards the password commands depend
            // only on EnableCommands.
            ConnectDataInitialized = true;
        }

        protected override void Transport_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Adds nothing to the base handling; connect-time reading still reaches this class's
            // GetInfoFromInstrument through the virtual call.
            base.Transport_PropertyChanged(sender, e);
        }

        #region Functions
        /// <summary>
        /// Update language text strings when language changes
        /// </summary>
        protected override void SetLanguageStrings()
        {
            CalibPassLabel = LocRM.GetString("CalibPassLabel");
            SetPassLabel = LocRM.GetString("SetPassLabel");
            DisablePassLabel = LocRM.GetString("DisablePassLabel");
            CalibStatusLabel = LocRM.GetString("CalibStatusLabel");
            CalibrateLabel = LocRM.GetString("CalibrateLabel");
            SensorNameLabel = LocRM.GetString("SensorNameLabel");
            // Two labels read resource names that differ from their property names, StatusTabLabel
            // here and DateLabel below.
            SensorStatusLabel = LocRM.GetString("StatusTabLabel");
            SensorTypeLabel = LocRM.GetString("SensorTypeLabel");
            SensorDateLabel = LocRM.GetString("DateLabel");
            SensorBSmartLabel = LocRM.GetString("SensorBSmartLabel");
        }
        #endregion
    }
}
