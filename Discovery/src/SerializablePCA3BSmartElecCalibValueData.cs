/*
 * Packs BSmart calibration values of three shapes into the CalibData byte buffer of a
 * PCA3BSmartElecCalibValueData, and moves that buffer to and from the wire. Each typed constructor
 * writes its fields in order with a BinaryWriter over a MemoryStream that wraps the existing
 * buffer, so the buffer's length limits what fits. Serialize sends the whole buffer byte by byte,
 * and Deserialize fills it from the reader's remaining bytes. The implicit conversions let callers
 * pass the plain data type where the wrapper is expected, and the reverse.
 */
namespace Discovery
{
    using System.IO;

    public sealed class SerializablePCA3BSmartElecCalibValueData : SerializableType<PCA3BSmartElecCalibValueData>
    {
        public SerializablePCA3BSmartElecCalibValueData()
        {
        }

        public SerializablePCA3BSmartElecCalibValueData(PCA3BSmartElecCalibCommon calibData)
        {
            PCA3BSmartElecCalibValueData data = new PCA3BSmartElecCalibValueData();

            // A null argument writes nothing, and Data still gets the buffer exactly as the new
            // object created it.
            if (calibData != null)
            {
                // A MemoryStream built on a given array cannot grow, so writing past CalibData's
                // length throws NotSupportedException; the fields below must fit the buffer.
                using (MemoryStream memoryStream = new MemoryStream(data.CalibData))
                {
                    using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                    {
                        binaryWriter.Write(calibData.GainValue);

                        binaryWriter.Write(calibData.CalibDate.RtcSecond);
                        binaryWriter.Write(calibData.CalibDate.RtcMinute);
                        binaryWriter.Write(calibData.CalibDate.RtcHour);
                        binaryWriter.Write(calibData.CalibDate.RtcDayOfWeek);
                        binaryWriter.Write(calibData.CalibDate.RtcDayOfMonth);
                        binaryWriter.Write(calibData.CalibDate.RtcMonth);
                        binaryWriter.Write(calibData.CalibDate.RtcYear);
                    }
                }
            }

            this.Data = data;
        }

        public SerializablePCA3BSmartElecCalibValueData(PCA3BSmartElecCalibTemp calibData)
        {
            PCA3BSmartElecCalibValueData data = new PCA3BSmartElecCalibValueData();

            if (calibData != null)
            {
                using (MemoryStream memoryStream = new MemoryStream(data.CalibData))
                {
                    using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                    {
                        // This shape starts with the same gain and date as the common shape, then
                        // adds Gain2Value and AdcOffsetValue after the date.
                        binaryWriter.Write(calibData.CommonData.GainValue);

                        binaryWriter.Write(calibData.CommonData.CalibDate.RtcSecond);
                        binaryWriter.Write(calibData.CommonData.CalibDate.RtcMinute);
                        binaryWriter.Write(calibData.CommonData.CalibDate.RtcHour);
                        binaryWriter.Write(calibData.CommonData.CalibDate.RtcDayOfWeek);
                        binaryWriter.Write(calibData.CommonData.CalibDate.RtcDayOfMonth);
                        binaryWriter.Write(calibData.CommonData.CalibDate.RtcMonth);
                        binaryWriter.Write(calibData.CommonData.CalibDate.RtcYear);

                        binaryWriter.Write(calibData.Gain2Value);
                        binaryWriter.Write(calibData.AdcOffsetValue);
                    }
                }
            }

            this.Data = data;
        }

        public SerializablePCA3BSmartElecCalibValueData(PCA3BSmartElecCalibDoubleInput calibData)
        {
            PCA3BSmartElecCalibValueData data = new PCA3BSmartElecCalibValueData();

            if (calibData != null)
            {
                using (MemoryStream memoryStream = new MemoryStream(data.CalibData))
                {
                    using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
                    {
                        // Here both gains come before the date, so the date sits at a different
                        // offset than in the other two shapes.
                        binaryWriter.Write(calibData.Gain1Value);
                        binaryWriter.Write(calibData.Gain2Value);

                        binaryWriter.Write(calibData.CalibDate.RtcSecond);
                        binaryWriter.Write(calibData.CalibDate.RtcMinute);
                        binaryWriter.Write(calibData.CalibDate.RtcHour);
                        binaryWriter.Write(calibData.CalibDate.RtcDayOfWeek);
                        binaryWriter.Write(calibData.CalibDate.RtcDayOfMonth);
                        binaryWriter.Write(calibData.CalibDate.RtcMonth);
                        binaryWriter.Write(calibData.CalibDate.RtcYear);
                    }
                }
            }

            this.Data = data;
        }

        public SerializablePCA3BSmartElecCalibValueData(PCA3BSmartElecCalibValueData from)
            : base(from)
        {
        }

        public override void Deserialize(BinaryReader reader)
        {
            PCA3BSmartElecCalibValueData data = new PCA3BSmartElecCalibValueData();

            // The copy starts at the reader's current position, so bytes already consumed are not
            // counted; e.g. Length 40 at Position 8 gives 32 bytes.
            long size = reader.BaseStream.Length, position = reader.BaseStream.Position;

            for (long i = 0, nRemaining = size - position; i < nRemaining; ++i)
            {
                try
                {
                    data.CalibData[i] = reader.ReadByte();
                }
                catch (EndOfStreamException)
                {
                    // The copy stops if the reader runs out before the computed count, and the
                    // rest of CalibData keeps its initial values.
                    break;
                }
            }

            this.Data = data;
        }

        public override void Serialize(BinaryWriter writer)
        {
            // Every byte of the buffer is written, however many the constructor filled, so the
            // message length is set by the buffer size.
            foreach (byte item in this.Data.CalibData)
            {
                writer.Write(item);
            }
        }

        public static implicit operator SerializablePCA3BSmartElecCalibValueData(PCA3BSmartElecCalibValueData from)
        {
            return new SerializablePCA3BSmartElecCalibValueData(from);
        }

        public static implicit operator PCA3BSmartElecCalibValueData(SerializablePCA3BSmartElecCalibValueData from)
        {
            return from.Data;
        }
    }
}
