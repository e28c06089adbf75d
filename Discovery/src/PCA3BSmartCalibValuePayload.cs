/*
 * Pairs a sensor type, sent as one byte, with a calibration value block for that sensor, written
 * straight after the type. The two typed constructors accept single-input or double-input
 * calibration data and hand either one to the same serializable wrapper. That wrapper's
 * serializer, not this class, decides the bytes that follow the type.
 */
using System.IO;

namespace Discovery
{
    public class PCA3BSmartCalibValuePayload : ISerializable
    {
        public PCA3BSmartCalibValuePayload()
        {
            SensorType = new SerializableByteEnum<PCA3_BSmartSensors>();
            CalibData = new SerializablePCA3BSmartCalibValueData();
        }

        public PCA3BSmartCalibValuePayload(PCA3_BSmartSensors sensorType, PCA3BSmartCalibSingleInput calibData)
        {
            SensorType = new SerializableByteEnum<PCA3_BSmartSensors>(sensorType);
            CalibData = new SerializablePCA3BSmartCalibValueData(calibData);
        }

        public PCA3BSmartCalibValuePayload(PCA3_BSmartSensors sensorType, PCA3BSmartCalibDoubleInput calibData)
        {
            SensorType = new SerializableByteEnum<PCA3_BSmartSensors>(sensorType);
            CalibData = new SerializablePCA3BSmartCalibValueData(calibData);
        }

        public SerializableByteEnum<PCA3_BSmartSensors> SensorType { get; set; }
        public SerializablePCA3BSmartCalibValueData CalibData { get; set; }

        public void Deserialize(BinaryReader reader)
        {
            SensorType.Deserialize(reader);
            CalibData.Deserialize(reader);
        }

        public void Serialize(BinaryWriter writer)
        {
            SensorType.Serialize(writer);
            CalibData.Serialize(writer);
        }

        public override string ToString()
        {
            // The reported length is that of the wrapper's inner CalibData, not of the whole
            // payload.
            return string.Format("SensorType({0}) CalibData.Length({1:d})", ((PCA3_BSmartSensors)SensorType).ToString(), CalibData.Data.CalibData.Length);
        }
    }

}
