/*
 * Builds a calibration control command with five fixed fields: command, measure type, first gas
 * value, trial-only flag and second gas value, written and read in that order. The command,
 * measure type and flag all go out as 32-bit unsigned integers rather than bytes. The second gas
 * value is always present on the wire, even when the caller supplies only one value.
 */
using System.IO;

namespace Discovery
{
    public class PCA3CalibControlPayload : ISerializable
    {
        public PCA3CalibControlPayload()
        {
            CalibCommand = new SerializableUInt32();
            MeasureType = new SerializableUInt32();
            Gas1AppliedValue = new SerializableFloat();
            FlagTrialOnly = new SerializableUInt32();
            Gas2AppliedValue = new SerializableFloat();
        }

        public PCA3CalibControlPayload(PCA3_CalibControlCommands calibCommand, PCA3_MeasureTypes measureType, float gas1AppliedValue, bool flagTrialOnly)
        {
            CalibCommand = new SerializableUInt32((uint)calibCommand);
            MeasureType = new SerializableUInt32((uint)measureType);
            Gas1AppliedValue = new SerializableFloat(gas1AppliedValue);
            // The flag is widened to a 32-bit 0 or 1 through BoolToUint instead of being stored as
            // a one-byte bool field.
            FlagTrialOnly = new SerializableUInt32(BoolToUint(flagTrialOnly));
            // With only one gas value, the second field keeps the parameterless SerializableFloat
            // default, so the payload keeps the same layout as the two-gas form.
            Gas2AppliedValue = new SerializableFloat();
        }

        public PCA3CalibControlPayload(PCA3_CalibControlCommands calibCommand, PCA3_MeasureTypes measureType, float gas1AppliedValue, bool flagTrialOnly, float gas2AppliedValue)
        {
            CalibCommand = new SerializableUInt32((uint)calibCommand);
            MeasureType = new SerializableUInt32((uint)measureType);
            Gas1AppliedValue = new SerializableFloat(gas1AppliedValue);
            FlagTrialOnly = new SerializableUInt32(BoolToUint(flagTrialOnly));
            Gas2AppliedValue = new SerializableFloat(gas2AppliedValue);
        }

        public SerializableUInt32 CalibCommand { get; set; }
        public SerializableUInt32 MeasureType { get; set; }
        public SerializableFloat Gas1AppliedValue { get; set; }
        public SerializableUInt32 FlagTrialOnly { get; set; }
        public SerializableFloat Gas2AppliedValue { get; set; }

        public void Deserialize(BinaryReader reader)
        {
            CalibCommand.Deserialize(reader);
            MeasureType.Deserialize(reader);
            Gas1AppliedValue.Deserialize(reader);
            FlagTrialOnly.Deserialize(reader);
            Gas2AppliedValue.Deserialize(reader);
        }

        public void Serialize(BinaryWriter writer)
        {
            CalibCommand.Serialize(writer);
            MeasureType.Serialize(writer);
            Gas1AppliedValue.Serialize(writer);
            FlagTrialOnly.Serialize(writer);
            Gas2AppliedValue.Serialize(writer);
        }

        private uint BoolToUint(bool boolVal)
        {
            // Maps false to 0 and true to 1; the cast on 0 makes both branches of the conditional
            // type uint.
            return (!boolVal) ? (uint)0 : 1;
        }

        public override string ToString()
        {
            // The enum-backed fields print here as raw numbers, and the floats use the general :g
            // format.
            return string.Format("CalibCommand({0:d}), MeasureType({1:d}), Gas1AppliedValue({2:g}), FlagTrialOnly({3:d}), Gas2AppliedValue({4:g})",
                CalibCommand.Data, MeasureType.Data, Gas1AppliedValue.Data, FlagTrialOnly.Data, Gas2AppliedValue.Data);
        }
    }

}
