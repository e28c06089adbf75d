namespace Discovery
{
    using System.IO;

    /// <summary>
    /// Defines an interface for serializing and deserializing to and from a BinaryReader and BinaryWriter.
    /// </summary>
    public interface ISerializable
    {
        /// <summary>
        /// Deserializes an object contained in a byte array using a binary reader.
        /// </summary>
        /// <param name="reader">The binary reader that reads from the byte array.</param>
        void Deserialize(BinaryReader reader);

        /// <summary>
        /// Serializes an object into a byte array using a binary writer.
        /// </summary>
        /// <param name="writer">The binary writer that writes to the byte array.</param>
        void Serialize(BinaryWriter writer);
    }
}
