using System;
using System.Linq;

namespace Discovery
{
    /// <summary>
    /// Measurement data found in the FPro instrument ack packets resulting from RunMeasurement commands.  One of
    /// these entries is for each Measurement_Type that has an associated sensor.  
    /// </summary>
    public class FproMeasurementPayload : ISerializable
    {
        /// <summary>
        /// Every field is created empty so Deserialize can fill each one in place from the reader.
        /// </summary>
        public FproMeasurementPayload()
        {
            this.ADC_Raw = new SerializableInt32();
            this.ADC_ZeroAir = new SerializableInt16();
            this.ADC_Offset = new SerializableInt16();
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
            this.PPMMinutes = new SerializableUInt32();
            this.CalibSource = new SerializableByteEnum<Fpro_CalibrationSource>();
            this.MeasUnits = new SerializableString();
        }

        /// <summary>
        /// ADC computed from both zero and measured samples.
        /// </summary>
        public SerializableInt32 ADC_Raw { get; set; }
        /// <summary>
        ///  zero value from the most recent iZero or iAutozero operation.
        /// </summary>
        public SerializableInt16 ADC_ZeroAir { get; set; }  
        /// <summary>
        ///  configured offset ADC value.
        /// </summary>
        public SerializableInt16 ADC_Offset { get; set; }      
        /// <summary>
        /// Override value is ADC_Raw if the ADCInOverrideFlag is true.
        /// </summary>
        public SerializableInt32 ADC_OverrideValue { get; set; }  
        /// <summary>
        /// Gain computed during an iCalib.  
        /// </summary>
        public SerializableFloat GainOnOffsetADC { get; set; }
        public SerializableRealTimeClock CalibDate { get; set; }  // RTC date of most recent iCalib operation.
        /// <summary>
        /// Calibrated value of the measurement.  
        /// </summary>
        public SerializableFloat ValueComputed { get; set; }  
        public SerializableFloat ZeroValue { get; set; }      // zero value from most recent iZero  
        /// <summary>
        /// Calibration status of the measured value for this channel.  
        /// </summary>
        public SerializableByteEnum<CalibrationStatus> CalibStatus { get; set; }  
        public SerializableByteEnum<ReadingStatus> ReadStatus { get; set; }  // detector status
        public SerializableString ValueString { get; set; }  // value in as readable string.  Uses g format to represent value.
        public SerializableBool ADCInOverrideFlag { get; set; }  // true if value is overridden.
        public SerializableBool CalibStaleFlag { get; set; }  // new flag
        /// <summary>
        /// Total number of PPM Minutes reported for this sensor since its last spawn.  
        /// </summary>
        public SerializableUInt32 PPMMinutes { get; set; }    
        public SerializableByteEnum<Fpro_CalibrationSource> CalibSource { get; set; }  // See calibration source enum.
        public SerializableString MeasUnits { get; set; }  // "PPB", "PPM" or "DEG"

        /// <summary>
        /// This layout differs from PCA2 and PCA3: ADC_Raw and ADC_OverrideValue are 32-bit while
        /// ADC_ZeroAir and ADC_Offset stay 16-bit, and CalibSource sits between PPMMinutes and
        /// MeasUnits. Reusing another model's class would misalign every later field.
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
            this.CalibSource.Deserialize(reader);
            // MeasUnits is last, so any field added earlier shifts its position on the wire.
            this.MeasUnits.Deserialize(reader);
        }

        /// <summary>
        /// Write order mirrors Deserialize field for field; changing one without the other breaks
        /// round trips.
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
            this.CalibSource.Serialize(writer);
            this.MeasUnits.Serialize(writer);
        }

        /// <summary>
        /// The newline splits the long log entry before the status fields for readability.
        /// </summary>
        override public string ToString()
        {
            return String.Format("ADC_Raw({0:d}), ADC_ZeroAir({1:d}), ADC_Offset({2:d}), ADC_OverrideValue({3:d}), " +
                "GainOnOffsetADC({4:g}), CalibDate({5}), ValueComputed({6:g}), ZeroValue({7:g}), \nCalibStatus({8}), ReadStatus({9}), " +
                "ValueString({10}), ADCInOverrideFlag({11}), CalibStaleFlag({12}), PPMMinutes({13:d}), CalibSource({14}), MeasUnits({15})",
                (Int32)this.ADC_Raw, (Int16)this.ADC_ZeroAir, (Int16)this.ADC_Offset, (Int32)this.ADC_OverrideValue,
                (float)this.GainOnOffsetADC, this.CalibDate.Data.GetDateTime(), ((float)this.ValueComputed).ToString(),
                ((float)this.ZeroValue).ToString(), ((CalibrationStatus)this.CalibStatus).ToString(), 
                ((ReadingStatus)this.ReadStatus).ToString(), (string)this.ValueString,
                ((bool)this.ADCInOverrideFlag).ToString(), ((bool)this.CalibStaleFlag).ToString(), (uint)this.PPMMinutes,
                ((Fpro_CalibrationSource)this.CalibSource).ToString(), (string)this.MeasUnits);
        }
    }
}
