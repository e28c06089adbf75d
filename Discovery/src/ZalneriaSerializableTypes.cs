/*
 * Wrappers that each hold one value in Data and write or read it in a fixed binary layout through
 * BinaryWriter and BinaryReader, so message bodies can be built from and parsed into typed fields.
 * Numbers, bools and enums use the reader's little-endian fixed widths. Strings are
 * zero-terminated or padded into a fixed-size field, arrays start with a one-byte count, and the
 * chunk, flash and calibration types take every byte left in the stream. Deserialize stores its
 * result in Data. The implicit operators convert between each wrapper and its raw value in both
 * directions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using log4net;

namespace Discovery
{
    #region SerializableType

    /// <summary>
    /// Base for every wrapper: subclasses give the byte layout in Serialize and Deserialize, and
    /// only they and the constructors can change Data.
    /// </summary>
    public abstract class SerializableType<T> : ISerializable
    {
        #region Constructors

        /// <summary>
        /// Leaves Data at the default of T, which is null for strings and arrays, so such wrappers
        /// need a value or a Deserialize call before Serialize.
        /// </summary>
        public SerializableType()
        {
            this.Data = default(T);
        }

        public SerializableType(T from)
        {
            this.Data = from;
        }

        #endregion

        #region Properties

        public T Data { get; protected set; }
    
        #endregion

        #region Methods

        public abstract void Deserialize(BinaryReader reader);

        public abstract void Serialize(BinaryWriter writer);

        public override string ToString()
        {
            return string.Format("Data({0})", this.Data);
        }

        #endregion
    }

    #endregion

    #region SerializableConstantSizeString

    /// <summary>
    /// A string stored in exactly ConstantSize bytes, padded with zero bytes; subclasses fix the
    /// size.
    /// </summary>
    public abstract class SerializableConstantSizeString : SerializableType<string>
    {
        #region Constructors

        public SerializableConstantSizeString(string from)
            : base(from)
        {
        }

        #endregion

        #region Properties

        protected abstract int ConstantSize
        {
            get;
        }

        #endregion

        #region ISerializable

        /// <summary>
        /// Reads the whole field, then keeps the bytes before the first zero. With a 16-byte field
        /// holding 41 42 43 00 followed by padding, index stops at 3 and Data becomes ABC. A field
        /// with no zero is decoded in full.
        /// </summary>
        public override void Deserialize(BinaryReader reader)
        {
            byte[] read = reader.ReadBytes(ConstantSize);
            int index = 0;
            while (index < ConstantSize && read[index] != 0x00)
            {
                ++index;
            }
            this.Data = Encoding.UTF8.GetString(read, 0, index);
        }

        public override void Serialize(BinaryWriter writer)
        {
            // The new array starts as all zeros, so any bytes after the encoded text become
            // padding.
            byte[] toWrite = new byte[ConstantSize];

            int size;
            // A string whose UTF-8 form is longer than the field throws rather than being cut. A
            // string of exactly ConstantSize bytes is allowed and is stored with no zero
            // terminator, which Deserialize handles by stopping at the field end.
            if ((size = Encoding.UTF8.GetByteCount(this.Data)) > ConstantSize)
            {
                throw new InvalidOperationException(string.Format("String must be encodable in {0} bytes.", ConstantSize));
            }

            Encoding.UTF8.GetBytes(this.Data, 0, this.Data.Length, toWrite, 0);

            writer.Write(toWrite);
        }
        #endregion
    }

    #endregion

    #region SerializableByte

    /// <summary>
    /// A single byte on the wire, written and read as is.
    /// </summary>
    public class SerializableByte : SerializableType<byte>
    {
        #region Constructors

        public SerializableByte()
            : base()
        {
        }

        public SerializableByte(byte from)
            : base(from)
        {
        }

        #endregion

        #region ISerializable

        public override void Deserialize(BinaryReader reader)
        {
            this.Data = reader.ReadByte();
        }

        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(this.Data);
        }

        public static implicit operator SerializableByte(byte from)
        {
            return new SerializableByte(from);
        }

        /// <summary>
        /// Converting a null wrapper to its raw value throws NullReferenceException, because Data
        /// is read from the wrapper; this holds for every wrapper-to-value operator here.
        /// </summary>
        public static implicit operator byte(SerializableByte from)
        {
            return from.Data;
        }

        #endregion
    }

    #endregion

    #region SerializableInt16

    /// <summary>
    /// Two bytes, low byte first: the value 0x1234 is written as 34 12.
    /// </summary>
    public sealed class SerializableInt16 : SerializableType<Int16>
    {
        #region Constructors

        public SerializableInt16()
            : base()
        {
        }

        public SerializableInt16(Int16 from)
            : base(from)
        {
        }

        #endregion

        #region ISerializable

        public override void Deserialize(BinaryReader reader)
        {
            this.Data = reader.ReadInt16();
        }

        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(this.Data);
        }

        public static implicit operator SerializableInt16(Int16 from)
        {
            return new SerializableInt16(from);
        }

        public static implicit operator Int16(SerializableInt16 from)
        {
            return from.Data;
        }

        #endregion
    }

    #endregion
  
    #region SerializableUInt16

    /// <summary>
    /// Two bytes, low byte first; same width as SerializableInt16 but read as unsigned.
    /// </summary>
    public sealed class SerializableUInt16 : SerializableType<UInt16>
    {
        #region Constructors

        public SerializableUInt16()
            : base()
        {
        }

        public SerializableUInt16(UInt16 from)
            : base(from)
        {
        }

        #endregion

        #region ISerializable

        public override void Deserialize(BinaryReader reader)
        {
            this.Data = reader.ReadUInt16();
        }

        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(this.Data);
        }

        public static implicit operator SerializableUInt16(UInt16 from)
        {
            return new SerializableUInt16(from);
        }

        public static implicit operator UInt16(SerializableUInt16 from)
        {
            return from.Data;
        }

        #endregion
    }

    #endregion
  
    #region SerializableInt32

    /// <summary>
    /// Four bytes, low byte first: the value 1 is written as 01 00 00 00.
    /// </summary>
    public sealed class SerializableInt32 : SerializableType<Int32>
    {
        #region Constructors

        public SerializableInt32()
            : base()
        {
        }

        public SerializableInt32(Int32 from)
            : base(from)
        {
        }

        #endregion

        #region ISerializable

        public override void Deserialize(BinaryReader reader)
        {
            this.Data = reader.ReadInt32();
        }

        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(this.Data);
        }

        public static implicit operator SerializableInt32(Int32 from)
        {
            return new SerializableInt32(from);
        }

        public static implicit operator Int32(SerializableInt32 from)
        {
            return from.Data;
        }

        #endregion
    }

    #endregion
  
    #region SerializableUInt32

    /// <summary>
    /// Four bytes, low byte first, read as unsigned.
    /// </summary>
    public sealed class SerializableUInt32 : SerializableType<UInt32>
    {
        #region Constructors

        public SerializableUInt32()
            : base()
        {
        }

        public SerializableUInt32(UInt32 from)
            : base(from)
        {
        }

        #endregion

        #region ISerializable

        public override void Deserialize(BinaryReader reader)
        {
            this.Data = reader.ReadUInt32();
        }

        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(this.Data);
        }

        public static implicit operator SerializableUInt32(UInt32 from)
        {
            return new SerializableUInt32(from);
        }

        public static implicit operator UInt32(SerializableUInt32 from)
        {
            return from.Data;
        }

        #endregion
    }

    #endregion

    #region UInt64

    /// <summary>
    /// Eight bytes, low byte first, read as unsigned.
    /// </summary>
    public sealed class SerializableUInt64 : SerializableType<UInt64>
    {
        #region Constructors

        public SerializableUInt64()
            : base()
        {
        }

        public SerializableUInt64(UInt64 from)
            : base(from)
        {
        }

        #endregion

        #region ISerializable

        public override void Deserialize(BinaryReader reader)
        {
            this.Data = reader.ReadUInt64();
        }

        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(this.Data);
        }

        public static implicit operator SerializableUInt64(UInt64 from)
        {
            return new SerializableUInt64(from);
        }

        public static implicit operator UInt64(SerializableUInt64 from)
        {
            return from.Data;
        }

        #endregion
    }

    #endregion
  
    #region SerializableBool

    /// <summary>
    /// One byte: BinaryWriter writes 1 for true and 0 for false, and ReadBoolean treats any nonzero
    /// byte as true.
    /// </summary>
    public sealed class SerializableBool : SerializableType<bool>
    {
        #region Constructors

        public SerializableBool()
            : base()
        {
        }

        public SerializableBool(bool from)
            : base(from)
        {
        }

        #endregion

        #region ISerializable

        public override void Deserialize(BinaryReader reader)
        {
            this.Data = reader.ReadBoolean();
        }

        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(this.Data);
        }

        public static implicit operator SerializableBool(bool from)
        {
            return new SerializableBool(from);
        }

        public static implicit operator bool(SerializableBool from)
        {
            return from.Data;
        }

        #endregion
    }

    #endregion

    #region SerializableFloat

    /// <summary>
    /// Four bytes in IEEE single-precision form, low byte first.
    /// </summary>
    public sealed class SerializableFloat : SerializableType<float>
    {
        #region Constructors

        public SerializableFloat()
            : base()
        {
        }

        public SerializableFloat(float from)
            : base(from)
        {
        }

        #endregion

        #region ISerializable

        public override void Deserialize(BinaryReader reader)
        {
            this.Data = reader.ReadSingle();
        }

        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(this.Data);
        }

        public static implicit operator SerializableFloat(float from)
        {
            return new SerializableFloat(from);
        }

        public static implicit operator float(SerializableFloat from)
        {
            return from.Data;
        }

        #endregion
    }

    #endregion

    #region SerializableString

    public sealed class SerializableString : SerializableType<string>
    {
        #region Constructors

        public SerializableString()
            : base()
        {
        }

        public SerializableString(string from)
            : base(from)
        {
        }

        #endregion

        #region ISerializable

        /// <summary>
        /// Collects bytes up to a zero byte, which is consumed but not stored. If the stream ends
        /// before a zero, ReadByte throws EndOfStreamException.
        /// </summary>
        public override void Deserialize(BinaryReader reader)
        {
            List<byte> read = new List<byte>();
            
            byte singleByte;
            while ((singleByte = reader.ReadByte()) != 0)
            {
                read.Add(singleByte);
            }

            // Encoding.Default depends on the platform, so text matches across machines only for
            // ASCII characters.
            this.Data = System.Text.Encoding.Default.GetString(read.ToArray());
        }

        public override void Serialize(BinaryWriter writer)
        {
            // Writes only the encoded characters, with no length prefix.
            writer.Write(System.Text.Encoding.Default.GetBytes(this.Data));
        }

        public static implicit operator SerializableString(string from)
        {
            return new SerializableString(from);
        }

        public static implicit operator string(SerializableString from)
        {
            return from.Data;
        }

        #endregion
    }

    #endregion

    #region SerializableConstantSizeString16

    /// <summary>
    /// Fixed 16-byte string field; the parameterless constructor starts from an empty string, so
    /// Serialize then writes 16 zero bytes.
    /// </summary>
    public sealed class SerializableConstantSizeString16 : SerializableConstantSizeString
    {
        #region Constructors

        public SerializableConstantSizeString16()
            : this(string.Empty)
        {
        }

        public SerializableConstantSizeString16(string from) : base(from)
        {
        }

        #endregion

        #region Properties

        protected override int ConstantSize
        {
            get { return 16; }
        }

        #endregion

        #region ISerializable

        public static implicit operator SerializableConstantSizeString16(string from)
        {
            return new SerializableConstantSizeString16(from);
        }

        public static implicit operator string(SerializableConstantSizeString16 from)
        {
            return from.Data;
        }

        #endregion
    }

    #endregion

    #region SerializableConstantSizeString20

    /// <summary>
    /// Fixed 20-byte string field, laid out like the 16-byte form.
    /// </summary>
    public sealed class SerializableConstantSizeString20 : SerializableConstantSizeString
    {
        #region Constructors

        public SerializableConstantSizeString20()
            : this(string.Empty)
        {
        }

        public SerializableConstantSizeString20(string from) : base(from)
        {
        }

        #endregion

        #region Properties

        protected override int ConstantSize
        {
            get { return 20; }
        }

        #endregion

        #region ISerializable

        public static implicit operator SerializableConstantSizeString20(string from)
        {
            return new SerializableConstantSizeString20(from);
        }

        public static implicit operator string(SerializableConstantSizeString20 from)
        {
            return from.Data;
        }

        #endregion

    }

    #endregion
    
    #region SerializableByteArray

    /// <summary>
    /// A one-byte length followed by that many raw bytes.
    /// </summary>
    public sealed class SerializableByteArray : SerializableType<byte[]>
    {
        #region Constructors

        public SerializableByteArray()
            : base()
        {
        }

        public SerializableByteArray(byte[] from)
            : base(from)
        {
        }

        #endregion

        #region ISerializable

        public override void Deserialize(BinaryReader reader)
        {
            // The count is one byte, so at most 255 bytes follow. Near the stream end, ReadBytes
            // can return fewer than the count.
            byte size = reader.ReadByte();
            this.Data = reader.ReadBytes(size);
        }

        public override void Serialize(BinaryWriter writer)
        {
            // The length is cast to a byte, so the format carries arrays of 1 to 255 bytes.
            if (Data != null && Data.Length > 0)
            {
                writer.Write((byte)this.Data.Length);
                writer.Write(this.Data);
            }
            else
            {
                // solve issue with request for ModelInformation packet because byte arrays are null
                writer.Write((byte)0);
                writer.Write((byte)0);
            }
        }

        public static implicit operator SerializableByteArray(byte[] from)
        {
            return new SerializableByteArray(from);
        }

        public static implicit operator byte[](SerializableByteArray from)
        {
            return from.Data;
        }

        #endregion
    }

    #endregion

    #region SerializableUInt16Array

    /// <summary>
    /// A one-byte element count followed by two-byte little-endian elements when reading; writing
    /// emits the elements only.
    /// </summary>
    public sealed class SerializableUInt16Array : SerializableType<UInt16[]>
    {
        #region Constructors

        public SerializableUInt16Array()
            : base()
        {
        }

        public SerializableUInt16Array(UInt16[] from)
            : base(from)
        {
        }

        #endregion

        #region ISerializable

        /// <summary>
        /// Allocates the array from the count first, so a count of 3 reads 6 more bytes. Stream end
        /// before that throws EndOfStreamException.
        /// </summary>
        public override void Deserialize(BinaryReader reader)
        {
            byte size = reader.ReadByte();
            this.Data = new UInt16[size];
            for (int x = 0; x < size; ++x)
            {
                this.Data[x] = reader.ReadUInt16();
            }
        }

        /// <summary>
        /// Used when the element count is known outside the stream, so no count byte is read. A
        /// length of 0 gives an empty array.
        /// </summary>
        public void Deserialize(BinaryReader reader, byte _length)
        {
            byte size = _length;
            this.Data = new UInt16[size];
            for (int x = 0; x < size; ++x)
            {
                this.Data[x] = reader.ReadUInt16();
            }
        }

        public override void Serialize(BinaryWriter writer)
        {
            int x = 0;
            // solve issue with request for ModelInformation packet because byte arrays are null
            if (Data != null && Data.Length > 0)
            {
                // Writes each element as two bytes in order; no count precedes them.
                while (x < this.Data.Length)
                {
                    writer.Write(this.Data[x++]);
                }
            }
            else
            {
                // When Data is null or empty, two zero bytes are written.
                writer.Write((byte)0);
                writer.Write((byte)0);
            }
        }

        public static implicit operator SerializableUInt16Array(UInt16[] from)
        {
            return new SerializableUInt16Array(from);
        }

        public static implicit operator UInt16[](SerializableUInt16Array from)
        {
            return from.Data;
        }

        #endregion
    }

    #endregion
    
    #region SerializableByteCntZeroTermStringArray

    /// <summary>
    /// A one-byte string count followed by that many zero-terminated strings in the platform
    /// default encoding.
    /// </summary>
    public sealed class SerializableByteCntZeroTermStringArray : SerializableType<string[]>
    {
        #region Constructors

        public SerializableByteCntZeroTermStringArray()
            : base()
        {
        }

        public SerializableByteCntZeroTermStringArray(string[] from)
            : base(from)
        {
        }

        #endregion

        #region ISerializable

        public override void Deserialize(BinaryReader reader)
        {
            byte size = reader.ReadByte();
            this.Data = new string[size];
            
            // Each string is read up to and including its zero byte, so the next string starts
            // right after it. The bytes 02 41 00 42 43 00 give {A, BC} for ASCII text.
            for (int x = 0; x < size; ++x)
            {
                List<byte> read = new List<byte>();

                byte singleByte;
                while ((singleByte = reader.ReadByte()) != 0)
                {
                    read.Add(singleByte);
                }
                this.Data[x] = System.Text.Encoding.Default.GetString(read.ToArray());
            }
        }

        /// <summary>
        /// Each string is written with the zero terminator that Deserialize expects.
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            // solve issue with request for ModelInformation packet because byte arrays are null
            if (Data != null && Data.Length > 0)
            {
                // The count is cast to a byte, so only arrays of 1 to 255 strings can be
                // represented.
                writer.Write((byte)Data.Length);
                for (int x = 0; x < this.Data.Length; ++x)
                {
                    writer.Write(System.Text.Encoding.Default.GetBytes(this.Data[x]));
                    writer.Write((byte)0);
                }
            }
            else
            {
                // When Data is null or empty, two zero bytes are written.
                writer.Write((byte)0);
                writer.Write((byte)0);
            }
        }

        public static implicit operator SerializableByteCntZeroTermStringArray(string[] from)
        {
            return new SerializableByteCntZeroTermStringArray(from);
        }

        public static implicit operator string[](SerializableByteCntZeroTermStringArray from)
        {
            return from.Data;
        }

        public override string ToString()
        {
            // Shows the strings comma-separated inside braces, for example {A, BC}.
            return "{" + String.Join(", ", Data) + "}";
        }

        #endregion
    }

    #endregion
    
    #region SerializableTimeMeterType

    /// <summary>
    /// The enum travels as its four-byte unsigned value, low byte first; any value read back is
    /// cast without a range check.
    /// </summary>
    public sealed class SerializableTimeMeterType : SerializableType<TimeMeterTypes>
    {
        #region Constructors

        public SerializableTimeMeterType()
            : base()
        {
        }

        public SerializableTimeMeterType(TimeMeterTypes from)
            : base(from)
        {
        }

        #endregion

        #region ISerializable

        public override void Deserialize(BinaryReader reader)
        {
            this.Data = (TimeMeterTypes)reader.ReadUInt32();
        }

        public override void Serialize(BinaryWriter writer)
        {
            writer.Write((UInt32)this.Data);
        }

        public static implicit operator SerializableTimeMeterType(TimeMeterTypes from)
        {
            return new SerializableTimeMeterType(from);
        }

        public static implicit operator TimeMeterTypes(SerializableTimeMeterType from)
        {
            return from.Data;
        }

        #endregion
    }

    #endregion
    
    #region SerializableCustomFuelPacket

    /// <summary>
    /// Carries the fixed-length byte buffer of a CustomFuelDataPacket as raw bytes with no length
    /// prefix.
    /// </summary>
    public sealed class SerializableCustomFuelPacket : SerializableType<CustomFuelDataPacket>
    {
        #region Constructors

        public SerializableCustomFuelPacket()
            : base()
        {
        }

        public SerializableCustomFuelPacket(byte[] pktbuf)
            : base()
        {
            // Builds the packet from a caller-supplied buffer; how pktbuf is used is up to
            // CustomFuelDataPacket.
            this.Data = new CustomFuelDataPacket(pktbuf);
        }

        public SerializableCustomFuelPacket(CustomFuelDataPacket from)
            : base(from)
        {
        }

        #endregion

        #region ISerializable

        public override void Deserialize(BinaryReader reader)
        {
            CustomFuelDataPacket fromFuelpkt = new CustomFuelDataPacket();
            // Reads at most PktBuf.Length bytes. If the stream ends first, the loop stops and the
            // rest of PktBuf keeps what the new packet held.
            for (int i = 0; i < fromFuelpkt.PktBuf.Length; ++i)
            {
                try
                {
                    fromFuelpkt.PktBuf[i] = reader.ReadByte();
                }
                catch (EndOfStreamException) { break; }
            }

            this.Data = fromFuelpkt;
        }

        public override void Serialize(BinaryWriter writer)
        {
            // Writes the whole buffer, so the output length always equals PktBuf.Length.
            foreach (byte b in this.Data.PktBuf)
            {
                writer.Write(b);
            }
        }

        public static implicit operator SerializableCustomFuelPacket(CustomFuelDataPacket from)
        {
            return new SerializableCustomFuelPacket(from);
        }

        public static implicit operator CustomFuelDataPacket(SerializableCustomFuelPacket from)
        {
            return from.Data;
        }

        #endregion
    }

    #endregion

    #region SerializableDataChunk

    /// <summary>
    /// Carries whatever bytes remain in the stream as one opaque chunk.
    /// </summary>
    public sealed class SerializableDataChunk : SerializableType<DataChunk>
    {
        #region Constructors

        public SerializableDataChunk()
            : base()
        {
        }

        public SerializableDataChunk(DataChunk from)
            : base(from)
        {
        }

        #endregion

        #region ISerializable

        public override void Deserialize(BinaryReader reader)
        {
            DataChunk dataChunk = new DataChunk();

            // Needs a seekable stream because it reads Length and Position. With a 10-byte stream
            // at position 2, z is 8 and eight bytes are copied.
            long x = reader.BaseStream.Length;
            long y = reader.BaseStream.Position;
            long z = x - y;

            dataChunk.DataChunkArray = new byte[z];

            for (long i = 0; i < z; ++i)
            {
                try
                {
                    dataChunk.DataChunkArray[i] = reader.ReadByte();
                }
                catch (EndOfStreamException) { break; }
            }

            this.Data = dataChunk;
        }

        public override void Serialize(BinaryWriter writer)
        {
            // Writes the chunk with no length prefix, so the reader must know where it ends, as
            // Deserialize does by consuming the rest of the stream.
            foreach (byte b in this.Data.DataChunkArray)
            {
                writer.Write(b);
            }
        }

        public static implicit operator SerializableDataChunk(DataChunk from)
        {
            return new SerializableDataChunk(from);
        }

        public static implicit operator DataChunk(SerializableDataChunk from)
        {
            return from.Data;
        }

        #endregion
    }

    #endregion

    #region SerializableFlashProgramData

    /// <summary>
    /// Carries the remaining stream bytes as flash program data, with no prefix or header.
    /// </summary>
    public sealed class SerializableFlashProgramData : SerializableType<FlashProgramData>
    {
        #region Constructors

        public SerializableFlashProgramData()
            : base()
        {
        }

        public SerializableFlashProgramData(FlashProgramData from)
            : base(from)
        {
        }

        #endregion

        #region ISerializable

        public override void Deserialize(BinaryReader reader)
        {
            FlashProgramData tempData = new FlashProgramData();
            long stopPosition = reader.BaseStream.Length;
            long startPosition = reader.BaseStream.Position;
            // The byte count is everything left in the stream: a 40-byte stream at position 4
            // gives 36 bytes.
            long numByte = stopPosition - startPosition;
            tempData.FlashPgmData = new byte[numByte];

            for (long i = 0; i < numByte; ++i)
            {
                try
                {
                    tempData.FlashPgmData[i] = reader.ReadByte();
                }
                catch (EndOfStreamException) { break; }
            }

            this.Data = tempData;
        }

        public override void Serialize(BinaryWriter writer)
        {
            foreach (byte b in this.Data.FlashPgmData)
            {
                writer.Write(b);
            }
        }

        public static implicit operator SerializableFlashProgramData(FlashProgramData from)
        {
            return new SerializableFlashProgramData(from);
        }

        public static implicit operator FlashProgramData(SerializableFlashProgramData from)
        {
            return from.Data;
        }

        #endregion

    }

    #endregion

    #region SerializableFlashPkgData

    /// <summary>
    /// A flash package laid out as an 18-byte header followed by program bytes: a two-byte CRC, a
    /// 10-byte ASCII version, a four-byte start address, then one byte each for instrument model
    /// and processor class.
    /// </summary>
    public sealed class SerializableFlashPkgData : SerializableType<FlashPkgData>
    {
        #region Constructors

        public SerializableFlashPkgData()
            : base()
        {
        }

        public SerializableFlashPkgData(FlashPkgData from)
            : base(from)
        {
        }

        #endregion

        #region ISerializable

        /// <summary>
        /// Fills the fields of the existing Data instead of creating a new one, so Data must
        /// already hold a FlashPkgData with its PkgProgramData ready to take the array.
        /// </summary>
        public override void Deserialize(BinaryReader reader)
        {
            // Stream length is read before the header, but the program size is computed after it:
            // a 50-byte stream read from position 0 leaves 32 program bytes.
            long stopPosition = reader.BaseStream.Length;


            this.Data.PkgCRC = reader.ReadUInt16();

            Byte[] buffer = reader.ReadBytes(10);
            // All 10 bytes are decoded, so zero padding from Serialize remains part of
            // PkgAppVersion as NUL characters.
            this.Data.PkgAppVersion = ASCIIEncoding.ASCII.GetString(buffer);

            this.Data.PkgStartAddress = reader.ReadUInt32();

            this.Data.PkgInstrumentModel = (ModelClass)reader.ReadByte();

            this.Data.PkgProcessorClass = reader.ReadByte();

            long startPosition = reader.BaseStream.Position;
            long numByte = stopPosition - startPosition;
            this.Data.PkgProgramData.FlashPgmData = new byte[numByte];

            for (long i = 0; i < numByte; ++i)
            {
                try
                {
                    this.Data.PkgProgramData.FlashPgmData[i] = reader.ReadByte();
                }
                catch (EndOfStreamException) { break; }
            }

        }

        public override void Serialize(BinaryWriter writer)
        {

            writer.Write(this.Data.PkgCRC);
            // Pads a shorter version with zero characters to 10 bytes. PadRight never trims, so a
            // version of 10 characters or more is written at its full length.
            writer.Write(Encoding.ASCII.GetBytes(this.Data.PkgAppVersion.PadRight(10, '\0')));
            writer.Write(this.Data.PkgStartAddress);
            writer.Write((byte)this.Data.PkgInstrumentModel);
            writer.Write(this.Data.PkgProcessorClass);

            // Program bytes follow the header directly, with no length, matching Deserialize,
            // which takes the rest of the stream.
            foreach (byte b in this.Data.PkgProgramData.FlashPgmData)
            {
                writer.Write(b);
            }
        }

        public static implicit operator SerializableFlashPkgData(FlashPkgData from)
        {
            return new SerializableFlashPkgData(from);
        }

        public static implicit operator FlashPkgData(SerializableFlashPkgData from)
        {
            return from.Data;
        }

        #endregion

    }

    #endregion

    #region SerializablePCA3BSmartCalibValueData

    /// <summary>
    /// Carries a calibration record as the raw bytes of CalibData; the constructors pack
    /// single-input or double-input calibration values into that buffer.
    /// </summary>
    public sealed class SerializablePCA3BSmartCalibValueData : SerializableType<PCA3BSmartCalibValueData>
    {
        #region Constructors

        public SerializablePCA3BSmartCalibValueData()
            : base()
        {
        }


        /// <summary>
        /// Writes into the existing CalibData array through a MemoryStream of fixed capacity, so
        /// the fields must fit within that array's length. A null input leaves CalibData as the new
        /// record holds it.
        /// </summary>
        public SerializablePCA3BSmartCalibValueData(PCA3BSmartCalibSingleInput calibData)
        {
            PCA3BSmartCalibValueData tempData = new PCA3BSmartCalibValueData();

            if (calibData != null)
            {
                using (MemoryStream sendStream = new MemoryStream(tempData.CalibData))
                using (BinaryWriter sendWriter = new BinaryWriter(sendStream))
                {
                    // The field order here defines the record layout: gain first, then the clock
                    // fields from second up to year, then the source as one byte.
                    sendWriter.Write(calibData.GainValue);
                    sendWriter.Write(calibData.CalibDate.RtcSecond);
                    sendWriter.Write(calibData.CalibDate.RtcMinute);
                    sendWriter.Write(calibData.CalibDate.RtcHour);
                    sendWriter.Write(calibData.CalibDate.RtcDayOfWeek);
                    sendWriter.Write(calibData.CalibDate.RtcDayOfMonth);
                    sendWriter.Write(calibData.CalibDate.RtcMonth);
                    sendWriter.Write(calibData.CalibDate.RtcYear);
                    sendWriter.Write((byte)calibData.CalibSource);
                }
            }
            this.Data = tempData;
        }

        /// <summary>
        /// Same packing as the single-input form, but with four gain values first and a trailing
        /// electrode-1-only flag after the source byte.
        /// </summary>
        public SerializablePCA3BSmartCalibValueData(PCA3BSmartCalibDoubleInput calibData)
        {
            PCA3BSmartCalibValueData tempData = new PCA3BSmartCalibValueData();

            if (calibData != null)
            {
                using (MemoryStream sendStream = new MemoryStream(tempData.CalibData))
                using (BinaryWriter sendWriter = new BinaryWriter(sendStream))
                {
                    sendWriter.Write(calibData.Elec1GainValue);
                    sendWriter.Write(calibData.Elec1CrossGainValue);
                    sendWriter.Write(calibData.Elec2GainValue);
                    sendWriter.Write(calibData.Elec2CrossGainValue);
                    sendWriter.Write(calibData.CalibDate.RtcSecond);
                    sendWriter.Write(calibData.CalibDate.RtcMinute);
                    sendWriter.Write(calibData.CalibDate.RtcHour);
                    sendWriter.Write(calibData.CalibDate.RtcDayOfWeek);
                    sendWriter.Write(calibData.CalibDate.RtcDayOfMonth);
                    sendWriter.Write(calibData.CalibDate.RtcMonth);
                    sendWriter.Write(calibData.CalibDate.RtcYear);
                    sendWriter.Write((byte)calibData.CalibSource);
                    sendWriter.Write(calibData.FlagElec1OnlyCalib);
                }
            }
            this.Data = tempData;
        }

        public SerializablePCA3BSmartCalibValueData(PCA3BSmartCalibValueData from)
            : base(from)
        {
        }

        #endregion

        #region ISerializable

        public override void Deserialize(BinaryReader reader)
        {
            PCA3BSmartCalibValueData tempData = new PCA3BSmartCalibValueData();
            long stopPosition = reader.BaseStream.Length;
            long startPosition = reader.BaseStream.Position;
            long numByte = stopPosition - startPosition;

            // Copies the remaining stream bytes into CalibData from index 0 onward; a short stream
            // leaves the later bytes as the new record holds them.
            for (long i = 0; i < numByte; ++i)
            {
                try
                {
                    tempData.CalibData[i] = reader.ReadByte();
                }
                catch (EndOfStreamException) { break; }
            }

            this.Data = tempData;
        }

        public override void Serialize(BinaryWriter writer)
        {
            // Writes the whole CalibData buffer with no length prefix.
            foreach (byte b in this.Data.CalibData)
            {
                writer.Write(b);
            }
        }

        public static implicit operator SerializablePCA3BSmartCalibValueData(PCA3BSmartCalibValueData from)
        {
            return new SerializablePCA3BSmartCalibValueData(from);
        }

        public static implicit operator PCA3BSmartCalibValueData(SerializablePCA3BSmartCalibValueData from)
        {
            return from.Data;
        }
        #endregion
    }

    #endregion
}
