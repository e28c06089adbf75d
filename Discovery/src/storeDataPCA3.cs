/*
 * Decodes packed status words from a binary stream into ReadingStatus values. PCA3DerivedStatus
 * reads one 64-bit word and splits it into four 16-bit groups, each starting with five 3-bit
 * fields, with a 1-bit flag after the last group's fields. PCA3CombustEqnOutput reads one of two
 * float layouts, chosen by a boolean, and then splits its 16-bit status word into 3-bit fields for
 * that layout. Both pass a running bit position by ref to PayloadHelper.GetBitfieldValue, so
 * fields must be extracted in order. The ISerializable overloads that cannot be used throw
 * NotSupportedException.
 */
namespace Discovery
{
    using System;

    public class PCA3DerivedStatus : ISerializable
    {
        public PCA3DerivedStatus()
        {
            // RawData must exist before Deserialize reads into it.
            this.RawData = new SerializableUInt64();
        }

        public void Deserialize(System.IO.BinaryReader reader)
        {
            this.RawData.Deserialize(reader);
            // The status properties are rebuilt only here. Assigning RawData directly leaves them
            // unchanged until the next Deserialize.
            this.parseBitfield();
        }

        private void parseBitfield()
        {
            // u is the running bit position. Each 3-bit read moves it forward, so five reads take
            // it from 0 to 15.
            int u = 0;
            this.O2Status = (ReadingStatus)getData(ref u, 3) ;
            this.COStatus = (ReadingStatus)getData(ref u, 3) ;
            this.TairStatus = (ReadingStatus)getData(ref u, 3) ;
            this.TstackStatus = (ReadingStatus)getData(ref u, 3) ;
            this.DeltaTStatus = (ReadingStatus)getData(ref u, 3) ;
            // Jumps to the next multiple of 16 above u. After the first five fields u is 15, and
            // ((15/16)+1)*16 = 16, so bit 15 is left unused and the next group starts at bit 16.
            // This relies on u being below the boundary; at u = 16 it would jump to 32.
            u = ((u / 16) + 1) * 16;
            this.PressureStatus = (ReadingStatus)getData(ref u, 3) ;
            this.NOTempStatus = (ReadingStatus)getData(ref u, 3) ;
            this.NOStatus = (ReadingStatus)getData(ref u, 3) ;
            this.NO2Status = (ReadingStatus)getData(ref u, 3) ;
            this.SO2Status = (ReadingStatus)getData(ref u, 3) ;
            // Same jump for the second group: the fields end at 31, and u becomes 32.
            u = ((u / 16) + 1) * 16;
            this.NO_O2Status = (ReadingStatus)getData(ref u, 3) ;
            this.NO2_O2Status = (ReadingStatus)getData(ref u, 3) ;
            this.NOX_O2Status = (ReadingStatus)getData(ref u, 3) ;
            this.SO2_O2Status = (ReadingStatus)getData(ref u, 3) ;
            this.CO_O2Status = (ReadingStatus)getData(ref u, 3) ;
            // The third group's fields end at 47, and u becomes 48 for the last group.
            u = ((u / 16) + 1) * 16;
            this.VBattStatus = (ReadingStatus)getData(ref u, 3) ;
            this.FlowRateStatus = (ReadingStatus)getData(ref u, 3) ;
            this.AvgSmokeStatus = (ReadingStatus)getData(ref u, 3) ;
            this.OilDerivativeStatus = (ReadingStatus)getData(ref u, 3) ;
            this.BoilerTemperatureStatus = (ReadingStatus)getData(ref u, 3) ;
            // The five fields of the last group end at bit 63, so this one-bit flag takes bit 63
            // and the 64-bit word is used exactly, with no skip.
            this.CO2MaxOverride = (getData(ref u, 1) == 1);
        }

        private ulong getData(ref int pos, int size)
        {
            // RawData is converted to ulong through the wrapper's explicit cast on every call. pos
            // is passed by ref so that the helper can move it past the field.
            return PayloadHelper.GetBitfieldValue((ulong)RawData, ref pos, size);
        }

