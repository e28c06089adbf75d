/*
 * Tests flashing an application package onto the scripted instrument. A 1500-byte package is built
 * with its CRC, serialized to a temporary file and handed to FlashApplication, together with a
 * transport whose script answers each expected request. The success case checks the result code
 * and the progress reports raised through the BackgroundWorker. The failure case checks that a bad
 * CRC, or a package for another model, is refused after only the status exchange.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using BrivaZa.Model;
using Discovery;
using Xunit;
using static Tests.Instrument;

namespace Tests
{
    public class FlashTests
    {
        /// <summary>
        /// Start address of the package; the flash info reply and each write and verify body use it
        /// too, so the scripted bodies match only when all agree.
        /// </summary>
        private const uint Start = 0x08008000u;

        private static string Information(OperatingMode mode)
        {
            return Instrument.Information(mode, AllCommands);
        }

        private static FlashPkgData Package(ModelClass model)
        {
            var pkg = new FlashPkgData { PkgAppVersion = "2.02.00", PkgStartAddress = Start, PkgInstrumentModel = model, PkgProcessorClass = 3 };
            pkg.PkgProgramData.FlashPgmData = Enumerable.Range(0, 1500).Select(i => (byte)i).ToArray();
            // Computed after the data is filled in, so the CRC covers it; the refusal test breaks
            // this by incrementing it.
            pkg.PkgCRC = pkg.GenerateCRC16();
            return pkg;
        }

        private static string Write(FlashPkgData pkg)
        {
            string path = Path.GetTempFileName();
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                new SerializableFlashPkgData(pkg).Serialize(writer);
            }
            return path;
        }

        private static bool Flash(FlashPkgData pkg, BackgroundWorker worker, out FlashingResponseCode frc, params string[] lines)
        {
            var transport = Usb(lines);
            ModelClass model;
            return CommandsToInstrument.FlashApplication(transport, Write(pkg), ref worker, out frc, out model);
        }

        [Fact]
        public void PackageIsWrittenAndVerified()
        {
            var pkg = Package(ModelClass.PCA400);
            var lines = new[]
            {
                Line(CommandType.InstrumentTypeStatus, "-", Information(OperatingMode.Normal), Information(OperatingMode.Boot), Information(OperatingMode.Switch), Information(OperatingMode.Normal)),
                Line(CommandType.ProgFlashInfo, "-", Hex(new ProgFlashInfoPayload(3, 0xFF, Start, 0xBC000, 1024, new byte[] { 0 }))),
                Line(CommandType.ProgPrepare, Hex(new ProgPreparePayload(Start, 1500)), Hex(new ProgPreparePayload(Start, 1500, FlashingResponseCode.Success))),
            }.Concat(new[] { 0, 1024 }.SelectMany(offset =>
            {
                // Offsets 0 and 1024 give blocks of 1024 and Min(1024, 1500 - 1024) = 476 bytes,
                // the 1024 matching the block size in the flash info reply.
                var block = new FlashProgramData((uint)System.Math.Min(1024, 1500 - offset));
                System.Array.Copy(pkg.PkgProgramData.FlashPgmData, offset, block.FlashPgmData, 0, block.FlashPgmData.Length);
                string body = Hex(new ProgWriteVerifySendingPayload(Start + (uint)offset, block));
                return new[] { Line(CommandType.ProgWrite, body, "0000"), Line(CommandType.ProgVerify, body, "0000") };
            })).ToArray();
            // ProgressChanged can be raised on a pool thread when there is no synchronization
            // context, so reports go into a concurrent queue.
            var reports = new ConcurrentQueue<string>();
            var worker = new BackgroundWorker { WorkerReportsProgress = true };
            worker.ProgressChanged += (sender, e) => reports.Enqueue(e.ProgressPercentage + " " + e.UserState);
            FlashingResponseCode frc;

            Assert.True(Flash(pkg, worker, out frc, lines));
            Assert.Equal(FlashingResponseCode.Success, frc);
            SpinWait.SpinUntil(() => reports.Count == 4, 2000);
            // 1024 of 1500 bytes is 68 percent and the whole is 100. Arrival order is not fixed,
            // so reports are sorted with writes first and, within each, the shorter "68" string
            // before "100".
            Assert.Equal(new[] { "68 ProgWrite", "100 ProgWrite", "68 ProgVerify", "100 ProgVerify" }, reports.OrderBy(r => r.Contains("Verify")).ThenBy(r => r.Length).ToArray());
        }

        [Fact]
        public void PackageWithWrongCrcOrForAnotherModelIsRefused()
        {
            var corrupt = Package(ModelClass.PCA400);
            corrupt.PkgCRC++;
            FlashingResponseCode frc;

            Assert.False(Flash(corrupt, new BackgroundWorker(), out frc, Line(CommandType.InstrumentTypeStatus, "-", Information(OperatingMode.Normal))));
            Assert.Equal(FlashingResponseCode.InvalidPackage, frc);
            // The package names PCA3 while the scripted instrument reports PCA400.
            Assert.False(Flash(Package(ModelClass.PCA3), new BackgroundWorker(), out frc, Line(CommandType.InstrumentTypeStatus, "-", Information(OperatingMode.Normal))));
            Assert.Equal(FlashingResponseCode.IncompatiblePkg, frc);
        }
    }
}
