using BrivaZa.Model;
using Discovery;

namespace BrivaZa.ViewModel
{
    /// <summary>
    /// Configuration page: the instrument's units, NOx factor and O2 references, read when the
    /// instrument connects. The live data and report pages format their values with them.
    /// </summary>
    public class InstrumentConfigViewModel : BrivaZaViewModelBase
    {
        private PollutionUnits m_ePollutionUnits;
        private TemperatureUnits m_eTemperatureUnits;
        private PressureUnits m_ePressureUnits;
        /// <summary>
        /// Starts at 1 rather than 0 and keeps that value when commands are disabled.
        /// </summary>
        private float m_fNOxFactor = 1;
        private int m_nCOO2Reference;
        private int m_nNOxO2Reference;
        private int m_nSO2O2Reference;
        private string m_sPollutionUnitsLabel;
        private string m_sTemperatureUnitsLabel;
        private string m_sPressureUnitsLabel;
        private string m_sNOxFactorLabel;
        private string m_sCOO2ReferenceLabel;
        private string m_sNOxO2ReferenceLabel;
        private string m_sSO2O2ReferenceLabel;

        public PollutionUnits PollutionUnits { get { return m_ePollutionUnits; } set { Set(ref m_ePollutionUnits, value); } }
        public TemperatureUnits TemperatureUnits { get { return m_eTemperatureUnits; } set { Set(ref m_eTemperatureUnits, value); } }
        public PressureUnits PressureUnits { get { return m_ePressureUnits; } set { Set(ref m_ePressureUnits, value); } }
        public float NOxFactor { get { return m_fNOxFactor; } set { Set(ref m_fNOxFactor, value); } }
        public int COO2Reference { get { return m_nCOO2Reference; } set { Set(ref m_nCOO2Reference, value); } }
        public int NOxO2Reference { get { return m_nNOxO2Reference; } set { Set(ref m_nNOxO2Reference, value); } }
        public int SO2O2Reference { get { return m_nSO2O2Reference; } set { Set(ref m_nSO2O2Reference, value); } }

        public string PollutionUnitsLabel { get { return m_sPollutionUnitsLabel; } set { Set(ref m_sPollutionUnitsLabel, value); } }
        public string TemperatureUnitsLabel { get { return m_sTemperatureUnitsLabel; } set { Set(ref m_sTemperatureUnitsLabel, value); } }
        public string PressureUnitsLabel { get { return m_sPressureUnitsLabel; } set { Set(ref m_sPressureUnitsLabel, value); } }
        public string NOxFactorLabel { get { return m_sNOxFactorLabel; } set { Set(ref m_sNOxFactorLabel, value); } }
        public string COO2ReferenceLabel { get { return m_sCOO2ReferenceLabel; } set { Set(ref m_sCOO2ReferenceLabel, value); } }
        public string NOxO2ReferenceLabel { get { return m_sNOxO2ReferenceLabel; } set { Set(ref m_sNOxO2ReferenceLabel, value); } }
        public string SO2O2ReferenceLabel { get { return m_sSO2O2ReferenceLabel; } set { Set(ref m_sSO2O2ReferenceLabel, value); } }

        /// <summary>
        /// Values are read first and labels are set afterwards. The labels do not depend on the
        /// values, so they are set even when commands are disabled.
        /// </summary>
        public InstrumentConfigViewModel(TransportManager transport)
            : base(transport)
        {
            GetInfoFromInstrument();
            SetLanguageStrings();
        }

        protected override void GetInfoFromInstrument()
        {
            // When commands are disabled, every value keeps its field default. That is zero for
            // the enums and references, and 1 for the NOx factor.
            if (EnableCommands)
            {
                PollutionUnits = (PollutionUnits)(byte)CommandsToInstrument.GetPollutionUnit(Transport);
                TemperatureUnits = (TemperatureUnits)(byte)CommandsToInstrument.GetTemperatureUnit(Transport);
                PressureUnits = (PressureUnits)(byte)CommandsToInstrument.GetPressureUnit(Transport);
                NOxFactor = CommandsToInstrument.GetNOxFactor(Transport);
                // One getter serves all three pollutants, selected by the PollutantRefO2 argument.
                COO2Reference = CommandsToInstrument.GetO2Reference(Transport, PollutantRefO2.CO);
                NOxO2Reference = CommandsToInstrument.GetO2Reference(Transport, PollutantRefO2.NOx);
                SO2O2Reference = CommandsToInstrument.GetO2Reference(Transport, PollutantRefO2.SO2);
            }
        }

        protected override void SetLanguageStrings()
        {
            // The resource keys do not follow the property names, for example "TempUnitsString"
            // and "NOxString". A renamed property must keep its key.
            PollutionUnitsLabel = LocRM.GetString("PollutionUnitsString");
            TemperatureUnitsLabel = LocRM.GetString("TempUnitsString");
            PressureUnitsLabel = LocRM.GetString("PressureUnitsString");
            NOxFactorLabel = LocRM.GetString("NOxString");
            COO2ReferenceLabel = LocRM.GetString("COO2RefString");
            NOxO2ReferenceLabel = LocRM.GetString("NOxO2RefString");
            SO2O2ReferenceLabel = LocRM.GetString("SO2O2RefString");
        }
    }
}
