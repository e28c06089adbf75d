/*
 * Carries a measure type as one byte, a force flag and a signed 32-bit sensor value, serialized
 * and deserialized in that order. The parameterless constructor prepares empty fields for
 * Deserialize, and the other constructor fills them for sending.
 */
using System.IO;

namespace Discovery
{
    public class PCA3ForceADCValuePayload : ISerializable
    {
        public PCA3ForceADCValuePayload()
        {
            SensorMeasure = new SerializableByteEnum<PCA3_MeasureTypes>();
            FlagForceADC = new SerializableBool();
            SensorValue = new SerializableInt32();
        }

        public PCA3ForceADCValuePayload(PCA3_MeasureTypes sensorMeasure, bool flagForceADC, int sensorValue)
        {
            SensorMeasure = new SerializableByteEnum<PCA3_MeasureTypes>(sensorMeasure);
            FlagForceADC = new SerializableBool(flagForceADC);
            // The value is signed, so negative readings pass through unchanged.
            SensorValue = new SerializableInt32(sensorValue);
        }

        public SerializableByteEnum<PCA3_MeasureTypes> SensorMeasure { get; set; }
        public SerializableBool FlagForceADC { get; set; }
        public SerializableInt32 SensorValue { get; set; }

        public void Deserialize(BinaryReader reader)
        {
            SensorMeasure.Deserialize(reader);
            FlagForceADC.Deserialize(reader);
            SensorValue.Deserialize(reader);
        }

        public void Serialize(BinaryWriter writer)
        {
            SensorMeasure.Serialize(writer);
            FlagForceADC.Serialize(writer);
            SensorValue.Serialize(writer);
        }

        public override string ToString()
        {
            // The measure type is cast back to PCA3_MeasureTypes so that its name, rather than its
            // byte value, is printed.
            return string.Format("SensorMeasure({0}), FlagForceADC({1:d}), SensorValue({2:d})", ((PCA3_MeasureTypes)SensorMeasure.Data).ToString(), FlagForceADC.Data, SensorValue.Data);
        }
    }

}
