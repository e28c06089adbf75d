/*
 * Reads and writes a RealTimeClock as consecutive fields: second, minute, hour, day of week, day
 * of month, month, then year. Deserialize builds a new value and assigns Data only after all reads
 * succeed, so a short stream throws EndOfStreamException from BinaryReader and leaves Data as it
 * was.
 */
namespace Discovery
{
    using System.IO;

    public sealed class SerializableRealTimeClock : SerializableType<RealTimeClock>
    {
        public SerializableRealTimeClock()
        {
        }

        public SerializableRealTimeClock(RealTimeClock from)
            : base(from)
        {
        }

        public override void Deserialize(BinaryReader reader)
        {
            RealTimeClock data = new RealTimeClock();

            data.RtcSecond = reader.ReadByte();
            data.RtcMinute = reader.ReadByte();
            data.RtcHour = reader.ReadByte();
            data.RtcDayOfWeek = reader.ReadByte();
            data.RtcDayOfMonth = reader.ReadByte();
            data.RtcMonth = reader.ReadByte();
            // The year is the only wide field, read as a little-endian UInt16, so a full record
            // read here is eight bytes.
            data.RtcYear = reader.ReadUInt16();

            this.Data = data;
        }

        public override void Serialize(BinaryWriter writer)
        {
            // The field order must match Deserialize, or a round-tripped clock comes back with
            // shifted fields.
            writer.Write(this.Data.RtcSecond);
            writer.Write(this.Data.RtcMinute);
            writer.Write(this.Data.RtcHour);
            writer.Write(this.Data.RtcDayOfWeek);
            writer.Write(this.Data.RtcDayOfMonth);
            writer.Write(this.Data.RtcMonth);
            writer.Write(this.Data.RtcYear);
        }

        public static implicit operator SerializableRealTimeClock(RealTimeClock from)
        {
            return new SerializableRealTimeClock(from);
        }

        public static implicit operator RealTimeClock(SerializableRealTimeClock from)
        {
            return from.Data;
        }
    }
}
