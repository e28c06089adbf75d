/*
 * Holds, for display, the state of a fixed number of instrument sensor slots (SENSOR_COUNT). Each
 * slot records its sensor type and its calibration status, date and source. For sensors calibrated
 * from a BSmart source, it also holds a dash-separated code read from the instrument. At
 * construction, InstalledSensorsViewModel creates its slot list and then queries the instrument
 * through CommandsToInstrument for each slot in order, storing raw enum and date values on each
 * InstalledSensorViewModel. SetLanguageStrings then turns those raw values into display strings,
 * so it must run after the values are read.
 */
using BrivaZa.Model;
using BrivaZa.View;
using Discovery;
using GalaSoft.MvvmLight;
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Data;

namespace BrivaZa.ViewModel
{
    /// <summary>
    /// One slot's state; the raw values (type, status, date, source) come from instrument data, and
    /// the matching string properties are filled separately by SetLanguageStrings.
    /// </summary>
    public class InstalledSensorViewModel : ViewModelBase
    {
        private PCA3_MeasureTypes m_sSensorType;
        private string m_sName;
        private CalibrationStatus m_Status;
        private string m_sStatusString;
        private DateTime m_sCalibrationDate;
        private string m_sCalibrationDateString;
        private PCA3_CalibrationSource m_sCalibrationSource;
        private string m_sCalibrationSourceString;
        private string m_sBSmartString;
        private bool m_bIsBSmart;
        /// <summary>
        /// IsBSmart is recomputed on every SensorType assignment and is true for every type except
        /// M_NONE, that is for every occupied slot.
        /// </summary>
        public PCA3_MeasureTypes SensorType { get { return m_sSensorType; } set { Set(ref m_sSensorType, value); IsBSmart = (PCA3_MeasureTypes.M_NONE != value); } }
        public string Name { get { return m_sName; } set { Set(ref m_sName, value); } }
        public CalibrationStatus Status { get { return m_Status; } set { Set(ref m_Status, value); } }
        public string StatusString { get { return m_sStatusString; } set { Set(ref m_sStatusString, value); } }
        public DateTime CalibrationDate { get { return m_sCalibrationDate; } set { Set(ref m_sCalibrationDate, value); } }
        public string CalibrationDateString { get { return m_sCalibrationDateString; } set { Set(ref m_sCalibrationDateString, value); } }
        public PCA3_CalibrationSource CalibrationSource { get { return m_sCalibrationSource; } set { Set(ref m_sCalibrationSource, value); } }
        public string CalibrationSourceString { get { return m_sCalibrationSourceString; } set { Set(ref m_sCalibrationSourceString, value); } }
        public string BSmartString { get { return m_sBSmartString; } set { Set(ref m_sBSmartString, value); } }
        public bool IsBSmart { get { return m_bIsBSmart; } protected set { Set(ref m_bIsBSmart, value); } }

        public InstalledSensorViewModel()
        {
            SensorType = PCA3_MeasureTypes.M_NONE;
            Name = "";
            Status = CalibrationStatus.MCS_UNCAL;
            StatusString = "";
            // DateTime.MinValue marks that there is no calibration date; SetLanguageStrings shows
            // it as an empty string.
            CalibrationDate = DateTime.MinValue;
            CalibrationDateString = "";
        }
    }

    public class InstalledSensorsViewModel : BrivaZaViewModelBase
    {
        /// <summary>
        /// Number of slots created and queried; slot i is read from instrument position i.
        /// </summary>
        public static int SENSOR_COUNT = 4;
        public ObservableCollection<InstalledSensorViewModel> Sensors { get; private set; }
        private string m_sInstalledSensorsLabel;
        public string InstalledSensorsLabel { get { return m_sInstalledSensorsLabel; } set { Set(ref m_sInstalledSensorsLabel, value); } }

        public InstalledSensorsViewModel(TransportManager transport)
            : base(transport)
        {
            Sensors = new ObservableCollection<InstalledSensorViewModel>();
            for(int i = 0; i < SENSOR_COUNT; i++)
            {
                Sensors.Add(new InstalledSensorViewModel());
            }
            // Called only after all slots exist, because it walks Sensors; with commands disabled,
            // the slots keep their empty defaults and no display strings are set.
            GetInfoFromInstrument();
        }

