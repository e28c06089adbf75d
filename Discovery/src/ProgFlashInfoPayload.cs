/*
 * Carries flash-range details for programming: a CPU type byte, a pad byte, the start and size of
 * the range, a block size and CPU-specific bytes. One constructor leaves every field empty for
 * Deserialize to fill, and the other wraps supplied values for sending. Both stream methods use
 * the same six-field order, with the byte array last, and ToString prints the range values in
 * decimal and hex.
 */
using System;
using System.IO;

namespace Discovery
{
    /// <summary>
    /// Payload data that describes the response to the ProgFlashInfo response packet.
    /// </summary>
    public class ProgFlashInfoPayload : ISerializable
    {
        /// <summary>
        /// Empty wrappers let Deserialize fill each field in place; calling into a null property
        /// there would throw.
        /// </summary>
        public ProgFlashInfoPayload()
        {
            this.CPUType = new SerializableByte();
            this.PadValue = new SerializableByte();
            this.StartOfRange = new SerializableUInt32();
            this.SizeOfRange = new SerializableUInt32();
            this.BlockSize = new SerializableUInt32();
            this.CpuSpecificData = new SerializableByteArray();
        }

        /// <summary>
        /// Wraps each argument in its serializable type; cpuSpecific is handed straight to
        /// SerializableByteArray.
        /// </summary>
        public ProgFlashInfoPayload(byte cpuType, byte padValue, uint startRange, uint sizeRange, uint blockSize, byte[] cpuSpecific)
        {
            this.CPUType = new SerializableByte(cpuType);
            this.PadValue = new SerializableByte(padValue);
            this.StartOfRange = new SerializableUInt32(startRange);
            this.SizeOfRange = new SerializableUInt32(sizeRange);
            this.BlockSize = new SerializableUInt32(blockSize);
            this.CpuSpecificData = new SerializableByteArray(cpuSpecific);
        }

        public SerializableByte CPUType { get; set; }
        public SerializableByte PadValue { get; set; }
        public SerializableUInt32 StartOfRange { get; set; }
        public SerializableUInt32 SizeOfRange { get; set; }
        public SerializableUInt32 BlockSize { get; set; }
        public SerializableByteArray CpuSpecificData { get; set; }

        public void Deserialize(System.IO.BinaryReader reader)
        {
            this.CPUType.Deserialize(reader);
            this.PadValue.Deserialize(reader);
            this.StartOfRange.Deserialize(reader);
            this.SizeOfRange.Deserialize(reader);
            this.BlockSize.Deserialize(reader);
            // The CPU-specific bytes come last in the order, after the three UInt32 range values.
            this.CpuSpecificData.Deserialize(reader);
        }

        public void Serialize(System.IO.BinaryWriter writer)
        {
            this.CPUType.Serialize(writer);
            this.PadValue.Serialize(writer);
            this.StartOfRange.Serialize(writer);
            this.SizeOfRange.Serialize(writer);
            this.BlockSize.Serialize(writer);
            this.CpuSpecificData.Serialize(writer);
        }

        override public string ToString()
        {
            // A start of 32768 prints as StartOfRange(32768, 0x8000); only the CPU-specific data's
            // length is shown, not its bytes.
            return String.Format("CPUType({0:d}), PadValue({1:d}), StartOfRange({2:d}, 0x{2:x}), " +
                "SizeOfRange({3:d}, 0x{3:x}), BlockSize({4:d}, 0x{4:x}), CpuSpecificData.Length({5:d})",
                (byte)this.CPUType, (byte)this.PadValue, (uint)this.StartOfRange, (uint)this.SizeOfRange,
                (uint)this.BlockSize, this.CpuSpecificData.Data.Length);
        }
    }
}
