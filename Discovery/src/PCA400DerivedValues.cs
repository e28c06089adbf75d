namespace Discovery
{
    /// <summary>
    /// The instrument's derived values: one live reading, or one saved record. Fields travel in
    /// the order they are declared here; the combustion outputs take the layout that
    /// JalnolixEquations selects.
    /// </summary>
    public class PCA400DerivedValues : ISerializable
    {
        /// <summary>
        /// Every member gets a holder so Deserialize can fill it in place. Timestamp and FuelCoef
        /// are also given a fresh value object to wrap.
        /// </summary>
        public PCA400DerivedValues()
        {
            this.Timestamp = new SerializableRealTimeClock(new RealTimeClock());
            this.MeasurementMode = new SerializableByteEnum<MeasurementType>();
            this.InstrumentType = new SerializableByte();
            this.FuelIndex = new SerializableByte();
            this.DeltaTType = new SerializableByte();
            this.PressureType = new SerializableByte();
            this.OilDerivative = new SerializableByte();
            this.COO2Ref = new SerializableByte();
            this.NOxO2Ref = new SerializableByte();
            this.SO2O2Ref = new SerializableByte();
            this.DilutionOn = new SerializableByte();
            this.AirFromTComp = new SerializableByte();
            this.JalnolixEquations = new SerializableBool();
            this.FuelCoef = new SerializableCustomFuelPacket(new CustomFuelDataPacket());
            this.O2 = new SerializableFloat();
            this.CO = new SerializableFloat();
            this.NO = new SerializableFloat();
            this.NO2 = new SerializableFloat();
            this.SO2 = new SerializableFloat();
            this.Tstack = new SerializableFloat();
            this.Tair = new SerializableFloat();
            this.DeltaT = new SerializableFloat();
            this.Pressure = new SerializableFloat();
            this.NOTemp = new SerializableFloat();
            this.VBatt = new SerializableFloat();
            this.FlowRate = new SerializableFloat();
            this.SmokeAverage = new SerializableFloat();
            this.BoilerTemp = new SerializableFloat();
            this.EstimateNOx = new SerializableFloat();
            this.CO_O2 = new SerializableFloat();
            this.NO_O2 = new SerializableFloat();
            this.NO2_O2 = new SerializableFloat();
            this.SO2_O2 = new SerializableFloat();
            this.NOX_O2 = new SerializableFloat();
            this.CombAvgTime = new SerializableCombAvgTime();
            this.Status = new PCA3DerivedStatus();
            // The layout of CombustEqnOutputs is not fixed. It is chosen by JalnolixEquations each
            // time it is read or written.
            this.CombustEqnOutputs = new PCA3CombustEqnOutput();
        }

        public SerializableRealTimeClock Timestamp { get; set; }
        public SerializableByteEnum<MeasurementType> MeasurementMode { get; set; }
        public SerializableByte InstrumentType { get; set; }
        public SerializableByte FuelIndex { get; set; }
        public SerializableByte DeltaTType { get; set; }
        public SerializableByte PressureType { get; set; }
        public SerializableByte OilDerivative { get; set; }
        public SerializableByte COO2Ref { get; set; }
        public SerializableByte NOxO2Ref { get; set; }
        public SerializableByte SO2O2Ref { get; set; }
        public SerializableByte DilutionOn { get; set; }
        public SerializableByte AirFromTComp { get; set; }
        public SerializableBool JalnolixEquations { get; set; }
        public SerializableCustomFuelPacket FuelCoef { get; set; }
        public SerializableFloat O2 { get; set; }
        public SerializableFloat CO { get; set; }
        public SerializableFloat NO { get; set; }
        public SerializableFloat NO2 { get; set; }
        public SerializableFloat SO2 { get; set; }
        public SerializableFloat Tstack { get; set; }
        public SerializableFloat Tair { get; set; }
        public SerializableFloat DeltaT { get; set; }
        public SerializableFloat Pressure { get; set; }
        public SerializableFloat NOTemp { get; set; }
        public SerializableFloat VBatt { get; set; }
        public SerializableFloat FlowRate { get; set; }
        public SerializableFloat SmokeAverage { get; set; }
        public SerializableFloat BoilerTemp { get; set; }
        public SerializableFloat EstimateNOx { get; set; }
        public SerializableFloat CO_O2 { get; set; }
        public SerializableFloat NO_O2 { get; set; }
        public SerializableFloat NO2_O2 { get; set; }
        public SerializableFloat SO2_O2 { get; set; }
        public SerializableFloat NOX_O2 { get; set; }
        public SerializableCombAvgTime CombAvgTime { get; set; }
        public PCA3DerivedStatus Status { get; set; }
        public PCA3CombustEqnOutput CombustEqnOutputs { get; set; }

        /// <summary>
        /// Fields are read strictly in declaration order with no tags. Inserting or moving a read
        /// shifts every later field and corrupts the record.
        /// </summary>
        public void Deserialize(System.IO.BinaryReader reader)
        {
            this.Timestamp.Deserialize(reader);
            this.MeasurementMode.Deserialize(reader);
            this.InstrumentType.Deserialize(reader);
            this.FuelIndex.Deserialize(reader);
            this.DeltaTType.Deserialize(reader);
            this.PressureType.Deserialize(reader);
            this.OilDerivative.Deserialize(reader);
            this.COO2Ref.Deserialize(reader);
            this.NOxO2Ref.Deserialize(reader);
            this.SO2O2Ref.Deserialize(reader);
            this.DilutionOn.Deserialize(reader);
            this.AirFromTComp.Deserialize(reader);
            // JalnolixEquations must be read before CombustEqnOutputs, because that last read
            // needs the flag to pick its layout. Keep this read ahead of it.
            this.JalnolixEquations.Deserialize(reader);
            this.FuelCoef.Deserialize(reader);
            this.O2.Deserialize(reader);
            this.CO.Deserialize(reader);
            this.NO.Deserialize(reader);
            this.NO2.Deserialize(reader);
            this.SO2.Deserialize(reader);
            this.Tstack.Deserialize(reader);
            this.Tair.Deserialize(reader);
            this.DeltaT.Deserialize(reader);
            this.Pressure.Deserialize(reader);
            this.NOTemp.Deserialize(reader);
            this.VBatt.Deserialize(reader);
            this.FlowRate.Deserialize(reader);
            this.SmokeAverage.Deserialize(reader);
            this.BoilerTemp.Deserialize(reader);
            this.EstimateNOx.Deserialize(reader);
            this.CO_O2.Deserialize(reader);
            this.NO_O2.Deserialize(reader);
            this.NO2_O2.Deserialize(reader);
            this.SO2_O2.Deserialize(reader);
            this.NOX_O2.Deserialize(reader);
            this.CombAvgTime.Deserialize(reader);
            this.Status.Deserialize(reader);
            // The flag passed here is the value just read above. A record whose flag byte is wrong
            // reads this block with the wrong layout.
            this.CombustEqnOutputs.Deserialize(reader, this.JalnolixEquations);
        }

        /// <summary>
        /// Each write must mirror the read at the same position in Deserialize so a record written
        /// here can be read back.
        /// </summary>
        public void Serialize(System.IO.BinaryWriter writer)
        {
            this.Timestamp.Serialize(writer);
            this.MeasurementMode.Serialize(writer);
            this.InstrumentType.Serialize(writer);
            this.FuelIndex.Serialize(writer);
            this.DeltaTType.Serialize(writer);
            this.PressureType.Serialize(writer);
            this.OilDerivative.Serialize(writer);
            this.COO2Ref.Serialize(writer);
            this.NOxO2Ref.Serialize(writer);
            this.SO2O2Ref.Serialize(writer);
            this.DilutionOn.Serialize(writer);
            this.AirFromTComp.Serialize(writer);
            this.JalnolixEquations.Serialize(writer);
            this.FuelCoef.Serialize(writer);
            this.O2.Serialize(writer);
            this.CO.Serialize(writer);
            this.NO.Serialize(writer);
            this.NO2.Serialize(writer);
            this.SO2.Serialize(writer);
            this.Tstack.Serialize(writer);
            this.Tair.Serialize(writer);
            this.DeltaT.Serialize(writer);
            this.Pressure.Serialize(writer);
            this.NOTemp.Serialize(writer);
            this.VBatt.Serialize(writer);
            this.FlowRate.Serialize(writer);
            this.SmokeAverage.Serialize(writer);
            this.BoilerTemp.Serialize(writer);
            this.EstimateNOx.Serialize(writer);
            this.CO_O2.Serialize(writer);
            this.NO_O2.Serialize(writer);
            this.NO2_O2.Serialize(writer);
            this.SO2_O2.Serialize(writer);
            this.NOX_O2.Serialize(writer);
            this.CombAvgTime.Serialize(writer);
            // Status is written through its RawData but read through Status.Deserialize, so both
            // sides must cover the same bytes.
            this.Status.RawData.Serialize(writer);
            // The layout follows the flag's current value. Changing JalnolixEquations after
            // reading changes what is written here, and the flag byte above already carries the
            // new value.
            this.CombustEqnOutputs.Serialize(writer, this.JalnolixEquations);
        }
    }
}