        /// <summary>
        /// Maps only the five sensor types that have a BSmart counterpart; any other type,
        /// including M_NONE, yields null, and then no BSmart string is fetched.
        /// </summary>
        private static PCA3_BSmartSensors? SensorTypeToBsmartType(PCA3_MeasureTypes sensorType)
        {
            PCA3_BSmartSensors? type = null;
            switch (sensorType)
            {
                case PCA3_MeasureTypes.M_COLO:
                    type = PCA3_BSmartSensors.BSS_COLO;
                    break;
                case PCA3_MeasureTypes.M_COHI:
                    type = PCA3_BSmartSensors.BSS_COHI;
                    break;
                case PCA3_MeasureTypes.M_NO:
                    type = PCA3_BSmartSensors.BSS_NO;
                    break;
                case PCA3_MeasureTypes.M_NO2:
                    type = PCA3_BSmartSensors.BSS_NO2;
                    break;
                case PCA3_MeasureTypes.M_SO2:
                    type = PCA3_BSmartSensors.BSS_SO2;
                    break;
            }
            return type;
        }

        protected override void GetInfoFromInstrument()
        {
            if (EnableCommands)
            {
                // Position index passed to the instrument; it advances once per slot, so the
                // collection order matches instrument positions 0 to SENSOR_COUNT-1.
                byte i = 0;
                foreach (InstalledSensorViewModel sensor in Sensors)
                {
                    sensor.SensorType = CommandsToInstrument.GetSensorInPosition(Transport, i);
                    // An empty slot gets reset defaults instead of keeping values from an earlier
                    // read.
                    if (PCA3_MeasureTypes.M_NONE == sensor.SensorType)
                    {
                        sensor.Status = CalibrationStatus.MCS_UNCAL;
                        sensor.CalibrationDate = DateTime.MinValue;
                        sensor.CalibrationSource = PCA3_CalibrationSource.CS_Unknown;
                        sensor.BSmartString = "";
                    }
                    else
                    {
                        PCA3MeasurementPayload measure = CommandsToInstrument.GetPCA3Measurement(Transport, sensor.SensorType);
                        // Status and source are plain casts of the payload's numeric fields, so an
                        // unrecognised number becomes an unnamed enum value rather than an error.
                        sensor.Status = (CalibrationStatus)measure.CalibStatus;
                        sensor.CalibrationDate = measure.CalibDate.Data.GetDateTime();
                        sensor.CalibrationSource = (PCA3_CalibrationSource)measure.CalibSource;
                        string bSmart = "";
                        if (PCA3_CalibrationSource.CS_BSmart == sensor.CalibrationSource)
                        {
                            PCA3_BSmartSensors? bSmartSensorType = SensorTypeToBsmartType(sensor.SensorType);
                            if (null != bSmartSensorType)
                            {
                                string rawString = CommandsToInstrument.GetBSmartString(Transport, bSmartSensorType.Value);
                                // Only strings longer than two characters with an even length are
                                // formatted; otherwise bSmart stays empty. E.g. "A1B2C3" becomes
                                // "A1-B2-C3", while "A1" or "A1B" give an empty string.
                                if (2 < rawString.Length && 0 == rawString.Length % 2)
                                {
                                    bSmart = rawString.Substring(0, 2);
                                    // The condition j + 1 < Length ensures that two characters are
                                    // available for each Substring.
                                    for (int j = 2; j + 1 < rawString.Length; j += 2)
                                    {
                                        bSmart += "-" + rawString.Substring(j, 2);
                                    }
                                }
                            }
                        }
                        // Assigned in every non-empty case, which clears any earlier code when the
                        // source is no longer BSmart or the string is unusable.
                        sensor.BSmartString = bSmart;
                    }
                    i += 1;
                }
                SetLanguageStrings();
            }
        }
        protected override void SetLanguageStrings()
        {
            // New converter instances are made on each call and invoked directly, with a null
            // parameter and culture, rather than through a binding.
            IValueConverter sensorTypeConverter = new PCA3_MeasureTypesToStringConverter();
            IValueConverter calibrationStateConverter = new CalibrationStateToStringConverter();
            IValueConverter calibrationSourceConverter = new CalibrationSourceToStringConverter();
            InstalledSensorsLabel = LocRM.GetString("InstalledSensorsLabel");
            foreach (InstalledSensorViewModel sensor in Sensors)
            {
                sensor.Name = (string)sensorTypeConverter.Convert(sensor.SensorType, typeof(string), null, null);
                sensor.StatusString = (string)calibrationStateConverter.Convert(sensor.Status, typeof(string), null, null);
                sensor.CalibrationSourceString = (string)calibrationSourceConverter.Convert(sensor.CalibrationSource, typeof(string), null, null);
                if (DateTime.MinValue == sensor.CalibrationDate)
                {
                    sensor.CalibrationDateString = "";
                }
                else
                {
                    // Formatted with the current culture's default date and time pattern.
                    sensor.CalibrationDateString = sensor.CalibrationDate.ToString();
                }
            }
        }
    }
}
