using System;
using System.Linq;
using System.IO;

namespace Discovery
{
    /// <summary>
    /// Payload from the instrument to the PC acknowledging the beginning of a 
    /// bulk data transfer from the instrument to the PC.
    /// </summary>
    public class StreamStartPayload : ISerializable
    {
        public StreamStartPayload()
        {
            this.StreamState = new SerializableByte();      //stream state as reported by device
            this.MeasurementIds = new SerializableByteArray();
        }

        /// <summary>
        /// StreamState stays at its default, since only the instrument reports state.
        /// </summary>
        public StreamStartPayload(byte[] measurementIds)
        {
            this.StreamState = new SerializableByte();      //stream state as reported by device
            this.MeasurementIds = new SerializableByteArray(measurementIds);
        }

        public SerializableByte StreamState { get; set; }

        /// <summary>
        /// Array of valid enumerated MeasureTypes for this instrument.  The PC requests from this list and expects the instrument
        /// to report data for every signal located there.
        /// </summary>
        public SerializableByteArray MeasurementIds { get; set; }

        /// <summary>
        /// State byte first, then the list of measurement ids.
        /// </summary>
        public void Deserialize(System.IO.BinaryReader reader)
        {
            this.StreamState.Deserialize(reader);
            this.MeasurementIds.Deserialize(reader);
        }

        public void Serialize(System.IO.BinaryWriter writer)
        {
            this.StreamState.Serialize(writer);
            this.MeasurementIds.Serialize(writer);
        }

        override public string ToString()
        {
            return String.Format("StreamState({0:d}), MeasurementIds.Length({1:d})", (byte)this.StreamState, this.MeasurementIds.Data.Length);
        }
    }
}
