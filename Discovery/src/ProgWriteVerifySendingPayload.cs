/*
 * Carries a block of flash data to write: a UInt32 start address followed by the program data,
 * streamed in that order. The parameterized constructor wraps a FlashProgramData for sending,
 * while the default one gives Deserialize empty wrappers to fill.
 */
using System;
using System.IO;

namespace Discovery
{
    public class ProgWriteVerifySendingPayload : ISerializable
    {
        public ProgWriteVerifySendingPayload()
        {
            this.StartAddr = new SerializableUInt32();
            this.ProgArray = new SerializableFlashProgramData();
        }

        public ProgWriteVerifySendingPayload(uint startAddr, FlashProgramData PgmData)
        {
            this.StartAddr = new SerializableUInt32(startAddr);
            this.ProgArray = new SerializableFlashProgramData(PgmData);
        }

        public SerializableUInt32 StartAddr { get; set; }
        public SerializableFlashProgramData ProgArray { get; set; }  // new flash info data

        public void Deserialize(System.IO.BinaryReader reader)
        {
            this.StartAddr.Deserialize(reader);
            this.ProgArray.Deserialize(reader);
        }

        public void Serialize(System.IO.BinaryWriter writer)
        {
            this.StartAddr.Serialize(writer);
            this.ProgArray.Serialize(writer);
        }

        override public string ToString()
        {
            // Reports only the size of FlashPgmData, labelled InfoArray, e.g. 256 bytes at 0x2000
            // prints StartAddr(8192, 0x2000), InfoArray.Length(256, 0x100).
            return String.Format("StartAddr({0:d}, 0x{0:x}), InfoArray.Length({1:d}, 0x{1:x})", 
                (uint)this.StartAddr, (uint)this.ProgArray.Data.FlashPgmData.Length);
        }
    }
}
