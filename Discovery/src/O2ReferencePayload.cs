using System.IO;

namespace Discovery
{
    /// <summary>
    /// This class encapsulates data related to the minimum O2 percent to use in certain
    /// ppm conversions related to the UVUnit and IRUnit instruments.  The user configures
    /// how the instruments should convert all reported ppm results to one of three
    /// standard O2 percent values.  This packet is then used to communicate that information
    /// to the instrument.
    /// </summary>
    public class O2ReferencePayload : ISerializable
    {
        /// <summary>
        /// Both fields start empty and are filled by Deserialize or set before sending.
        /// </summary>
        public O2ReferencePayload()
        {
            this.PollutantSensorType = new SerializableByteEnum<PollutantRefO2>();
            this.O2ReferenceValue = new SerializableByte();       // reference O2 value
        }

        public SerializableByteEnum<PollutantRefO2> PollutantSensorType { get; set; }
        public SerializableByte O2ReferenceValue { get; set; }       // reference O2 value

        /// <summary>
        /// Sensor type is read first, then the one-byte O2 reference value.
        /// </summary>
        public void Deserialize(System.IO.BinaryReader reader)
        {
            this.PollutantSensorType.Deserialize(reader);
            this.O2ReferenceValue.Deserialize(reader);
        }

        public void Serialize(System.IO.BinaryWriter writer)
        {
            this.PollutantSensorType.Serialize(writer);
            this.O2ReferenceValue.Serialize(writer);
        }

        override public string ToString()
        {
            return string.Format("PollutantSensorType({0}), O2ReferenceValue({1:d})",
                ((PollutantRefO2)this.PollutantSensorType).ToString(), (byte)this.O2ReferenceValue);
        }
    }
}
