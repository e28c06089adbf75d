/*
 * Tests commands sent through USB and Bluetooth transports to the scripted instrument. Information
 * and serial number replies are decoded into the command's Response, and a setting that was set is
 * read back. A refused reply, a reply for another command type and no reply each leave Response
 * null. Each test writes a new script image before opening its transport.
 */
using Discovery;
using Xunit;

namespace Tests
{
    public class TransportTests
    {
        private static InstrumentInformationPayload Information()
        {
            return new InstrumentInformationPayload
            {
                InstrumentModelClass = ModelClass.PCA400,
                OperatingMode = OperatingMode.Normal,
                MaximumReceiveSize = 512,
                MaximumTransmitSize = 1024,
                VersionString = "1.02.03",
                SupportedCommands = new byte[] { 0, 3, 46 },
            };
        }

        [Fact]
        public void InstrumentInformationIsRead()
        {
            var transport = Instrument.Usb(Instrument.Line(CommandType.InstrumentTypeStatus, "-", Instrument.Hex(Information())));
            var cmd = new InstrumentTypeStatusCommand(transport);
            cmd.Execute().Wait();

            Assert.Equal(ModelClass.PCA400, (ModelClass)cmd.Response.InstrumentModelClass);
            Assert.Equal(OperatingMode.Normal, (OperatingMode)cmd.Response.OperatingMode);
            // The instrument's transmit size of 1024 is read back; the 512 receive size is not
            // checked.
            Assert.Equal(1024, (ushort)cmd.Response.MaximumTransmitSize);
            Assert.Equal("1.02.03", (string)cmd.Response.VersionString);
            Assert.Equal(new byte[] { 0, 3, 46 }, (byte[])cmd.Response.SupportedCommands);
        }

        [Fact]
        public void SettingSetIsReadBack()
        {
            // No scripted lines are given; the get is expected to return the zoom level the set
            // stored.
            var transport = Instrument.Usb();
            var set = new SetZoomLevelCommand(transport, ZoomLevels.Zoom3x);
            set.Execute().Wait();
            var get = new GetZoomLevelCommand(transport);
            get.Execute().Wait();

            Assert.NotNull(set.Response);
            Assert.Equal((byte)ZoomLevels.Zoom3x, (byte)get.Response.EnumValueId);
        }

        [Fact]
        public void ReplyRefusedByItsFlagsGivesNull()
        {
            // Nothing was set first, so the reply is refused and Response stays null.
            var transport = Instrument.Usb();
            var cmd = new GetZoomLevelCommand(transport);
            cmd.Execute().Wait();

            Assert.Null(cmd.Response);
        }

        [Fact]
        public void ReplyForAnotherCommandTypeGivesNull()
        {
            // The first reply does not fit the receive buffer; its rest answers the next request.
            var transport = Instrument.Usb(
                Instrument.Line(CommandType.SerialNumber, "-", Instrument.Hex(new SerializableString("AB12345678\0"))),
                Instrument.Line(CommandType.ZoomLevel, "-", "01"));
            // Six bytes cannot hold the serial string's 11 characters, which forces the split.
            transport.MessageReceiveSize = 6;
            var serial = new GetSerialNumberCommand(transport);
            serial.Execute().Wait();
            var zoom = new GetZoomLevelCommand(transport);
            zoom.Execute().Wait();

            Assert.Null(serial.Response);
            Assert.Null(zoom.Response);
        }

        [Fact]
        public void NoReplyGivesNull()
        {
            Instrument.Image();
            // The image path is set but the file is deleted, so the transport has nothing to
            // answer with.
            System.IO.File.Delete(System.Environment.GetEnvironmentVariable("INSTRUMENT_IMAGE"));
            var transport = new USBTransport();
            var cmd = new InstrumentTypeStatusCommand(transport);
            // Executed before Start, and Start then fails, so no reply can arrive.
            cmd.Execute().Wait();

            Assert.False(transport.Start());
            Assert.Null(cmd.Response);
        }

        [Fact]
        public void SerialNumberIsReadOverBluetooth()
        {
            Instrument.Image(Instrument.Line(CommandType.SerialNumber, "-", Instrument.Hex(new SerializableString("AB12345678\0"))));
            // The same image script serves the Bluetooth transport, opened on port 4.
            var transport = new BluetoothTransport { Port = 4 };
            Assert.True(transport.Start());
            var cmd = new GetSerialNumberCommand(transport);
            cmd.Execute().Wait();

            // The terminating NUL sent by the instrument is absent from the string.
            Assert.Equal("AB12345678", (string)cmd.Response);
        }
    }
}
