/*
 * Tests for command classes and helpers over a transport made by Usb, which takes Line entries of
 * command type, request and reply. Commands with no line are set and then read back, either
 * through their get commands or through Stored, which sends a get request of any command type and
 * returns its Response. Other checks need no transport: they cover logo and screen bitmaps, the
 * split of BSmart text, and the CRC of a flash package written to a file and read back.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using Discovery;
using Xunit;
using static Tests.Instrument;

namespace Tests
{
    /// <summary>
    /// Reads back what the instrument stand-in stored for a command type.
    /// </summary>
    internal class Stored<T> : GetCommand<T> where T : class, ISerializable, new()
    {
        /// <summary>
        /// The type given to the constructor is the one sent, which lets a single class read back
        /// what any set command stored.
        /// </summary>
        private readonly CommandType type;

        public Stored(ITransport transport, CommandType type) : base(transport)
        {
            this.type = type;
        }

        public override CommandType CommandType { get { return type; } }

        /// <summary>
        /// Read blocks until Execute has finished and then returns the command's Response.
        /// </summary>
        public static T Read(ITransport transport, CommandType type)
        {
            var cmd = new Stored<T>(transport, type);
            cmd.Execute().Wait();
            return cmd.Response;
        }
    }

    public class DiscoveryJobTests
    {
        /// <summary>
        /// A packet is a 4-byte timestamp followed by a 4-byte float sample, both in BitConverter's
        /// byte order, so Packet(100, 1.5f) yields eight bytes.
        /// </summary>
        private static string Packet(uint timestamp, float sample)
        {
            return Hex(BitConverter.GetBytes(timestamp).Concat(BitConverter.GetBytes(sample)).ToArray());
        }

        [Fact]
        public void StreamingStartsAndItsPacketsArePolled()
        {
            // The start request on the line holds 2, 5 and 9 while the call passes 5 and 9, so
            // StartDataStreaming must send a leading 2 ahead of the bytes it is given.
            var transport = Usb(
                Line(CommandType.StreamStart, Hex(new StreamStartPayload(new byte[] { 2, 5, 9 })), "0100"),
                Line(CommandType.StreamPoll, "-", "0102" + Packet(100, 1.5f) + Packet(100, 2.5f)));

            Assert.Equal(StreamingState.IsActive, RequestDataStreaming.StartDataStreaming(transport, new byte[] { 5, 9 }));
            var poll = new RequestDataStreaming().PollForStreamedData(transport);
            // Each polled packet holds a single sample, and the samples come back in the order the
            // packets sit in the reply.
            Assert.Equal(new[] { 1.5f, 2.5f }, poll.Packets.Select(p => p.Data.Samples.Single()));
            Assert.Equal(100u, poll.Packets[1].Data.Timestamp);
            // No line matches a start request for the byte 7, and StartDataStreaming reports
            // CmdError instead of throwing.
            Assert.Equal(StreamingState.CmdError, RequestDataStreaming.StartDataStreaming(transport, new byte[] { 7 }));
        }

        [Fact]
        public void FileSystemStateIsRead()
        {
            var transport = Usb(
                Line(CommandType.FSAvailableSpace, "01", Hex(new FSAvailableSpacePayload(100, 40, true))),
                Line(CommandType.FileSystemBusy, "-", "00"),
                Line(CommandType.FileSystemCorrupt, "-", "01"));
            var space = new FSAvailableSpaceCommand(transport, 1);
            space.Execute().Wait();
            var busy = new FSBusyCommand(transport);
            busy.Execute().Wait();
            var corrupt = new FSCorruptCommand(transport);
            corrupt.Execute().Wait();
            // FSFormat has no line, yet its Response must not be null.
            var format = new FSFormatCommand(transport);
            format.Execute().Wait();

            // FSAvailableSpacePayload(100, 40, true) comes back with NumAvailable 40, so its
            // second argument is the available count.
            Assert.Equal(40, (ushort)space.Response.NumAvailable);
            Assert.False((bool)busy.Response);
            Assert.True((bool)corrupt.Response);
            Assert.NotNull(format.Response);
        }

        [Fact]
        public void SavedRecordIsReadIntoDerivedValues()
        {
            // The fuel name has exactly 16 characters; CustomFuelDataToPacket packs it into
            // FuelCoef, and the FuelName assert checks that it comes back whole from the saved
            // record.
            var fuel = new Fuel_Zaltero(1, 2, 3, 4, 5, 6, 7, 10, 11, 12, 0.5f, 0.25f, "Sixteen letters!").CustomFuelDataToPacket();
            var record = new PCA400DerivedValues { O2 = 5.5f, CO = 12f, JalnolixEquations = true, MeasurementMode = MeasurementType.CombustionAvg, FuelCoef = fuel };
            record.CombustEqnOutputs.Zaltero.Eff = 84.5f;
            // A raw status of 2 makes the O2 status RS_ABSENT, as the last assert checks.
            record.Status.RawData = 2ul;
            // The request 0500 is file 5, low byte first.
            var transport = Usb(Line(CommandType.ReadLogFile, "0500", Hex(new FSReadFileResponsePayload(3, record))));
            var cmd = new FSReadFileCommand(transport, 5);
            cmd.Execute().Wait();
            var saved = cmd.Response.SavedLogged;

            Assert.Equal(3, (byte)cmd.Response.LoggedDataVersion);
            Assert.Equal(MeasurementType.CombustionAvg, (MeasurementType)saved.MeasurementMode);
            Assert.Equal("Sixteen letters!", (string)new Fuel_Zaltero(saved.FuelCoef).FuelName);
            Assert.Equal(5.5f, (float)saved.O2);
            Assert.Equal(84.5f, (float)saved.CombustEqnOutputs.Zaltero.Eff);
            Assert.Equal(ReadingStatus.RS_ABSENT, saved.Status.O2Status);
        }

        [Fact]
        public void CustomFuelsAreSetAndReadBack()
        {
            var transport = Usb();
            var zaltero = new Fuel_Zaltero(1, 2, 3, 4, 5, 6, 7, 10, 11, 12, 0.5f, 0.25f, "Biogas");
            // A Zaltero fuel is stored with Jalnolix true and a Sieg fuel with it false, and each
            // coefficient array must survive the set and the get unchanged.
            new SetCustomFuelCommand(transport, 2, zaltero).Execute().Wait();
            var get = new GetCustomFuelCommand(transport, 2);
            get.Execute().Wait();
            Assert.True(get.Response.FuelData.Data.Jalnolix);
            Assert.Equal(zaltero.CoefficientsToArray(), new Fuel_Zaltero(get.Response.FuelData.Data).CoefficientsToArray());

            var sieg = new Fuel_Sieg(0.66f, 0.009f, 11.7f, 0.001f, 0.0005f, 1f, 2f, "Oil");
            new SetCustomFuelCommand(transport, 3, sieg).Execute().Wait();
            get = new GetCustomFuelCommand(transport, 3);
            get.Execute().Wait();
            Assert.False(get.Response.FuelData.Data.Jalnolix);
            Assert.Equal(sieg.CoefficientsToArray(), new Fuel_Sieg(get.Response.FuelData.Data).CoefficientsToArray());

            var trace = new StringWriter();
            // The listener collects what OutputFuelData writes to Trace; Flush is needed before
            // its text is read.
            Trace.Listeners.Add(new TextWriterTraceListener(trace));
            FuelTesting.OutputFuelData(get.Response.FuelData);
            Trace.Flush();
            Assert.Contains("EquationTypes=Siegert", trace.ToString());
        }

        [Fact]
        public void ListsAreRead()
        {
            string fuels = Hex(new SerializableUInt32((uint)SettingCountList.Fuels));
            var transport = Usb(
                Line(CommandType.SettingCount, fuels, Hex(new SerializableUInt32(2))),
                Line(CommandType.SettingList, fuels, Hex(new SerializableByteCntZeroTermStringArray(new[] { "Natural Gas", "Oil" }))),
                Line(CommandType.SettingList, Hex(new SerializableUInt32((uint)SettingCountList.CalibRemPeriods)), "02" + Text("Off") + Text("1 month")),
                Line(CommandType.FuelName, "00", Text("Propane")),
                Line(CommandType.FuelName, "01", Text("Butane")));

            Assert.Equal(new[] { "Natural Gas", "Oil" }, RequestFuelNames.GetAllFuelNames(transport));
            Assert.Equal(new[] { "Natural Gas", "Oil" }, RequestFuelNames.GetAllFuelNames(transport, ModelClass.PCA400));
            Assert.Equal(new[] { "Propane", "Butane" }, RequestFuelNames.GetAllFuelNames(transport, ModelClass.PCA3));
            Assert.Equal(new[] { "Off", "1 month" }, RequestCalibRemPeriods.GetAllCalibRemPeriods(transport));
        }

        [Fact]
        public void UserLogoGoesFromImageFileToInstrumentAndBack()
        {
            string path = Path.Combine(Path.GetTempPath(), "logo-" + Guid.NewGuid() + ".png");
            using (var image = new Bitmap(20, 10))
            {
                using (var g = Graphics.FromImage(image))
                {
                    g.Clear(Color.White);
                    // In every row, columns 0 to 8 are black and columns 9 to 19 are white.
                    g.FillRectangle(Brushes.Black, 0, 0, 9, 10);
                }
                image.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            Bitmap logo = null;
            // GetBitmapFromLogoFile returns 0 on success; its other codes are checked in the next
            // test.
            Assert.Equal(0, UserLogoHelpers.GetBitmapFromLogoFile(path, true, ref logo));
            UserLogoData data = null;
            UserLogoHelpers.CreateLogoFromBitmap(logo, ref data);
            // The nine black pixels at the start of row 0 become the nine leading set bits of FF
            // 80, so black is a set bit and pixels are packed high bit first.
            Assert.Equal(new byte[] { 0xFF, 0x80, 0x00 }, data.UserLogoArray.Take(3));
            Bitmap back;
            UserLogoHelpers.CreateBitmapFromLogo(data, out back);
            // Pixel (8, 9) is the last black column in the last row and (9, 0) the first white
            // column, which checks both edges of the rectangle after the round trip.
            Assert.Equal(Color.Black.ToArgb(), back.GetPixel(8, 9).ToArgb());
            Assert.Equal(Color.White.ToArgb(), back.GetPixel(9, 0).ToArgb());

            var transport = Usb();
            // With no line, the chunks are stored; the last one starts at 9000 and holds 220
            // bytes, so the transfer ends at byte 9000 + 220 = 9220 with its finished flag set.
            Assert.NotNull(SetFproUserLogoCommand.SendSetPayloadInPackets(transport, data));
            var last = Stored<SerialChunkedPayload>.Read(transport, CommandType.FproUserLogo);
            Assert.Equal(9000u, (uint)last.ChunkStartOffset);
            Assert.True((bool)last.FlagTransferFinished);
            Assert.Equal(220, last.ChunkData.Data.DataChunkArray.Length);
        }

        [Fact]
        public void LogoFileIsRefusedByItsNameOrSize()
        {
            string path = Path.Combine(Path.GetTempPath(), "logo-" + Guid.NewGuid() + ".png");
            new Bitmap(400, 10).Save(path, System.Drawing.Imaging.ImageFormat.Png);
            Bitmap logo = null;

            // The codes are 1 for a file that is not there, 2 for the test assembly's own file,
            // refused by its name, and 3 for a 400 by 10 image, where the 20 by 10 image passed.
            Assert.Equal(1, UserLogoHelpers.GetBitmapFromLogoFile(path + ".missing", true, ref logo));
            Assert.Equal(2, UserLogoHelpers.GetBitmapFromLogoFile(typeof(DiscoveryJobTests).Assembly.Location, true, ref logo));
            Assert.Equal(3, UserLogoHelpers.GetBitmapFromLogoFile(path, true, ref logo));
        }

        [Fact]
        public void ScreenCaptureIsReceivedInPacketsAndMadeABitmap()
        {
            byte[] png;
            using (var image = new Bitmap(32, 24))
            using (var stream = new MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                png = stream.ToArray();
            }
            // The PNG is split at half its length, and an odd byte goes to the second reply: a
            // 301-byte image gives chunks of 150 and 151.
            int half = png.Length / 2;
            // Requests differ only in their offset, and the second line is for offset half, so
            // SendGetPayloadInPackets must next ask at the end of the bytes already received.
            Func<int, string> request = offset => Hex(new SerialChunkedPayload((uint)offset, 1, false, new DataChunk(1u)));
            Func<int, int, bool, string> reply = (offset, count, last) =>
                Hex(new SerialChunkedPayload((uint)offset, (ushort)count, last, new DataChunk { DataChunkArray = png.Skip(offset).Take(count).ToArray() }));
            var transport = Usb(
                Line(CommandType.ColorScreenCapture, request(0), reply(0, half, false)),
                Line(CommandType.ColorScreenCapture, request(half), reply(half, png.Length - half, true)));
            var chunk = new DataChunk();

            Assert.NotNull(ColorScreenCaptureCommand.SendGetPayloadInPackets(transport, ref chunk));
            // The chunks joined in order must equal the PNG byte for byte.
            Assert.Equal(png, chunk.DataChunkArray);
            Bitmap screen = null;
            Assert.Equal(0, ScreeenCaptureHelpers.CreateBitmapFromDataChunk(chunk, ref screen));
            Assert.Equal(new Size(32, 24), screen.Size);
        }

        [Fact]
        public void BSmartCalibrationIsSetReadAndSplit()
        {
            var transport = Usb();
            // The 20-character text is stored, and ProcessBSmartData splits it into its first ten
            // and its second ten characters.
            new SetBSmartCalibCommand(transport, false, "ABCDEFGHIJKLMNOPQRST").Execute().Wait();
            var get = new GetBSmartCalibCommand(transport);
            get.Execute().Wait();
            var data = GetBSmartCalibCommand.ProcessBSmartData(get.Response);

            Assert.Equal("ABCDEFGHIJ", data.BSmartFromCalibData);
            Assert.Equal("KLMNOPQRST", data.BSmartCalib);
        }

        /// <summary>
        /// Exactly ten characters fill only the first part, a trailing \0 is dropped, twenty
        /// characters fill both parts, and five leave both empty; a null payload gives null.
        /// </summary>
        [Theory]
        [InlineData("ABCDEFGHIJ", "ABCDEFGHIJ", "")]
        [InlineData("ABCDEFGHIJ\0", "ABCDEFGHIJ", "")]
        [InlineData("ABCDEFGHIJKLMNOPQRST\0", "ABCDEFGHIJ", "KLMNOPQRST")]
        [InlineData("ABCDE", "", "")]
        public void BSmartTextOfEachLengthIsSplit(string text, string fromCalib, string calib)
        {
            var payload = new BSmartCalibPayload();
            payload.BSmartCalibText = text;
            var data = GetBSmartCalibCommand.ProcessBSmartData(payload);

            Assert.Equal(fromCalib, data.BSmartFromCalibData);
            Assert.Equal(calib, data.BSmartCalib);
            Assert.Null(GetBSmartCalibCommand.ProcessBSmartData(null));
        }

        [Fact]
        public void FlashPackageIsReadAndItsCrcChecked()
        {
            var pkg = new FlashPkgData { PkgAppVersion = "1.00", PkgStartAddress = 0x08008000u, PkgInstrumentModel = ModelClass.PCA400, PkgProcessorClass = 3 };
            pkg.PkgProgramData.FlashPgmData = new byte[] { 1, 2, 3, 4, 5 };
            // The CRC is computed over the package before it is written, so recomputing it after
            // the read must agree with it.
            pkg.PkgCRC = pkg.GenerateCRC16();
            string path = Path.GetTempFileName();
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                new SerializableFlashPkgData(pkg).Serialize(writer);
            }
            var read = FlashTesting.DeserializeFlashPackage(path).Data;

            Assert.Equal(ModelClass.PCA400, read.PkgInstrumentModel);
            Assert.Equal(pkg.PkgProgramData.FlashPgmData, read.PkgProgramData.FlashPgmData);
            Assert.True(read.IsCRCValid(read.GenerateCRC16()));
            // Flipping every bit of byte 2 turns 3 into 252, and the recomputed CRC must then fail
            // to match the stored one.
            read.PkgProgramData.FlashPgmData[2] ^= 0xFF;
            Assert.False(read.IsCRCValid(read.GenerateCRC16()));
        }

        [Fact]
        public void FproCommandsReachTheInstrument()
        {
            var measurement = new FproMeasurementPayload { CalibDate = new RealTimeClock(2026, 1, 2, 3, 4, 5), ValueComputed = 21.5f, ValueString = "21.5\0", MeasUnits = "PPM\0" };
            // The measurement request is the measure type written as a 32-bit value.
            var transport = Usb(Line(CommandType.FproMeasurement, Hex(new SerializableUInt32((uint)Fpro_MeasureTypes.M_O2)), Hex(measurement)));
            var measure = new GetFproMeasurementCommand(transport, Fpro_MeasureTypes.M_O2);
            measure.Execute().Wait();
            Assert.Equal(21.5f, (float)measure.Response.ValueComputed);

            // The RTC value 86400 has no line and must come back unchanged from the get command.
            new SetFproRTC_Command(transport, 86400u).Execute().Wait();
            var rtc = new GetFproRTC_Command(transport);
            rtc.Execute().Wait();
            Assert.Equal(86400u, (uint)rtc.Response);

            new SetFproKeyControlCommand(transport, InstrumentKeys.F1, 500).Execute().Wait();
            // Set commands without a get class are checked with Stored under their own command
            // type; the default gain is kept under DefaultGain as one byte of the measure type.
            Assert.Equal(500, (ushort)Stored<FproKeyControlPayload>.Read(transport, CommandType.FproKeyControl).KeyPressDuration);
            new SetFproPumpControlCommand(transport, 1u).Execute().Wait();
            Assert.Equal(1u, (uint)Stored<SerializableUInt32>.Read(transport, CommandType.FproPumpControl));
            new SetFproBacklightControlCommand(transport, 2u).Execute().Wait();
            Assert.Equal(2u, (uint)Stored<SerializableUInt32>.Read(transport, CommandType.FproBacklightControl));
            new SetFproBuzzCommand(transport, 3u).Execute().Wait();
            Assert.Equal(3u, (uint)Stored<SerializableUInt32>.Read(transport, CommandType.FproBuzz));
            new SetFproDefaultGainCommand(transport, Fpro_MeasureTypes.M_O2).Execute().Wait();
            Assert.Equal((byte)Fpro_MeasureTypes.M_O2, (byte)Stored<SerializableByte>.Read(transport, CommandType.DefaultGain));
            // The mode change must give a non-null Response and store Boot as its byte.
            var reset = new SetResetAndChangeModeCommand(transport, OperatingMode.Boot);
            reset.Execute().Wait();
            Assert.NotNull(reset.Response);
            Assert.Equal((byte)OperatingMode.Boot, (byte)Stored<SerializableByte>.Read(transport, CommandType.ResetAndChangeMode));
        }

        [Fact]
        public void LoopbackTestReturnsWhatWasSent()
        {
            var sent = new TestPayload(OperatingMode.Boot, true, 7, -2, -300000, 65000, 4000000000u, 1.25f, "twenty °C", "text\0", new byte[] { 9, 8 });
            // The same serialized payload serves as both request and reply, so GetTestCommand must
            // build, from its arguments, a payload that matches it byte for byte.
            var transport = Usb(Line(CommandType.Test, Hex(sent), Hex(sent)));
            var cmd = new GetTestCommand(transport, OperatingMode.Boot, true, 7, -2, -300000, 65000, 4000000000u, 1.25f, "twenty °C", "text\0", new byte[] { 9, 8 });
            cmd.Execute().Wait();

            Assert.Equal(OperatingMode.Boot, (OperatingMode)cmd.Response.TestType);
            Assert.Equal(-300000, (int)cmd.Response.TestInt32);
            // The 20-character field gives back the shorter text with its ° sign intact, and the
            // \0 passed in TestString is dropped on the way back.
            Assert.Equal("twenty °C", (string)cmd.Response.TestConstSizStr20);
            Assert.Equal("text", (string)cmd.Response.TestString);
            Assert.Equal(new byte[] { 9, 8 }, (byte[])cmd.Response.TestByteArray);
        }

        [Fact]
        public void OtherSettingsAreSetAndReadBack()
        {
            // With no lines, each value set here is expected back from its get command; the sensor
            // protection is read by naming the sensor, NO2.
            var transport = Usb();
            new SetButtonSoundCommand(transport, true).Execute().Wait();
            new SetCO2MaxCommand(transport, 11.7f).Execute().Wait();
            new SetTemperatureUnitsCommand(transport, TemperatureUnits.Celsius).Execute().Wait();
            new SetFlowUnitsCommand(transport, (FlowUnits)1).Execute().Wait();
            new SetSensorProtectCommand(transport, SensorProtectSensor.NO2, true, SensorProtectLimit.Limit75Percent).Execute().Wait();
            var sound = new GetButtonSoundCommand(transport);
            sound.Execute().Wait();
            var co2 = new GetCO2MaxCommand(transport);
            co2.Execute().Wait();
            var temperature = new GetTemperatureUnitsCommand(transport);
            temperature.Execute().Wait();
            var flow = new GetFlowUnitsCommand(transport);
            flow.Execute().Wait();
            var protect = new GetSensorProtectCommand(transport, SensorProtectSensor.NO2);
            protect.Execute().Wait();

            Assert.True((bool)sound.Response);
            Assert.Equal(11.7f, (float)co2.Response);
            Assert.Equal((byte)TemperatureUnits.Celsius, (byte)temperature.Response.EnumValueId);
            Assert.Equal(1, (byte)flow.Response.EnumValueId);
            Assert.Equal(SensorProtectLimit.Limit75Percent, (SensorProtectLimit)protect.Response.Limit);
            Assert.True((bool)protect.Response.Enable);
        }
    }
}
