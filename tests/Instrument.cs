using System;
using System.IO;
using System.Linq;
using BrivaZa.Model;
using Discovery;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Scripts the instrument stand-in: writes its image file and opens a transport to it.
    /// </summary>
    internal static class Instrument
    {
        public static string Hex(ISerializable payload)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                payload.Serialize(writer);
                return Hex(stream.ToArray());
            }
        }

        public static string Hex(params byte[] bytes)
        {
            return bytes.Length == 0 ? "-" : string.Concat(bytes.Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// One image line: the command type, the request body ('-' for any) and the replies.
        /// </summary>
        public static string Line(CommandType type, string body, params string[] replies)
        {
            return string.Format("{0} {1} {2}", (byte)type, body, string.Join(" ", replies));
        }

        public static void Image(params string[] lines)
        {
            string path = Path.Combine(Path.GetTempPath(), "instrument-" + Guid.NewGuid() + ".txt");
            File.WriteAllLines(path, lines);
            Environment.SetEnvironmentVariable("INSTRUMENT_IMAGE", path);
        }

        /// <summary>
        /// A NUL-terminated string in hex.
        /// </summary>
        public static string Text(string text)
        {
            return Hex(System.Text.Encoding.ASCII.GetBytes(text + "\0"));
        }

        /// <summary>
        /// Opens the instrument, which lists every command (or those given), and reads its
        /// information as the program does on connecting.
        /// </summary>
        public static USBTransport Connect(params string[] lines)
        {
            return Connect(AllCommands, lines);
        }

        public static USBTransport Connect(byte[] supportedCommands, params string[] lines)
        {
            var transport = Usb(lines.Concat(new[] { Line(CommandType.InstrumentTypeStatus, "-", Information(OperatingMode.Normal, supportedCommands)) }).ToArray());
            Assert.NotNull(CommandsToInstrument.GetInstrumentInformation(transport));
            return transport;
        }

        public static readonly byte[] AllCommands = Enumerable.Range(0, (int)CommandType.NumberOfCommands).Select(i => (byte)i).ToArray();

        /// <summary>
        /// The instrument information in hex: a PCA400 in the given mode, listing the given commands.
        /// </summary>
        public static string Information(OperatingMode mode, byte[] supportedCommands)
        {
            return Hex(new InstrumentInformationPayload
            {
                InstrumentModelClass = ModelClass.PCA400,
                OperatingMode = mode,
                MaximumReceiveSize = 4096,
                MaximumTransmitSize = 4096,
                VersionString = "2.01.00",
                SupportedCommands = supportedCommands,
            });
        }

        public static USBTransport Usb(params string[] lines)
        {
            Image(lines);
            var transport = new USBTransport();
            Assert.True(transport.Start());
            return transport;
        }
    }
}
