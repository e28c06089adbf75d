/*
 * Three payloads that read and write their fields in declaration order, each field through its own
 * Serialize and Deserialize, so the byte layout follows the field order. The request holds a
 * position byte, the reply a byte-sized sensor enum, and the protection setting holds sensor,
 * enable flag and limit.
 */
namespace Discovery
{
    /// <summary>
    /// The sensor position asked for by GetSensorInPositionCommand.
    /// </summary>
    public class SensorInPositionRequestPayload : ISerializable
    {
        /// <summary>
        /// The parameterless constructors create empty fields so that Deserialize, called on a new
        /// instance such as the ResponseType made by RequestResponse, has objects to fill rather
        /// than null.
        /// </summary>
        public SensorInPositionRequestPayload()
        {
            this.Position = new SerializableByte();
        }

        public SensorInPositionRequestPayload(byte position)
        {
            this.Position = new SerializableByte(position);
        }

        public SerializableByte Position { get; set; }

        public void Deserialize(System.IO.BinaryReader reader)
        {
            this.Position.Deserialize(reader);
        }

        public void Serialize(System.IO.BinaryWriter writer)
        {
            this.Position.Serialize(writer);
        }
    }

    /// <summary>
    /// The sensor installed in the position asked for.
    /// </summary>
    public class SensorInPositionResponsePayload : ISerializable
    {
        public SensorInPositionResponsePayload()
        {
            this.Sensor = new SerializableByteEnum<PCA3_MeasureTypes>();
        }

        public SerializableByteEnum<PCA3_MeasureTypes> Sensor { get; set; }

        public void Deserialize(System.IO.BinaryReader reader)
        {
            this.Sensor.Deserialize(reader);
        }

        public void Serialize(System.IO.BinaryWriter writer)
        {
            this.Sensor.Serialize(writer);
        }
    }

    /// <summary>
    /// A sensor's protection: the sensor, whether it is enabled and its limit.
    /// </summary>
    public class SensorProtectPayload : ISerializable
    {
        public SensorProtectPayload()
        {
            this.Sensor = new SerializableByteEnum<SensorProtectSensor>();
            this.Enable = new SerializableBool();
            this.Limit = new SerializableByteEnum<SensorProtectLimit>();
        }

        public SensorProtectPayload(SensorProtectSensor sensor, bool enable, SensorProtectLimit limit)
        {
            // These assignments rely on conversions from the plain enums and bool to the
            // serializable wrapper types.
            this.Sensor = sensor;
            this.Enable = enable;
            this.Limit = limit;
        }

        public SerializableByteEnum<SensorProtectSensor> Sensor { get; set; }
        public SerializableBool Enable { get; set; }
        public SerializableByteEnum<SensorProtectLimit> Limit { get; set; }

        public void Deserialize(System.IO.BinaryReader reader)
        {
            // Deserialize must read in the same order that Serialize writes; swapping either order
            // would put each byte into the wrong field.
            this.Sensor.Deserialize(reader);
            this.Enable.Deserialize(reader);
            this.Limit.Deserialize(reader);
        }

        public void Serialize(System.IO.BinaryWriter writer)
        {
            this.Sensor.Serialize(writer);
            this.Enable.Serialize(writer);
            this.Limit.Serialize(writer);
        }
    }
}
