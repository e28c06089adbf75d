/*
 * Carries one chunk of a larger transfer: its start offset, a 16-bit size, a finished flag and the
 * chunk bytes, serialized and deserialized in that order.
 */
using System.IO;

namespace Discovery
{
    public class SerialChunkedPayload : ISerializable
    {
        public SerialChunkedPayload()
        {
            ChunkStartOffset = new SerializableUInt32();
            ChunkSize = new SerializableUInt16();
            FlagTransferFinished = new SerializableBool();
            ChunkData = new SerializableDataChunk();
        }

        public SerialChunkedPayload(uint chunkStartOffset, ushort chunkSize, bool flagTransferFinished, DataChunk chunkData)
        {
            ChunkStartOffset = new SerializableUInt32(chunkStartOffset);
            // The declared size and the chunk bytes are kept as two independent fields, and
            // ToString reports ChunkSize and the array length side by side.
            ChunkSize = new SerializableUInt16(chunkSize);
            FlagTransferFinished = new SerializableBool(flagTransferFinished);
            ChunkData = new SerializableDataChunk(chunkData);
        }

        public SerializableUInt32 ChunkStartOffset { get; set; }
        public SerializableUInt16 ChunkSize { get; set; }
        public SerializableBool FlagTransferFinished { get; set; }
        public SerializableDataChunk ChunkData { get; set; }

        public void Deserialize(BinaryReader reader)
        {
            ChunkStartOffset.Deserialize(reader);
            ChunkSize.Deserialize(reader);
            FlagTransferFinished.Deserialize(reader);
            // The three fixed fields form a header that is read before the chunk. Reordering these
            // calls without making the same change in Serialize would misalign every later field.
            ChunkData.Deserialize(reader);
        }

        public void Serialize(BinaryWriter writer)
        {
            ChunkStartOffset.Serialize(writer);
            ChunkSize.Serialize(writer);
            FlagTransferFinished.Serialize(writer);
            ChunkData.Serialize(writer);
        }

        public override string ToString()
        {
            return string.Format("ChunkStartOffset({0:d}), ChunkSize({1:d}), FlagTransferFinished({2}), ChunkData.Length({3:d})",
                ChunkStartOffset.Data, ChunkSize.Data, FlagTransferFinished.Data, ChunkData.Data.DataChunkArray.Length);
        }
    }

}
