/*
 * Describes one instrument key press for transfer: the key, stored as a single-byte enum, and a
 * 16-bit press duration. Serialize and Deserialize use the same key-then-duration order, and the
 * parameterless constructor creates the field objects that Deserialize fills in place.
 */
using System.IO;

namespace Discovery
{
    public class FproKeyControlPayload : ISerializable
    {
        public FproKeyControlPayload()
        {
            KeyToControl = new SerializableByteEnum<InstrumentKeys>();
            KeyPressDuration = new SerializableUInt16();
        }

        public FproKeyControlPayload(InstrumentKeys keyToControl, ushort keyPressDuration)
        {
            KeyToControl = new SerializableByteEnum<InstrumentKeys>(keyToControl);
            KeyPressDuration = new SerializableUInt16(keyPressDuration);
        }

        public SerializableByteEnum<InstrumentKeys> KeyToControl { get; set; }
        public SerializableUInt16 KeyPressDuration { get; set; }

        public void Deserialize(BinaryReader reader)
        {
            KeyToControl.Deserialize(reader);
            KeyPressDuration.Deserialize(reader);
        }

        public void Serialize(BinaryWriter writer)
        {
            KeyToControl.Serialize(writer);
            KeyPressDuration.Serialize(writer);
        }

        public override string ToString()
        {
            // Only the duration is formatted with :d; the key is printed through its wrapper's own
            // ToString.
            return string.Format("KeyToControl({0}), KeyPressDuration({1:d})", KeyToControl.ToString(), KeyPressDuration.Data);
        }
    }

}
