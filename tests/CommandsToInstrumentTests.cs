/*
 * Tests for the CommandsToInstrument helpers. Each test builds a transport with Connect from Line
 * entries that give a command type, a request and a reply, written with Hex and Text, and then
 * checks the value each helper returns. One test gives no lines, sets values and reads them back,
 * so the transport is expected to keep what was set. The last test passes a list of accepted
 * command types and checks that a helper for an unlisted type returns an empty result.
 */
using System;
using BrivaZa.Model;
using Discovery;
using Xunit;
using static Tests.Instrument;

namespace Tests
{
    public class CommandsToInstrumentTests
    {
        /// <summary>
        /// BitConverter uses the machine's byte order, low byte first on little-endian hosts, so
        /// U16(8) gives the bytes 08 00, written out by Hex.
        /// </summary>
        private static string U16(ushort value)
        {
            return Hex(BitConverter.GetBytes(value));
        }

        [Fact]
        public void InformationAndVersionAreRead()
        {
            var transport = Connect();
            // No lines are given, yet the information and version requests are answered.
            var information = CommandsToInstrument.GetInstrumentInformation(transport);

            Assert.Equal(ModelClass.PCA400, (ModelClass)information.InstrumentModelClass);
            Assert.Equal("2.01.00", CommandsToInstrument.GetInstrumentVersion(transport));
        }

        [Fact]
        public void SettingsOfTheTabsAreRead()
        {
            // Each line pairs a command with its request and its reply. The O2Reference reply ends
            // in 0F, which is the 15 asserted for NOx, and the TimeMeter reply of 125 tenths of an
            // hour is 12.5 hours, shown as 12:30.
            var transport = Connect(
                Line(CommandType.PollutionUnits, "-", "02"),
                Line(CommandType.TemperatureUnits, "-", "01"),
                Line(CommandType.PressureUnits, "-", "04"),
                Line(CommandType.NOxFactor, "-", Hex(new SerializableFloat(1.05f))),
                Line(CommandType.O2Reference, "0100", "010F"),
                Line(CommandType.SerialNumber, "-", Text("SN123")),
                Line(CommandType.CalibPassword, "-", Text("1234")),
                Line(CommandType.TimeMeter, Hex(new TimeMeterPayload { TimeMeterType = TimeMeterTypes.On, TimeInTenthsOfHour = 0u }), Hex(new TimeMeterPayload { TimeMeterType = TimeMeterTypes.On, TimeInTenthsOfHour = 125u })),
                Line(CommandType.SettingList, Hex(new SerializableUInt32((uint)SettingCountList.PollutionUnits)), "02" + Text("ppm") + Text("mg/m3")));

            Assert.Equal((int)PollutionUnits.MilligramsPerCubicMeter, CommandsToInstrument.GetPollutionUnit(transport));
            Assert.Equal((int)TemperatureUnits.Fahrenheit, CommandsToInstrument.GetTemperatureUnit(transport));
            Assert.Equal((int)PressureUnits.MMH20, CommandsToInstrument.GetPressureUnit(transport));
            Assert.Equal(1.05f, CommandsToInstrument.GetNOxFactor(transport));
            Assert.Equal(15, CommandsToInstrument.GetO2Reference(transport, PollutantRefO2.NOx));
            Assert.Equal("SN123", CommandsToInstrument.GetSerialNumber(transport));
            Assert.Equal("1234", CommandsToInstrument.GetCalibPassword(transport));
            Assert.Equal("12:30", CommandsToInstrument.GetTimeMeter(transport, TimeMeterTypes.On));
            // The SettingList reply starts with 02 and then two strings, and the helper returns
            // just those two names.
            Assert.Equal(new[] { "ppm", "mg/m3" }, CommandsToInstrument.GetAllPollutionUnits(transport));
        }

        [Fact]
        public void SettingsWrittenAreReadBack()
        {
            // With no lines given, each value set here is expected back from the matching get
            // helper.
            var transport = Connect();
            CommandsToInstrument.SetPollutionUnit(transport, (int)PollutionUnits.GramsPerGigaJoule);
            CommandsToInstrument.SetLanguage(transport, (int)Languages.German);
            CommandsToInstrument.SetNOxFactor(transport, 1.2f);
            CommandsToInstrument.SetNOxMethod(transport, false);
            CommandsToInstrument.SetFuelIndex(transport, 3);
            CommandsToInstrument.SetModelNumber(transport, "PCA 400");
            CommandsToInstrument.SetO2Reference(transport, PollutantRefO2.SO2, 3);

            Assert.Equal((int)PollutionUnits.GramsPerGigaJoule, CommandsToInstrument.GetPollutionUnit(transport));
            Assert.Equal((int)Languages.German, CommandsToInstrument.GetLanguage(transport));
            Assert.Equal(1.2f, CommandsToInstrument.GetNOxFactor(transport));
            Assert.False(CommandsToInstrument.GetNOxMethod(transport));
            Assert.Equal(3, CommandsToInstrument.GetFuelIndex(transport));
            Assert.Equal("PCA 400", CommandsToInstrument.GetModelNumber(transport));
            Assert.Equal(3, CommandsToInstrument.GetO2Reference(transport, PollutantRefO2.SO2));
        }

