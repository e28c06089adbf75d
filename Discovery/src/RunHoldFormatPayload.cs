/*
 * Carries a slot identifier and a slot value, one byte each, streamed in that order. Three
 * constructors give an empty record, a record with only the slot set and SlotValue left at its
 * default, or a record with both values set.
 */
using System;
using System.IO;

namespace Discovery
{
    /// <summary>
    /// Payload data that describes the response to the RunHoldFormat response packet.
    /// </summary>
    public class RunHoldFormatPayload : ISerializable
    {
        public RunHoldFormatPayload()
        {
            this.SlotId = new SerializableByte();
            this.SlotValue = new SerializableByte();
        }

        public RunHoldFormatPayload(byte slotId)
        {
            this.SlotId = new SerializableByte(slotId);
            this.SlotValue = new SerializableByte();
        }

        public RunHoldFormatPayload(byte slotId, byte slotValue)
        {
            this.SlotId = new SerializableByte(slotId);
            this.SlotValue = new SerializableByte(slotValue);
        }

        public SerializableByte SlotId { get; set; }
        public SerializableByte SlotValue { get; set; }

        public void Deserialize(System.IO.BinaryReader reader)
        {
            this.SlotId.Deserialize(reader);
            this.SlotValue.Deserialize(reader);
        }

        public void Serialize(System.IO.BinaryWriter writer)
        {
            this.SlotId.Serialize(writer);
            this.SlotValue.Serialize(writer);
        }

        override public string ToString()
        {
            // Both bytes print in decimal, e.g. SlotId(3), SlotValue(0).
            return String.Format("SlotId({0:d}), SlotValue({1:d})", (byte)this.SlotId, (byte)this.SlotValue);
        }
    }
}
