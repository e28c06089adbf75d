/*
 * Carries a sensor's calibration request or result: sensor id, trial-only flag, a status byte and
 * calibration text, always read and written in that order. The constructors differ only in how
 * much the caller supplies. The shorter ones set the flag to false and the status to zero, and
 * default the text to two null characters.
 */
using System.IO;

namespace Discovery
{
    public class PCA3BSmartCalibPayload : ISerializable
    {
        public PCA3BSmartCalibPayload()
        {
            SensorId = new SerializableByte();
            TrialOnlyFlag = new SerializableBool();
            CalibStatus = new SerializableByte();
            BSmartCalibText = new SerializableString("\0\0");
        }

        public PCA3BSmartCalibPayload(byte sensorId)
        {
            SensorId = new SerializableByte(sensorId);
            TrialOnlyFlag = new SerializableBool(false);
            // Status is fixed at zero here; only the four-argument constructor takes it from a
            // BSmartCalibReturnStatus.
            CalibStatus = new SerializableByte(0);
            BSmartCalibText = new SerializableString("\0\0");
        }
        public PCA3BSmartCalibPayload(byte sensorId, bool trialOnlyFlag, string bSmartCalibText)
        {
            SensorId = new SerializableByte(sensorId);
            TrialOnlyFlag = new SerializableBool(trialOnlyFlag);
            CalibStatus = new SerializableByte(0);
            // One null character is appended to the caller's text before it is wrapped.
            BSmartCalibText = new SerializableString(bSmartCalibText + "\0");
        }

        public PCA3BSmartCalibPayload(byte sensorId, bool trialOnlyFlag, BSmartCalibReturnStatus calibStatus, string bSmartCalibText)
        {
            SensorId = new SerializableByte(sensorId);
            TrialOnlyFlag = new SerializableBool(trialOnlyFlag);
            // The enum is narrowed to a byte, so only values that fit in eight bits survive the
            // cast unchanged.
            CalibStatus = new SerializableByte((byte)calibStatus);
            BSmartCalibText = new SerializableString(bSmartCalibText + "\0");
        }

        public SerializableByte SensorId { get; set; }
        public SerializableBool TrialOnlyFlag { get; set; }
        public SerializableByte CalibStatus { get; set; }
        public SerializableString BSmartCalibText { get; set; }

        public void Deserialize(BinaryReader reader)
        {
            SensorId.Deserialize(reader);
            TrialOnlyFlag.Deserialize(reader);
            CalibStatus.Deserialize(reader);
            BSmartCalibText.Deserialize(reader);
        }

        public void Serialize(BinaryWriter writer)
        {
            SensorId.Serialize(writer);
            TrialOnlyFlag.Serialize(writer);
            CalibStatus.Serialize(writer);
            BSmartCalibText.Serialize(writer);
        }

        public override string ToString()
        {
            // CalibStatus is shown twice, once as the raw byte and once cast back to
            // BSmartCalibReturnStatus, so a byte with no defined name still prints as a number.
            return string.Format("SensorId({0:d}), TrialOnlyFlag({1}), CalibStatus({2:d}, {3}), BSmartCalibText.Length({4:d}), BSmartCalibText({5})",
                SensorId.Data, TrialOnlyFlag.Data, CalibStatus.Data, ((BSmartCalibReturnStatus)CalibStatus.Data).ToString(), BSmartCalibText.Data.Length, BSmartCalibText.Data);
        }
    }

}