        [Fact]
        public void SensorsInPositionAreRead()
        {
            var measurement = new PCA3MeasurementPayload
            {
                CalibDate = new RealTimeClock(2026, 1, 2, 3, 4, 5),
                ValueComputed = 12.5f,
                ValueString = "12.5",
                MeasUnits = "ppm\0",
            };
            var transport = Connect(
                Line(CommandType.SensorInPosition, "01", "03"),
                Line(CommandType.PCA3Measurement, "03", Hex(measurement)),
                Line(CommandType.PCA3BSmartCalib, Hex(new PCA3BSmartCalibPayload((byte)PCA3_BSmartSensors.BSS_NO)), Hex(new PCA3BSmartCalibPayload(3, false, "ABCDEFGHIJ"))));

            Assert.Equal(PCA3_MeasureTypes.M_NO, CommandsToInstrument.GetSensorInPosition(transport, 1));
            var read = CommandsToInstrument.GetPCA3Measurement(transport, PCA3_MeasureTypes.M_NO);
            Assert.Equal(12.5f, (float)read.ValueComputed);
            // The trailing \0 given to MeasUnits is not part of the string read back.
            Assert.Equal("ppm", (string)read.MeasUnits);
            Assert.Equal("ABCDEFGHIJ", CommandsToInstrument.GetBSmartString(transport, PCA3_BSmartSensors.BSS_NO));
            // Position 2 has no line, and the helper then yields 255 instead of throwing.
            Assert.Equal((PCA3_MeasureTypes)255, CommandsToInstrument.GetSensorInPosition(transport, 2));
        }

        [Fact]
        public void InstrumentFilesAreListedReadCreatedRenamedAndDeleted()
        {
            var saved = new PCA400DerivedValues { O2 = 4.5f, CO = 30f, MeasurementMode = MeasurementType.Combustion };
            // UIDs are written with the low byte first: U16(8) for ReadLogFile, and 0700 inside
            // the node request for UID 7.
            var transport = Connect(
                Line(CommandType.QueryFilesFolders, Hex(new FSGetDirListRequestPayload(0, 1)), Hex(new FSGetDirListResponsePayload(2, true, new ushort[] { 7, 8 }))),
                Line(CommandType.FSNodeProperties, "030700", "03" + "0700" + Text("Boiler 1")),
                Line(CommandType.ReadLogFile, U16(8), Hex(new FSReadFileResponsePayload(1, saved))),
                Line(CommandType.CreateFolder, Hex(new CreateFolderPayload(1, "Site")), U16(9)));

            Assert.Equal(new ushort[] { 7, 8 }, (ushort[])CommandsToInstrument.GetDirList(transport, 1, 0).UIDList);
            Assert.Equal("Boiler 1", CommandsToInstrument.GetNodeProperties(transport, FilePropertyTypes.FILE_NAME, 7));
            Assert.Equal(4.5f, (float)CommandsToInstrument.GetSavedFile(transport, 8).O2);
            Assert.Equal(9, CommandsToInstrument.SetCreateNewFolder(transport, 1, "Site"));
            // Folder 9 comes from the CreateFolder reply; the rename and the read of its name have
            // no lines, so the transport must keep the new name.
            CommandsToInstrument.SetRenameFolder(transport, 9, "Plant");
            Assert.Equal("Plant", CommandsToInstrument.GetNodeProperties(transport, FilePropertyTypes.FOLDER_NAME, 9));
            // File 8 is deleted with no line for it, and the helper still reports true.
            Assert.True(CommandsToInstrument.SetDeleteFile(transport, 8));
        }

        [Fact]
        public void LiveDataIsRead()
        {
            var live = new LiveDataPayload();
            live.Values.O2 = 3.2f;
            live.Values.Tstack = 350f;
            // A raw status of 1 is what makes the O2 status RS_BAD in the assert below.
            live.Values.Status.RawData = 1ul;
            var transport = Connect(Line(CommandType.DataCapture, "-", Hex(live)));
            var values = CommandsToInstrument.GetLiveData(transport);

            Assert.Equal(3.2f, (float)values.O2);
            Assert.Equal(350f, (float)values.Tstack);
            Assert.Equal(ReadingStatus.RS_BAD, values.Status.O2Status);
        }

        [Fact]
        public void CommandNotListedIsRefusedWithoutBeingSent()
        {
            // The byte array lists only two command types, and SerialNumber is not among them, so
            // the helper gives an empty string even though a line for SerialNumber exists.
            var transport = Connect(new byte[] { (byte)CommandType.InstrumentTypeStatus, (byte)CommandType.ZoomLevel },
                Line(CommandType.SerialNumber, "-", Text("SN123")));

            Assert.Equal("", CommandsToInstrument.GetSerialNumber(transport));
        }
    }
}
