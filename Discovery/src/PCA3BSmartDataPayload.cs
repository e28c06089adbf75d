/*
 * Holds one step of a sensor enumeration: a completion flag, a sensor count and the sensors' text
 * data. Writing always emits all three fields. Reading skips the text only when the stream is
 * exhausted and the count is zero, which leaves the default single-null text in place.
 */
using System.IO;

namespace Discovery
{
    public class PCA3BSmartDataPayload : ISerializable
    {
        public PCA3BSmartDataPayload()
        {
            FlagEnumerationComplete = new SerializableBool();
            NumberOfSensors = new SerializableByte();
            SensorDataText = new SerializableString("\0");
        }

        public PCA3BSmartDataPayload(bool enumComplete, byte numSensors)
        {
            FlagEnumerationComplete = new SerializableBool(enumComplete);
            NumberOfSensors = new SerializableByte(numSensors);
            SensorDataText = new SerializableString("\0");
        }

        public SerializableBool FlagEnumerationComplete { get; set; }
        public SerializableByte NumberOfSensors { get; set; }
        public SerializableString SensorDataText { get; set; }

        public void Deserialize(BinaryReader reader)
        {
            FlagEnumerationComplete.Deserialize(reader);
            NumberOfSensors.Deserialize(reader);
            // SensorDataText payload size seems to be dependent on
            // the number of sensormeasuredata returned.
            // So decodes SensorDataText string only if data remains or Number of sensors != 0
            if (((reader.BaseStream.Length - reader.BaseStream.Position) != 0) || (NumberOfSensors.Data != 0))
            {
                // For example, a reply that ends right after a zero count leaves no bytes past
                // Position, so this read is skipped. A zero count with bytes remaining, or any
                // nonzero count, still reads the text.
                SensorDataText.Deserialize(reader);
            }
        }

        public void Serialize(BinaryWriter writer)
        {
            FlagEnumerationComplete.Serialize(writer);
            NumberOfSensors.Serialize(writer);
            SensorDataText.Serialize(writer);
        }

        public override string ToString()
        {
            return string.Format("FlagEnumerationComplete({0}), NumberOfSensors({1:d}), SensorDataText.Length({2:d}), SensorDataText({3})",
                FlagEnumerationComplete.Data, NumberOfSensors.Data, SensorDataText.Data.Length, SensorDataText.Data);
        }
    }

}
