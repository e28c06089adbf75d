using System.IO;

namespace Discovery
{
    /// <summary>
    /// This payload type won't actually contain any data - it's just a placeholder type
    /// for serializers and deserializers
    /// </summary>
    public class EmptyPayload : ISerializable
    {
        /// <summary>
        /// No fields, so both Serialize and Deserialize are no-ops.
        /// </summary>
        public EmptyPayload()
        {
        }

        public void Deserialize(BinaryReader reader)
        {
        }

        public void Serialize(BinaryWriter writer)
        {
        }
    }
}
