/*
 * Carries a user logo as width and height, each a little-endian UInt16, followed by raw image
 * bytes. Deserialize takes everything after the four dimension bytes as logo data, so the array
 * length comes from the stream length and not from the width and height.
 */
namespace Discovery
{
    using System.IO;

    public sealed class SerializableUserLogoData : SerializableType<UserLogoData>
    {
        public SerializableUserLogoData()
        {
        }

        public SerializableUserLogoData(UserLogoData from)
            : base(from)
        {
        }

        public override void Deserialize(BinaryReader reader)
        {
            UserLogoData data = new UserLogoData();

            data.UserLogoDim.ActualWidth = reader.ReadUInt16();
            data.UserLogoDim.ActualHeight = reader.ReadUInt16();
            // Example: a 104-byte body read from its start leaves 100 bytes after the dimensions,
            // so the array holds 100 bytes.
            long logoDataCount = reader.BaseStream.Length - reader.BaseStream.Position;
            data.UserLogoArray = new byte[logoDataCount];

            for (long i = 0; i < logoDataCount; ++i)
            {
                try
                {
                    data.UserLogoArray[i] = reader.ReadByte();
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
            writer.Write(this.Data.UserLogoDim.ActualWidth);
            writer.Write(this.Data.UserLogoDim.ActualHeight);

            // The array is written with no length prefix, so the receiver must also take the rest
            // of the message as logo data.
            foreach (byte item in this.Data.UserLogoArray)
            {
                writer.Write(item);
            }
        }

        public static implicit operator SerializableUserLogoData(UserLogoData from)
        {
            return new SerializableUserLogoData(from);
        }

        public static implicit operator UserLogoData(SerializableUserLogoData from)
        {
            return from.Data;
        }
    }
}
