/*
 * Carries only the logo dimensions, width then height, each a little-endian UInt16, which makes
 * four bytes in all.
 */
namespace Discovery
{
    using System.IO;

    public sealed class SerializableUserLogoHeader : SerializableType<UserLogoHeader>
    {
        public SerializableUserLogoHeader()
        {
        }

        public SerializableUserLogoHeader(UserLogoHeader from)
            : base(from)
        {
        }

        public override void Deserialize(BinaryReader reader)
        {
            UserLogoHeader data = new UserLogoHeader();

            // This matches the first four bytes that SerializableUserLogoData reads, with no image
            // bytes after them.
            data.ActualWidth = reader.ReadUInt16();
            data.ActualHeight = reader.ReadUInt16();

            this.Data = data;
        }

        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(this.Data.ActualWidth);
            writer.Write(this.Data.ActualHeight);
        }

        public static implicit operator SerializableUserLogoHeader(UserLogoHeader from)
        {
            return new SerializableUserLogoHeader(from);
        }

        public static implicit operator UserLogoHeader(SerializableUserLogoHeader from)
        {
            return from.Data;
        }
    }
}
