/*
 * Bundles a trial-only flag and a calibration text string into one serializable payload. Serialize
 * and Deserialize both handle the flag first and then the text, so the two methods must keep the
 * same field order for data to round-trip.
 */
using System.IO;

namespace Discovery
{
    public class BSmartCalibPayload : ISerializable
    {
        public BSmartCalibPayload()
        {
            TrialOnlyFlag = new SerializableBool();
            BSmartCalibText = new SerializableString("\0\0");
        }

        public BSmartCalibPayload(bool trialOnlyFlag, string bSmartCalibText)
        {
            TrialOnlyFlag = new SerializableBool(trialOnlyFlag);
            // One null character is appended to the caller's text before wrapping, so a string
            // that already ends in a null gets a second one.
            BSmartCalibText = new SerializableString(bSmartCalibText + "\0");
        }

        public SerializableBool TrialOnlyFlag { get; set; }
        public SerializableString BSmartCalibText { get; set; }

        public void Deserialize(BinaryReader reader)
        {
            TrialOnlyFlag.Deserialize(reader);
            BSmartCalibText.Deserialize(reader);
        }

        public void Serialize(BinaryWriter writer)
        {
            TrialOnlyFlag.Serialize(writer);
            BSmartCalibText.Serialize(writer);
        }

        public override string ToString()
        {
            return string.Format("TrialOnlyFlag({0}), BSmartCalibText.Length({1:d}), BSmartCalibText({2})", TrialOnlyFlag, BSmartCalibText.Data.Length, BSmartCalibText.Data);
        }
    }

}
