using System;
using System.IO;
using System.Linq;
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

        public static USBTransport Usb(params string[] lines)
        {
            Image(lines);
            var transport = new USBTransport();
            Assert.True(transport.Start());
            return transport;
        }
    }
}
