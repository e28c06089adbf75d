using System;
using System.Linq;
using System.IO;

namespace Discovery
{
    /// <summary>
    /// Payload from the instrument to the PC describing an array of data previously
    /// requested by the PC with a StreamStart command.
    /// </summary>
    public class StreamPollPayload : ISerializable
    {
        public StreamPollPayload()
        {

            this.StreamState = new SerializableByte();
            this.Length = new SerializableByte();           // buffer length
        }

        /// <summary>
        /// Stream state value is a bit array describing the states of the active streams and the 
        /// results of the current polling session.  Values are defined in STREAM_STATE_* in the target code header.
        /// </summary>
        public SerializableByte StreamState { get; set; }    //stream state as reported by device

        /// <summary>
        /// Represents the number of streams requested by the PC.
        /// </summary>
        public SerializableByte Length { get; set; }           // buffer length

        /// <summary>
        /// Array of packets.
        /// </summary>
        public SerializableStreamPacket[] Packets { get; set; }

        /// <summary>
        /// Override to reset packet lengths in the array once we've received Length
        /// values from the instrument.
        /// </summary>
        /// <param name="reader"></param>
        public void Deserialize(System.IO.BinaryReader reader)
        {
            this.StreamState.Deserialize(reader);
            this.Length.Deserialize(reader);

            // With a Length of zero, Packets is left untouched and the rest of the payload is not
            // read.
            if ((byte)this.Length > 0)
            {
                // Length indicates how many data packets to read from the stream.  We may not have enough room
                // in the ReadBuffer to do the job.
                byte[] arr = reader.ReadBytes(4096);

                // We know that the stream has a 4-byte header and each stream has a 4-byte ID.  The idea here
                // is to allocate the number of Packets entries based on Length while staying within
                // the available buffer room.
                int size = ((arr.Length / (byte)this.Length) - 4) / 4;

                // Create stream and reader for arr.
                using (MemoryStream stream = new MemoryStream(arr))
                {
                    // This replaces the outer reader only inside the block; later reads here come
                    // from the copied bytes.
                    using (reader = new BinaryReader(stream))
                    {
                        this.Packets = new SerializableStreamPacket[(byte)this.Length];
                        for (int i = 0; i < (byte)this.Length; ++i)
                        {
                            this.Packets[i] = new SerializableStreamPacket(size);
                            this.Packets[i].Deserialize(reader);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packets must have been set first; with no packets assigned, the foreach throws.
        /// </summary>
        public void Serialize(System.IO.BinaryWriter writer)
        {
            this.StreamState.Serialize(writer);
            this.Length.Serialize(writer);
            foreach(SerializableStreamPacket packet in this.Packets)
            {
                packet.Serialize(writer);
            }
        }
    }
}
