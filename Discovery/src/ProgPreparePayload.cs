/*
 * Carries a flash-programming prepare exchange: a start address, a size to program and a response
 * code. Three constructors cover an empty record to deserialize into, a record with the code
 * preset to Invalid, and a record with an explicit code. Every instance streams the same three
 * fields in one order, with the one-byte code last.
 */
using System;
using System.IO;

namespace Discovery
{
    /// <summary>
    /// Payload data that describes the response to the ProgPrepare response packet.
    /// </summary>
    public class ProgPreparePayload : ISerializable
    {
        /// <summary>
        /// Empty wrappers let Deserialize fill each field in place without a null property
        /// throwing.
        /// </summary>
        public ProgPreparePayload()
        {
            this.StartAddr = new SerializableUInt32();
            this.SizeToProg = new SerializableUInt32();
            this.ResponseCode = new SerializableByteEnum<FlashingResponseCode>();
        }

        /// <summary>
        /// Without a response code the payload defaults to Invalid, so a request never looks
        /// like a success by default.
        /// </summary>
        public ProgPreparePayload(uint startAddr, uint sizeToProg)
        {
            this.StartAddr = new SerializableUInt32(startAddr);
            this.SizeToProg = new SerializableUInt32(sizeToProg);
            this.ResponseCode = new SerializableByteEnum<FlashingResponseCode>(FlashingResponseCode.Invalid);
        }

        /// <summary>
        /// Sets all three fields from the arguments, including the response code.
        /// </summary>
        public ProgPreparePayload(uint startAddr, uint sizeToProg, FlashingResponseCode responseCode)
        {
            this.StartAddr = new SerializableUInt32(startAddr);
            this.SizeToProg = new SerializableUInt32(sizeToProg);
            this.ResponseCode = new SerializableByteEnum<FlashingResponseCode>(responseCode);
        }


        public SerializableUInt32 StartAddr { get; set; }
        public SerializableUInt32 SizeToProg { get; set; }
        public SerializableByteEnum<FlashingResponseCode> ResponseCode { get; set; }

        public void Deserialize(System.IO.BinaryReader reader)
        {
            this.StartAddr.Deserialize(reader);
            this.SizeToProg.Deserialize(reader);
            this.ResponseCode.Deserialize(reader);
        }

        public void Serialize(System.IO.BinaryWriter writer)
        {
            this.StartAddr.Serialize(writer);
            this.SizeToProg.Serialize(writer);
            this.ResponseCode.Serialize(writer);
        }

        override public string ToString()
        {
            // Address and size print in decimal and hex, e.g. StartAddr(4096, 0x1000), and the
            // code prints by its FlashingResponseCode name.
            return String.Format("StartAddr({0:d}, 0x{0:x}), SizeToProg({1:d}, 0x{1:x}), ResponseCode({2})",
                (uint)this.StartAddr, (uint)this.SizeToProg, ((FlashingResponseCode)this.ResponseCode).ToString());
        }


    }
}
