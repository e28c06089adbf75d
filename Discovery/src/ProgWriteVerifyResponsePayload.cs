/*
 * Carries the reply to a write-verify step: a one-byte response code followed by CPU-specific
 * bytes, read and written in that order.
 */
using System;
using System.IO;

namespace Discovery
{
    public class ProgWriteVerifyResponsePayload : ISerializable
    {
        public ProgWriteVerifyResponsePayload()
        {
            // Starts as Invalid so an unread or failed response is not taken as success.
            this.ResponseCode = new SerializableByteEnum<FlashingResponseCode>(FlashingResponseCode.Invalid);
            this.CpuSpecificData = new SerializableByteArray();
        }

        public SerializableByteEnum<FlashingResponseCode> ResponseCode { get; set; }
        public SerializableByteArray CpuSpecificData { get; set; }

        public void Deserialize(System.IO.BinaryReader reader)
        {
            this.ResponseCode.Deserialize(reader);
            this.CpuSpecificData.Deserialize(reader);
        }

        public void Serialize(System.IO.BinaryWriter writer)
        {
            this.ResponseCode.Serialize(writer);
            this.CpuSpecificData.Serialize(writer);
        }

        override public string ToString()
        {
            // The array length is cast to uint and shown twice, e.g. 16 bytes prints as
            // CpuSpecificData.Length(16, 0x10).
            return String.Format("ResponseCode({0}), CpuSpecificData.Length({1:d}, 0x{1:x})",
                ((FlashingResponseCode)this.ResponseCode).ToString(), (uint)this.CpuSpecificData.Data.Length);
        }
    }
}