        public ReadingStatus O2Status { get; set; }
        public ReadingStatus COStatus { get; set; }
        public ReadingStatus TairStatus { get; set; }
        public ReadingStatus TstackStatus { get; set; }
        public ReadingStatus DeltaTStatus { get; set; }
        public ReadingStatus PressureStatus { get; set; }
        public ReadingStatus NOTempStatus { get; set; }
        public ReadingStatus NOStatus { get; set; }
        public ReadingStatus NO2Status { get; set; }
        public ReadingStatus SO2Status { get; set; }
        public ReadingStatus NO_O2Status { get; set; }
        public ReadingStatus NO2_O2Status { get; set; }
        public ReadingStatus NOX_O2Status { get; set; }
        public ReadingStatus SO2_O2Status { get; set; }
        public ReadingStatus CO_O2Status { get; set; }
        public ReadingStatus VBattStatus { get; set; }
        public ReadingStatus FlowRateStatus { get; set; }
        public ReadingStatus AvgSmokeStatus { get; set; }
        public ReadingStatus OilDerivativeStatus { get; set; }
        public ReadingStatus BoilerTemperatureStatus { get; set; }
        public bool CO2MaxOverride { get; set; }
        public SerializableUInt64 RawData { get; set; }

        public void Serialize(System.IO.BinaryWriter writer)
        {
            // This status is decode-only; writing it always throws.
            throw new NotSupportedException();
        }
    }
    public class PCA3CombustEqnOutput : ISerializable
    {
        /// <summary>
        /// Both result sets are held at once, but Deserialize fills only the one matching its flag.
        /// The other keeps its empty wrappers.
        /// </summary>
        public PCA3ZalteroCombustEqnOutput Zaltero;
        public PCA3SiegertCombustEqnOutput Sieg;

        /// <summary>
        /// Zaltero and Sieg are structs stored in fields, so setting their properties through
        /// this.Zaltero and this.Sieg changes the stored values. The same assignments on a copied
        /// local would not.
        /// </summary>
        public PCA3CombustEqnOutput()
        {
            this.Zaltero = new PCA3ZalteroCombustEqnOutput();
            this.Zaltero.Eff = new SerializableFloat();
            this.Zaltero.CO2 = new SerializableFloat();
            this.Zaltero.EA = new SerializableFloat();

            this.Sieg = new PCA3SiegertCombustEqnOutput();
            this.Sieg.Lambda = new SerializableFloat();
            this.Sieg.CO2 = new SerializableFloat();
            this.Sieg.Eta = new SerializableFloat();
            this.Sieg.COReftoCO2 = new SerializableFloat();
            this.Sieg.QA = new SerializableFloat();
            this.status = new SerializableUInt16();
        }

        public void Deserialize(System.IO.BinaryReader reader)
        {
            // The layout depends on the flag, so only the two-argument overload reads.
            throw new NotSupportedException();
        }

        public void Deserialize(System.IO.BinaryReader reader, bool bJalnolixEquations)
        {
            if (bJalnolixEquations == false)
            {
                // The false branch fills Sieg: five floats, then the 16-bit status word.
                this.Sieg.Lambda.Deserialize(reader);
                this.Sieg.CO2.Deserialize(reader);
                this.Sieg.Eta.Deserialize(reader);
                this.Sieg.COReftoCO2.Deserialize(reader);
                this.Sieg.QA.Deserialize(reader);
                this.status.Deserialize(reader);
                // Must follow status.Deserialize, because ParseBitfields reads the status word
                // just loaded.
                this.ParseBitfields(bJalnolixEquations);
                // Skips 2 bytes so both branches consume the same span. If each float takes four
                // bytes, that is 5×4+2+2 = 24, and the other branch is 3×4+2+10 = 24.
                reader.ReadBytes(2);
            }
            else
            {                
                // The true branch fills Zaltero: three floats, then the status word.
                this.Zaltero.Eff.Deserialize(reader);
                this.Zaltero.CO2.Deserialize(reader);
                this.Zaltero.EA.Deserialize(reader);
                this.status.Deserialize(reader);
                this.ParseBitfields(bJalnolixEquations);
                // Skips 10 padding bytes to reach the same end position as the other branch.
                reader.ReadBytes(10);
            }
        }

