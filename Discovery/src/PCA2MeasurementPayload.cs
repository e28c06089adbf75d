/*
 * Holds one PCA2 sensor's measurement record: raw, zero-air, offset and override ADC readings,
 * calibration gain and date, computed and zero values, calibration and reading status, a text form
 * of the value, override and stale flags, a PPM-minutes total and a units string. Deserialize and
 * Serialize handle the fifteen fields in the same fixed order, which is the layout on the wire, so
 * reordering either method breaks round-tripping. Unlike the Fpro record, ADC_Raw and the override
 * value are Int16 and there is no calibration-source byte, so the two layouts differ.
 */
using System;
using System.Linq;

namespace Discovery
{
    /// <summary>
    /// Measurement data found in the PCA2 instrument ack packets resulting from RunMeasurement commands.  One of
    /// these entries is for each Measurement_Type that has an associated sensor.  
    /// </summary>
    public class PCA2MeasurementPayload : ISerializable
    {
        /// <summary>
        /// Each wrapper is created up front because Deserialize fills the existing objects rather
        /// than assigning new ones; a null property would throw there.
        /// </summary>
        public PCA2MeasurementPayload()
        {
            this.ADC_Raw = new SerializableInt16();
            this.ADC_ZeroAir = new SerializableInt16();
            this.ADC_Offset = new SerializableInt16();
            this.ADC_OverrideValue = new SerializableInt16();
            this.GainOnOffsetADC = new SerializableFloat();
            this.CalibDate = new SerializableRealTimeClock();
            this.ValueComputed = new SerializableFloat();
            this.ZeroValue = new SerializableFloat();
            this.CalibStatus = new SerializableByteEnum<CalibrationStatus>();
            this.ReadStatus = new SerializableByteEnum<ReadingStatus>();
            this.ValueString = new SerializableString();
            this.ADCInOverrideFlag = new SerializableBool();
            this.CalibStaleFlag = new SerializableBool();
            this.PPMMinutes = new SerializableUInt32();
            this.MeasUnits = new SerializableString();
        }

        /// <summary>
        /// All four ADC fields are sixteen-bit here, so each reading is limited to -32768 through
        /// 32767.
        /// </summary>
        public SerializableInt16 ADC_Raw { get; set; }
        public SerializableInt16 ADC_ZeroAir { get; set; }  
        public SerializableInt16 ADC_Offset { get; set; }      
        public SerializableInt16 ADC_OverrideValue { get; set; }  
        public SerializableFloat GainOnOffsetADC { get; set; }
        public SerializableRealTimeClock CalibDate { get; set; }
        public SerializableFloat ValueComputed { get; set; }  
        public SerializableFloat ZeroValue { get; set; }  
        public SerializableByteEnum<CalibrationStatus> CalibStatus { get; set; }  
        public SerializableByteEnum<ReadingStatus> ReadStatus { get; set; }  // detector status
        public SerializableString ValueString { get; set; }  // value in as readable string.  Uses g format to represent value.
        public SerializableBool ADCInOverrideFlag { get; set; }  // true if value is overridden.
        public SerializableBool CalibStaleFlag {get; set;}   // new flag
        public SerializableUInt32 PPMMinutes { get; set; }    
        public SerializableString MeasUnits { get; set; }  // "PPB", "PPM" or "DEG"

        /// <summary>
        /// Fields are consumed in exactly the order the instrument sends them: four ADC values,
        /// gain, date, two floats, two status bytes, the value string, two flags, PPM minutes and
        /// finally the units string.
        /// </summary>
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
            this.ADCInOverrideFlag.Deserialize(reader);
            this.CalibStaleFlag.Deserialize(reader);
            this.PPMMinutes.Deserialize(reader);
            this.MeasUnits.Deserialize(reader);
        }

        /// <summary>
        /// Mirrors Deserialize field for field; when a field is added, both lists must change at
        /// the same position.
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
            this.ADCInOverrideFlag.Serialize(writer);
            this.CalibStaleFlag.Serialize(writer);
            this.PPMMinutes.Serialize(writer);
            this.MeasUnits.Serialize(writer);
        }

        override public string ToString()
        {
            // The calibration date is shown through GetDateTime on the clock data, ValueComputed
            // and ZeroValue are turned into text with float.ToString before formatting, flags
            // print as True or False, and the embedded newline starts a second line at CalStatus.
            return String.Format("ADC_Raw({0:d}), ADC_ZeroAir({1:d}), ADC_Offset({2:d}), ADC_OverrideValue({3:d}), " +
                "GainOnOffsetADC({4:g}), CalibDate({5}), ValueComputed({6:g}), ZeroValue({7:g}), \nCalStatus({8}), ReadStatus({9}), " +
                "ValueString({10}), ADCInOverrideFlag({11}), CalibStaleFlag({12}), PPMMinutes({13:d}), MeasUnits({14})",
                (Int16)this.ADC_Raw, (Int16)this.ADC_ZeroAir, (Int16)this.ADC_Offset, (Int16)this.ADC_OverrideValue,
                (float)this.GainOnOffsetADC, this.CalibDate.Data.GetDateTime(), ((float)this.ValueComputed).ToString(),
                ((float)this.ZeroValue).ToString(), ((CalibrationStatus)this.CalibStatus).ToString(), 
                ((ReadingStatus)this.ReadStatus).ToString(), (string)this.ValueString,
                ((bool)this.ADCInOverrideFlag).ToString(), ((bool)this.CalibStaleFlag).ToString(), (uint)this.PPMMinutes,
                (string)this.MeasUnits);
        }
    }
}
