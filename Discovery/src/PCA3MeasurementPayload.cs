/*
 * Holds one PCA3 sensor's measurement record: four Int32 ADC readings, calibration gain and date,
 * computed and zero values, two status bytes, a value string, override and stale flags, a
 * calibration source, a Dummy1 byte and a units string. Deserialize and Serialize follow the same
 * field order, and both add filler after ValueString so the fields after it line up with the
 * instrument's string buffer; the filler logic in the two methods must be changed together. This
 * record has no PPM-minutes field.
 */
using System;

namespace Discovery
{
    public class PCA3MeasurementPayload : ISerializable
    {
        /// <summary>
        /// Every wrapper is created here because Deserialize and Serialize call into each one
        /// without null checks.
        /// </summary>
        public PCA3MeasurementPayload()
        {
            this.ADC_Raw = new SerializableInt32();
            this.ADC_ZeroAir = new SerializableInt32();
            this.ADC_Offset = new SerializableInt32();
            this.ADC_OverrideValue = new SerializableInt32();
            this.GainOnOffsetADC = new SerializableFloat();
            this.CalibDate = new SerializableRealTimeClock();
            this.ValueComputed = new SerializableFloat();
            this.ZeroValue = new SerializableFloat();
            this.CalibStatus = new SerializableByteEnum<CalibrationStatus>();
            this.ReadStatus = new SerializableByteEnum<ReadingStatus>();
            this.ValueString = new SerializableString();
            this.ADCInOverrideFlag = new SerializableBool();
            this.CalibStaleFlag = new SerializableBool();
            this.CalibSource = new SerializableByteEnum<PCA3_CalibrationSource>();
            this.Dummy1 = new SerializableByte();
            this.MeasUnits = new SerializableString();
        }

        public SerializableInt32 ADC_Raw { get; set; }
        public SerializableInt32 ADC_ZeroAir { get; set; }
        public SerializableInt32 ADC_Offset { get; set; }
        public SerializableInt32 ADC_OverrideValue { get; set; }
        public SerializableFloat GainOnOffsetADC { get; set; }
        public SerializableRealTimeClock CalibDate { get; set; }
        public SerializableFloat ValueComputed { get; set; }
        public SerializableFloat ZeroValue { get; set; }
        public SerializableByteEnum<CalibrationStatus> CalibStatus { get; set; }
        public SerializableByteEnum<ReadingStatus> ReadStatus { get; set; }
        public SerializableString ValueString { get; set; }
        public SerializableBool ADCInOverrideFlag { get; set; }
        public SerializableBool CalibStaleFlag { get; set; }
        public SerializableByteEnum<PCA3_CalibrationSource> CalibSource { get; set; }
        /// <summary>
        /// Dummy1 is read and written between CalibSource and MeasUnits and printed by ToString, so
        /// it keeps its place in the layout.
        /// </summary>
        public SerializableByte Dummy1 { get; set; }
        public SerializableString MeasUnits { get; set; }

        public void Deserialize(System.IO.BinaryReader reader)
        {
            this.ADC_Raw.Deserialize(reader);
            this.ADC_ZeroAir.Deserialize(reader);
            this.ADC_Offset.Deserialize(reader);
            this.ADC_OverrideValue.Deserialize(reader);
            this.GainOnOffsetADC.Deserialize(reader);
            this.CalibDate.Deserialize(reader);
            this.ValueComputed.Deserialize(reader);
            this.ZeroValue.Deserialize(reader);
            this.CalibStatus.Deserialize(reader);
            this.ReadStatus.Deserialize(reader);
            this.ValueString.Deserialize(reader);
            // The filler count depends on the string just read: for a Data of length 4 the loop
            // skips 5 bytes, and for length 9 or more it skips none, since 9 - length is then zero
            // or negative.
            int length = this.ValueString.Data.Length;          // read bytes to fill string buffer on target.
            for (int i = 0; i < (9 - length); ++i)
                reader.ReadByte();
            this.ADCInOverrideFlag.Deserialize(reader);
            this.CalibStaleFlag.Deserialize(reader);
            this.CalibSource.Deserialize(reader);
            this.Dummy1.Deserialize(reader);
            this.MeasUnits.Deserialize(reader);
        }

        /// <summary>
        /// ValueString is padded with zeros to the 9 bytes and terminator that Deserialize reads.
        /// </summary>
        public void Serialize(System.IO.BinaryWriter writer)
        {
            this.ADC_Raw.Serialize(writer);
            this.ADC_ZeroAir.Serialize(writer);
            this.ADC_Offset.Serialize(writer);
            this.ADC_OverrideValue.Serialize(writer);
            this.GainOnOffsetADC.Serialize(writer);
            this.CalibDate.Serialize(writer);
            this.ValueComputed.Serialize(writer);
            this.ZeroValue.Serialize(writer);
            this.CalibStatus.Serialize(writer);
            this.ReadStatus.Serialize(writer);
            this.ValueString.Serialize(writer);
            // Counts encoded bytes with Encoding.Default rather than characters and writes zeros
            // until the count reaches 10; e.g. a 4-byte string gets 6 zero bytes, and a string of
            // 10 or more bytes gets none.
            for (int i = System.Text.Encoding.Default.GetByteCount(this.ValueString.Data); i < 9 + 1; ++i)
                writer.Write((byte)0);
            this.ADCInOverrideFlag.Serialize(writer);
            this.CalibStaleFlag.Serialize(writer);
            this.CalibSource.Serialize(writer);
            this.Dummy1.Serialize(writer);
            this.MeasUnits.Serialize(writer);
        }

        override public string ToString()
        {
            // ZeroAir and Offset are narrowed to Int16 for display, so a stored 70000 prints as
            // 4464, while ADC_Raw and the override value print at full Int32 width.
            return String.Format("ADC_Raw({0:d}), ADC_ZeroAir({1:d}), ADC_Offset({2:d}), ADC_OverrideValue({3:d}), " +
                "GainOnOffsetADC({4:g}), CalibDate({5}), ValueComputed({6:g}), ZeroValue({7:g}), \nCalStatus({8}), ReadStatus({9}), " +
                "ValueString({10}), ADCInOverrideFlag({11}), CalibStaleFlag({12}), CalibSource({13}), Dummy1({14:d}), MeasUnits({15})",
                (Int32)this.ADC_Raw, (Int16)(Int32)this.ADC_ZeroAir, (Int16)(Int32)this.ADC_Offset, (Int32)this.ADC_OverrideValue,
                (float)this.GainOnOffsetADC, this.CalibDate.Data.GetDateTime(), (float)this.ValueComputed, (float)this.ZeroValue,
                ((CalibrationStatus)this.CalibStatus).ToString(),
                ((ReadingStatus)this.ReadStatus).ToString(), (string)this.ValueString,
                ((bool)this.ADCInOverrideFlag).ToString(), ((bool)this.CalibStaleFlag).ToString(),
                ((PCA3_CalibrationSource)this.CalibSource).ToString(), (byte)this.Dummy1,
                (string)this.MeasUnits);
        }
    }
}
