using System.IO;
using System.Text;
using System;

namespace Discovery
{
    /// <summary>
    /// Package data that is stored in image file.
    /// </summary>
    public sealed class FlashPkgData
    {
        /// <summary>
        /// Number of dimensions for app version.
        /// </summary>
        public const int APP_VERSION_LENGTH = 10;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlashPkgData"/> class.
        /// </summary>
        public FlashPkgData()
        {
            // Ten nulls give an empty version that still pads out to a full field when CRC data is
            // built.
            PkgAppVersion = new string('\0', APP_VERSION_LENGTH);
            // Its byte array is null until set, so the size and CRC methods need FlashPgmData
            // assigned.
            PkgProgramData = new FlashProgramData();
        }

        /// <summary>
        /// Image CRC.
        /// </summary>
        public ushort PkgCRC { get; set; }

        /// <summary>
        /// App version.
        /// </summary>
        public string PkgAppVersion { get; set; }

        /// <summary>
        /// Start address.
        /// </summary>
        public uint PkgStartAddress { get; set; }

        /// <summary>
        /// Device model class.
        /// </summary>
        public ModelClass PkgInstrumentModel { get; set; }

        /// <summary>
        /// Processor variant class.
        /// </summary>
        public byte PkgProcessorClass { get; set; }

        /// <summary>
        /// Image data.
        /// </summary>
        public FlashProgramData PkgProgramData { get; set; }

        /// <summary>
        /// Converts class into printable string.
        /// </summary>
        /// <returns>Readable string form of this class.</returns>
        public override string ToString()
        {
            // Throws if the image data array is still null.
            return String.Format(
                "PkgCRC({0:d}, 0x{0:x}), PkgAppVersion({1}), PkgStartAddress({2:d}, 0x{2:x}), PkgInstrumentModel({3}), PkgProcessorClass({4:d}), PkgProgramData.Length({5:d}, 0x{5:x})",
                PkgCRC, 
                PkgAppVersion,
                PkgStartAddress,
                PkgInstrumentModel.ToString(),
                PkgProcessorClass,
                PkgProgramData.FlashPgmData.Length);
        }

        /// <summary>
        /// Calculates header data size.
        /// </summary>
        /// <returns>Header data size.</returns>
        public uint CalcHeaderDataSize()
        {
            // sizeof(unsigned short) + (sizeof(char) * APP_VERSION_LENGTH) + sizeof(uint32) + sizeof(uint8) + sizeof(uint8);
            return sizeof(ushort) + (sizeof(byte) * (uint)APP_VERSION_LENGTH) + sizeof(uint) + sizeof(byte) + sizeof(byte);
        }

        /// <summary>
        /// Calculate the image data size.
        /// </summary>
        /// <returns>Image data packet size.</returns>
        public uint CalcProgramDataSize()
        {
            // Reads only the image bytes; the header is counted separately.
            return (uint)PkgProgramData.FlashPgmData.Length;
        }

        /// <summary>
        /// Calculatee the overall data size.
        /// </summary>
        /// <returns>Overall data size.</returns>
        public uint CalcCRCDataSize()
        {
            // The header is 18 bytes, so a 1000-byte image gives 1018.
            return CalcHeaderDataSize() + (uint)PkgProgramData.FlashPgmData.Length;
        }

        /// <summary>
        /// Verifies CRC for new CRC that is passed in.
        /// </summary>
        /// <param name="newCRC">New CRC coming in.</param>
        /// <returns>True if CRC is valid, false otherwise.</returns>
        public bool IsCRCValid(ushort newCRC)
        {
            // Compares against the stored CRC only; it does not compute one itself.
            return (newCRC == PkgCRC);
        }

        /// <summary>
        /// Generates CRC off valid fields in this class.
        /// </summary>
        /// <returns>CRC for this image.</returns>
        public ushort GenerateCRC16()
        {
            byte[] buf = null;
            using (MemoryStream memStrm = new MemoryStream())
            {
                using(BinaryWriter bw = new BinaryWriter(memStrm))
                {
                    // default pad any missing characters with NULL.
                    bw.Write(ASCIIEncoding.ASCII.GetBytes(PkgAppVersion.PadRight(APP_VERSION_LENGTH, '\0')));
                    // A 4-byte little-endian address follows the 10 version bytes.
                    bw.Write(PkgStartAddress);
                    // The model is reduced to one byte, so only values up to 255 keep their
                    // meaning.
                    bw.Write((Byte)PkgInstrumentModel);
                    bw.Write(PkgProcessorClass);
                    // Writes byte by byte; the CRC covers version, address, model, processor and
                    // image, but not the CRC field itself.
                    for (uint i = 0; i < (uint)PkgProgramData.FlashPgmData.Length; ++i)
                    {
                        bw.Write(PkgProgramData.FlashPgmData[i]);
                    }

                    buf = memStrm.ToArray();
                }
            }

            // This input is 16 bytes plus the image, two less than CalcCRCDataSize because the CRC
            // field is left out.
            return CRCTool.CRC16(buf, 0, buf.Length);
        }
    }
}
