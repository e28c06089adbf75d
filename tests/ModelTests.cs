/*
 * Tests the model layer without an instrument. It covers derived gas readings formatted in each
 * pollution unit and with each reading status, the NOx sum under a comma-decimal culture, CSV and
 * custom fuel files written and read back, and the translated string resources. Each formatting
 * test starts from the fixed readings built by Values and changes only what its case needs.
 */
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading;
using BrivaZa.Model;
using Discovery;
using Xunit;

namespace Tests
{
    public class ModelTests
    {
        private static PCA400DerivedValues Values()
        {
            var fuel = new Fuel_Sieg(0.66f, 0.009f, 11.7f, 0.001f, 0.0005f, 0f, 0f, "Gas").CustomFuelDataToPacket();
            // CO 56, and NO 13.2 plus NO2 5.1, drive the expected strings below; Tstack is 212
            // with O2 at 0.
            return new PCA400DerivedValues { O2 = 0f, CO = 56f, NO = 13.2f, NO2 = 5.1f, Tstack = 212f, FuelCoef = fuel };
        }

        private static string Format(PCA400DerivedValues dv, string name, PollutionUnits units)
        {
            return DerivedValuesHelper.FormatDerivedValue(dv, name, units, TemperatureUnits.Celsius);
        }

        [Fact]
        public void DerivedValueIsFormattedInEachPollutionUnit()
        {
            var dv = Values();

            Assert.Equal("56", Format(dv, DerivedValuesHelper.CO, PollutionUnits.PartsPerMillion));
            Assert.Equal("70", Format(dv, DerivedValuesHelper.CO, PollutionUnits.MilligramsPerCubicMeter));
            Assert.Equal("1.57", Format(dv, DerivedValuesHelper.CO, PollutionUnits.PoundsPerMegaBTU));
            Assert.Equal("1", Format(dv, DerivedValuesHelper.CO, PollutionUnits.GramsPerGigaJoule));
            // Tstack of 212 comes out as 100 when Celsius is asked, as (212 - 32) × 5 / 9 gives,
            // and the pollution unit does not change it.
            Assert.Equal("100", Format(dv, DerivedValuesHelper.TStack, PollutionUnits.PartsPerMillion));
        }

        [Fact]
        public void StatusesShowTheirMarkers()
        {
            var dv = Values();
            dv.Status.COStatus = ReadingStatus.RS_BAD;
            dv.Status.NOStatus = ReadingStatus.RS_OVERRANGE;
            dv.Status.SO2Status = ReadingStatus.RS_CANT_CALC;
            dv.Status.TstackStatus = ReadingStatus.RS_UNKNOWN;

            Assert.Equal("***", Format(dv, DerivedValuesHelper.CO, PollutionUnits.PartsPerMillion));
            Assert.Equal("XXX", Format(dv, DerivedValuesHelper.NO, PollutionUnits.PartsPerMillion));
            Assert.Equal("---", Format(dv, DerivedValuesHelper.SO2, PollutionUnits.PartsPerMillion));
            Assert.Equal("???", Format(dv, DerivedValuesHelper.TStack, PollutionUnits.PartsPerMillion));
        }

        [Fact]
        public void PerEnergyUnitCannotBeCalculatedAboveTheCombustionO2()
        {
            var dv = Values();
            // At 19 percent O2 a per-energy value cannot be computed and shows the can't-calculate
            // marker, while the ppm value is unaffected.
            dv.O2 = 19f;

            Assert.Equal("---", Format(dv, DerivedValuesHelper.CO, PollutionUnits.PoundsPerMegaBTU));
            Assert.Equal("56", Format(dv, DerivedValuesHelper.CO, PollutionUnits.PartsPerMillion));
        }

        [Fact]
        public void NOxSumsTheFormattedGasesWhateverTheCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // German culture uses a comma decimal separator; the sum 13.2 + 5.1 must still read
            // 18.3.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal("18.3", Format(Values(), DerivedValuesHelper.NOx, PollutionUnits.PartsPerMillion));
            }
            finally
            {
                // Restored in finally so a failing assertion does not leave the culture changed
                // for later tests on this thread.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CsvFileReadsBack()
        {
            var path = Path.GetTempFileName();
            // Fields with a quote, an empty value, the culture's list separator, a line break and
            // a trailing empty value each test the writer's quoting against what the reader
            // accepts.
            var row = new CsvRow { "O2", "4.5", "say \"hi\"", "", "a" + CultureInfo.CurrentCulture.TextInfo.ListSeparator + "b", "two" + System.Environment.NewLine + "lines", "" };
            var rows = new[] { row, new CsvRow { "" }, new CsvRow { "end" } };
            using (var writer = new CsvFileWriter(File.Create(path)))
            {
                foreach (var written in rows)
                {
                    writer.WriteRow(written);
                }
            }
            using (var reader = new CsvFileReader(path))
            {
                foreach (var written in rows)
                {
                    var read = new CsvRow();
                    Assert.True(reader.ReadRow(read));
                    Assert.Equal(written, read);
                }
                // After the three rows the reader reports the end.
                Assert.False(reader.ReadRow(new CsvRow()));
            }
        }

        [Fact]
        public void CustomFuelFileReadsBack()
        {
            var path = Path.GetTempFileName();
            var fuel = new Fuel_Zaltero(1, 2, 3, 4, 5, 6, 7, 10, 11, 12, 0.5f, 0.25f, "Biogas").CustomFuelDataToPacket();

            Assert.True(CustomFuelFile.WriteCustomFuelFile(path, fuel));
            var read = CustomFuelFile.ReadCustomFuelFile(path);

            Assert.True(read.Jalnolix);
            Assert.Equal(new Fuel_Zaltero(fuel).CoefficientsToArray(), new Fuel_Zaltero(read).CoefficientsToArray());
            // The name may carry trailing NUL characters, which are trimmed before comparing.
            Assert.Equal("Biogas", ((string)new Fuel_Zaltero(read).FuelName).TrimEnd((char)0));
        }

        [Fact]
        public void EachOfferedLanguageHoldsEveryLabel()
        {
            var strings = new ResourceManager("BrivaZa.Resources.Strings", typeof(TransportManager).Assembly);
            // Checks that one translation is really found, not only the fallback.
            Assert.Equal("Étalonnage", strings.GetString("CalTabLabel", CultureInfo.CreateSpecificCulture("fr")));

            var names = Names(strings, CultureInfo.InvariantCulture);
            foreach (string culture in new[] { "fr", "es", "de", "it", "da", "pl", "nl" })
            {
                Assert.Equal(names, Names(strings, new CultureInfo(culture)));
            }
        }

        private static string[] Names(ResourceManager strings, CultureInfo culture)
        {
            // tryParents is false, so only keys stored for that exact culture are listed; sorting
            // makes the sets comparable.
            return strings.GetResourceSet(culture, true, false).Cast<DictionaryEntry>().Select(e => (string)e.Key).OrderBy(k => k).ToArray();
        }
    }
}
