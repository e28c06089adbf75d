/*
 * Wraps a custom fuel packet with its index and Jalnolix flag for transfer. The flag travels as
 * its own field ahead of the packet, and when reading it is copied back into the decoded packet so
 * both copies agree.
 */
using System.IO;

namespace Discovery
{
    /// <summary>
    /// Wire order is the Jalnolix flag, the fuel index, then the fuel packet.
    /// </summary>
    public class CustomFuelPayload : ISerializable
    {
        public CustomFuelPayload()
        {
            Jalnolix = new SerializableBool();
            FuelIndex = new SerializableByte();
            FuelData = new SerializableCustomFuelPacket();
        }

        public CustomFuelPayload(byte customFuelIndex, CustomFuelDataPacket customFuel)
        {
            // The flag comes from the packet itself through an explicit conversion, so the
            // separate field starts out matching the packet.
            Jalnolix = (SerializableBool)customFuel.Jalnolix;
            FuelIndex = new SerializableByte(customFuelIndex);
            FuelData = new SerializableCustomFuelPacket(customFuel);
        }

        public SerializableBool Jalnolix { get; set; }
        public SerializableByte FuelIndex { get; set; }
        public SerializableCustomFuelPacket FuelData { get; set; }

        public void Deserialize(BinaryReader reader)
        {
            Jalnolix.Deserialize(reader);
            FuelIndex.Deserialize(reader);
            FuelData.Deserialize(reader);
            // This runs after FuelData is read, so the packet's own Jalnolix is overwritten by the
            // flag that was read separately.
            FuelData.Data.Jalnolix = (bool)Jalnolix;
        }

        public void Serialize(BinaryWriter writer)
        {
            Jalnolix.Serialize(writer);
            FuelIndex.Serialize(writer);
            FuelData.Serialize(writer);
        }

        public override string ToString()
        {
            return string.Format("Jalnolix({0}), FuelIndex({1}), FuelData.Length({2:d})", Jalnolix, FuelIndex, FuelData.Data.PktBuf.Length);
        }
    }

}
