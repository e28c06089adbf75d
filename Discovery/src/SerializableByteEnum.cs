namespace Discovery
{
    using System;

    /// <summary>
    /// Stores an enum as a single byte. Convert.ToByte throws on values outside 0 to 255, so only
    /// enums whose values fit a byte can be used.
    /// </summary>
    public sealed class SerializableByteEnum<T> : SerializableByte where T : struct, IComparable, IFormattable, IConvertible
    {
        public SerializableByteEnum()
        {
        }

        public SerializableByteEnum(T from)
            : base(Convert.ToByte(from))
        {
        }

        /// <summary>
        /// Implicitly converts an enumeration type to SerializableByteEnum.
        /// </summary>
        /// <param name="from">The enumeration value.</param>
        /// <returns>The SerializableByteEnum that wraps the enumeration value.</returns>
        public static implicit operator SerializableByteEnum<T>(T from)
        {
            return new SerializableByteEnum<T>(from);
        }

        /// <summary>
        /// Converts the wrapped byte to an enumeration type.
        /// </summary>
        /// <param name="from">The SerializableByteEnum that wraps the enumeration value.</param>
        /// <returns>The unwrapped enumeration value, converted from the wrapped byte.</returns>
        public static implicit operator T(SerializableByteEnum<T> from)
        {
            // Enum.ToObject accepts any byte, so a value the enum does not define is returned
            // as-is rather than rejected.
            return (T)Enum.ToObject(typeof(T), from.Data);
        }

        public T EnumData
        {
            get { return (T)this; }
        }

        public override String ToString()
        {
            // The value is shown by its enum name when it has one, and as a number otherwise.
            return String.Format("Data({0})", (T)this);
        }
    }
}
