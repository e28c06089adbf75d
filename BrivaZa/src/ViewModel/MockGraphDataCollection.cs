/*
 * Fills the inherited graph list with display text for fixed combustion readings so graphs can be
 * shown without a connected instrument. The base constructor runs first, and then each GraphData
 * entry gets a last value of 0 and a string formatted from the same PCA400DerivedValues sample, in
 * parts per million, Fahrenheit and kilopascals.
 */
using System.Windows;
using OxyPlot;
using OxyPlot.Series;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;

using Discovery;
using BrivaZa.Model;

namespace BrivaZa.ViewModel
{
    /// <summary>
    /// Set up mock data for testing without a connected instrument
    /// </summary>
    class MockGraphDataCollection : GraphDataCollection
    {
        /// <summary>
        /// One sample of readings held for the lifetime of the object; each entry's text picks its
        /// own field from it through its Parameter.
        /// </summary>
        private PCA400DerivedValues _dv;

        public MockGraphDataCollection()
        {
            _dv = new PCA400DerivedValues()
            {
                AirFromTComp = 1,
                JalnolixEquations = true,
                BoilerTemp = 200f,
                CO = 50f,
                CombustEqnOutputs = new PCA3CombustEqnOutput
                {
                    Zaltero = new PCA3CombustEqnOutput.PCA3ZalteroCombustEqnOutput
                    {
                        CO2 = 20f,
                        EA = 19f,
                        Eff = 18f
                    },
                    status = 0
                },
                COO2Ref = 1,
                CO_O2 = 2f,
                DeltaT = 8f,
                DeltaTType = 1,
                DilutionOn = 1,
                EstimateNOx = 1,
                FlowRate = 300f,
                FuelIndex = 1,
                InstrumentType = 7,
                MeasurementMode = MeasurementType.Combustion,
                NO = 51f,
                NO2 = 52f,
                NO2_O2 = 3f,
                NOTemp = 32f,
                NOxO2Ref = 4,
                NOX_O2 = 5f,
                NO_O2 = 6f,
                O2 = 13.2f,
                OilDerivative = 1,
                Pressure = 1.5f,
                PressureType = 2,
                SmokeAverage = 3,
                SO2 = 57f,
                SO2O2Ref = 7,
                SO2_O2 = 8f,
                Tair = 71f,
                Tstack = 512f,
                VBatt = 3.3f
            };
            // x is never changed in the loop, so every entry's numeric last value is 0 while its
            // text shows the sample reading.
            double x = 0;
            foreach (GraphData d in GraphList)
            {
                d.LastValue = x;
                d.LastValueString = DerivedValuesHelper.FormatDerivedValue(_dv,
                    d.Parameter,
                    PollutionUnits.PartsPerMillion,
                    TemperatureUnits.Fahrenheit,
                    1f,
                    PressureUnits.KiloPascals);
            }
        }
    }
}
