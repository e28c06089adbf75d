/*
 * Carries one sensor's PPM-minutes total for the PCA3 measure types: a one-byte SensorIndex enum
 * followed by a UInt32 count, read and written in that same order so the two stream methods mirror
 * each other.
 */
using System.IO;

namespace Discovery
{
    public class PCA3PPMMinutesPayload : ISerializable
    {
        public PCA3PPMMinutesPayload()
        {
            this.SensorIndex = new SerializableByteEnum<PCA3_MeasureTypes>();
            this.PPMMinutes = new SerializableUInt32();
        }

        public SerializableByteEnum<PCA3_MeasureTypes> SensorIndex { get; set; }
        public SerializableUInt32 PPMMinutes { get; set; }

        public void Deserialize(System.IO.BinaryReader reader)
        {
            this.SensorIndex.Deserialize(reader);
            this.PPMMinutes.Deserialize(reader);
        }

        public void Serialize(System.IO.BinaryWriter writer)
        {
            this.SensorIndex.Serialize(writer);
            this.PPMMinutes.Serialize(writer);
        }

        override public string ToString()
        {
            // The sensor prints by its PCA3_MeasureTypes name and the count in decimal; a byte
            // with no matching enum name prints as its number.
            return string.Format("SensorIndex({0}) PPMMinutes({1:d})",
                ((PCA3_MeasureTypes)this.SensorIndex).ToString(), (uint)this.PPMMinutes);
        }
    }
}