        public void Serialize(System.IO.BinaryWriter writer)
        {
            // Writing needs the layout flag, so only the two-argument overload writes.
            throw new NotSupportedException();
        }

        public void Serialize(System.IO.BinaryWriter writer, bool bJalnolixEquations)
        {
            if (bJalnolixEquations == false)
            {
                this.Sieg.Lambda.Serialize(writer);
                this.Sieg.CO2.Serialize(writer);
                this.Sieg.Eta.Serialize(writer);
                this.Sieg.COReftoCO2.Serialize(writer);
                this.Sieg.QA.Serialize(writer);
                this.status.Serialize(writer);
                UInt16 pad = 0;
                // This 2-byte zero pad mirrors ReadBytes(2) in Deserialize.
                writer.Write(pad);
            }
            else
            {                
                this.Zaltero.Eff.Serialize(writer);
                this.Zaltero.CO2.Serialize(writer);
                this.Zaltero.EA.Serialize(writer);
                this.status.Serialize(writer);
                UInt64 pad = 0;
                UInt16 pad2 = 0;
                // A UInt64 and a UInt16 together make the 10 zero bytes that Deserialize skips.
                writer.Write(pad);
                writer.Write(pad2);
            }
        }

        public void ParseBitfields(bool bJalnolixEquations)
        {
            // Both layouts start at bit 0 of the same status word.
            int u = 0;
            if (bJalnolixEquations == false)
            {
                PCA3SiegertOutStatus status = new PCA3SiegertOutStatus();
                // The Siegert statuses take five 3-bit fields, bits 0 to 14, in this order.
                status.LamdaStatus  = this.getStatus(ref u);
                status.CO2Status = this.getStatus(ref u);
                status.EtaStatus = this.getStatus( ref u);
                status.COReftoCO2Status = this.getStatus(ref u);
                status.QAStatus =  this.getStatus(ref u);
                // The status struct is built locally and then stored, because its properties
                // belong to a struct held inside Sieg.
                this.Sieg.Status = status;
            }
            else
            {                
                PCA3ZalteroOutStatus status = new PCA3ZalteroOutStatus();
                // The Zaltero statuses take three 3-bit fields, bits 0 to 8.
                status.EffStatus = this.getStatus(ref u);
                status.CO2Status = this.getStatus(ref u);
                status.EAStatus = this.getStatus(ref u);
                this.Zaltero.Status = status;
            }
        }

        private ReadingStatus getStatus(ref int pos)
        {
            // Reads 3 bits at pos from the status word, a value from 0 to 7, narrows it to byte
            // and then casts it to ReadingStatus.
            return (ReadingStatus)(Byte)PayloadHelper.GetBitfieldValue((UInt16)status, ref pos, 3);
        }
        public struct PCA3ZalteroCombustEqnOutput
        {
            public SerializableFloat Eff { get; set; }
            public SerializableFloat CO2 { get; set; }
            public SerializableFloat EA { get; set; }
            public PCA3CombustEqnOutput.PCA3ZalteroOutStatus Status { get; set; }
        }
        public struct PCA3SiegertCombustEqnOutput
        {
            public SerializableFloat Lambda { get; set; }
            public SerializableFloat CO2 { get; set; }
            public SerializableFloat Eta { get; set; }
            public SerializableFloat COReftoCO2 { get; set; }
            public SerializableFloat QA { get; set; }
            public PCA3CombustEqnOutput.PCA3SiegertOutStatus Status { get; set; }
        }

        public struct PCA3ZalteroOutStatus
        {
            public ReadingStatus EffStatus { get; set; }

            public ReadingStatus CO2Status { get; set; }

            public ReadingStatus EAStatus { get; set; }
        }

        public struct PCA3SiegertOutStatus
        {
            public ReadingStatus LamdaStatus { get; set; }
            public ReadingStatus CO2Status { get; set; }
            public ReadingStatus EtaStatus { get; set; }
            public ReadingStatus COReftoCO2Status { get; set; }
            public ReadingStatus QAStatus { get; set; }
        }
        /// <summary>
        /// Raw status word shared by both layouts; ParseBitfields decodes from it after each read.
        /// </summary>
        public SerializableUInt16 status { get; set; }

	}
}
