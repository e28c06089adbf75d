/*
 * Carries a StreamPacket as a four-byte timestamp followed by single-precision samples. The sample
 * count is not on the wire: the reading side must be built with the expected count, while the
 * packet constructor takes it from the packet's Samples length.
 */
namespace Discovery
{
    using System.IO;

    public sealed class SerializableStreamPacket : SerializableType<StreamPacket>
    {
        public int SampleCount { get; private set; }

        public SerializableStreamPacket(int sampleCount)
        {
            this.SampleCount = sampleCount;
        }

        public SerializableStreamPacket(StreamPacket from)
            : base(from)
        {
            this.SampleCount = from.Samples.Length;
        }

        public override void Deserialize(BinaryReader reader)
        {
            StreamPacket data = new StreamPacket();

            // The timestamp is read outside the try, so a stream shorter than four bytes throws;
            // with 3 samples a full packet is 4 + 3 × 4 = 16 bytes.
            data.Timestamp = reader.ReadUInt32();

            // The array is sized from SampleCount up front; if the stream ends early the catch
            // stops the loop and the unread slots stay 0.
            data.Samples = new float[this.SampleCount];

            for (int i = 0; i < this.SampleCount; ++i)
            {
                try
                {
                    data.Samples[i] = reader.ReadSingle();
                }
                catch (EndOfStreamException)
                {
                    break;
                }
            }

            this.Data = data;
        }

        public override void Serialize(BinaryWriter writer)
        {
            // No count is written, so the receiver must already know how many samples follow the
            // timestamp.
            writer.Write(this.Data.Timestamp);

            foreach (float item in this.Data.Samples)
            {
                writer.Write(item);
            }
        }

        public static implicit operator SerializableStreamPacket(StreamPacket from)
        {
            return new SerializableStreamPacket(from);
        }

        public static implicit operator StreamPacket(SerializableStreamPacket from)
        {
            return from.Data;
        }
    }
}
