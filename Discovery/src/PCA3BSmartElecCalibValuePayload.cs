/*
 * Electrical form of the calibration value payload: a one-byte sensor type followed by an
 * electrical calibration block, written and read in that order. Three constructors accept common,
 * temperature or double-input structures and pass each one to the same serializable wrapper, whose
 * own serializer fixes the bytes after the type.
 */
using System.IO;

namespace Discovery
{
    public class PCA3BSmartElecCalibValuePayload : ISerializable
    {
        public PCA3BSmartElecCalibValuePayload()
        {
            // The parameterless constructor creates both fields as empty wrappers so Deserialize
            // can fill them in place; this is the form to build before reading.
            SensorType = new SerializableByteEnum<PCA3_BSmartSensors>();
            CalibData = new SerializablePCA3BSmartElecCalibValueData();
        }

        public PCA3BSmartElecCalibValuePayload(PCA3_BSmartSensors sensorType, PCA3BSmartElecCalibCommon calibData)
        {
            SensorType = new SerializableByteEnum<PCA3_BSmartSensors>(sensorType);
            CalibData = new SerializablePCA3BSmartElecCalibValueData(calibData);
        }

        public PCA3BSmartElecCalibValuePayload(PCA3_BSmartSensors sensorType, PCA3BSmartElecCalibTemp calibData)
        {
            SensorType = new SerializableByteEnum<PCA3_BSmartSensors>(sensorType);
            CalibData = new SerializablePCA3BSmartElecCalibValueData(calibData);
        }

        public PCA3BSmartElecCalibValuePayload(PCA3_BSmartSensors sensorType, PCA3BSmartElecCalibDoubleInput calibData)
        {
            SensorType = new SerializableByteEnum<PCA3_BSmartSensors>(sensorType);
            CalibData = new SerializablePCA3BSmartElecCalibValueData(calibData);
        }

        public SerializableByteEnum<PCA3_BSmartSensors> SensorType { get; set; }
        public SerializablePCA3BSmartElecCalibValueData CalibData { get; set; }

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
            // Only the length of the inner calibration array is shown, not its contents.
            return string.Format("SensorType({0}) CalibData.Length({1:d})", ((PCA3_BSmartSensors)SensorType).ToString(), CalibData.Data.CalibData.Length);
        }
    }

}
