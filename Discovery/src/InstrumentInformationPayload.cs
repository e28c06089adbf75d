/*
 * Describes an instrument's identity and limits: model class and operating mode as one-byte enums,
 * the largest receive and transmit payload sizes as UInt16 values, a version string and the list
 * of supported commands. Deserialize and Serialize walk the six fields in one fixed order, so a
 * field added to one method must go in at the same position in the other. ToString turns the enums
 * into names and shows both sizes in decimal and hex.
 */
using System;
using System.IO;

namespace Discovery
{
    public class InstrumentInformationPayload : ISerializable
    {
        /// <summary>
        /// Every field starts as an empty wrapper because Deserialize calls into each one in place
        /// and would throw on a null property.
        /// </summary>
        public InstrumentInformationPayload()
        {
            this.InstrumentModelClass = new SerializableByteEnum<ModelClass>();
            this.OperatingMode = new SerializableByteEnum<OperatingMode>();
            this.MaximumReceiveSize = new SerializableUInt16();
            this.MaximumTransmitSize = new SerializableUInt16();
            this.VersionString = new SerializableConstantSizeString16();
            this.SupportedCommands = new SerializableByteArray();
        }

        public SerializableByteEnum<ModelClass> InstrumentModelClass {get;set;}
        public SerializableByteEnum<OperatingMode> OperatingMode {get;set;}
        public SerializableUInt16 MaximumReceiveSize {get;set;}       // maximum receive payload size
        public SerializableUInt16 MaximumTransmitSize {get;set;}      // maximum transmit payload size
        public SerializableConstantSizeString16 VersionString {get;set;}   // VersionString
        public SerializableByteArray SupportedCommands {get;set;}    // enumerated supported commands

        public void Deserialize(System.IO.BinaryReader reader)
        {
            this.InstrumentModelClass.Deserialize(reader);
            this.OperatingMode.Deserialize(reader);
            this.MaximumReceiveSize.Deserialize(reader);
            this.MaximumTransmitSize.Deserialize(reader);
            this.VersionString.Deserialize(reader);
            // SupportedCommands is read last, after the version string, so anything that follows
            // it in the buffer is left unread.
            this.SupportedCommands.Deserialize(reader);
        }

        public void Serialize(System.IO.BinaryWriter writer)
        {
            this.InstrumentModelClass.Serialize(writer);
            this.OperatingMode.Serialize(writer);
            this.MaximumReceiveSize.Serialize(writer);
            this.MaximumTransmitSize.Serialize(writer);
            this.VersionString.Serialize(writer);
            this.SupportedCommands.Serialize(writer);
        }

        override public string ToString()
        {
            // Each size appears twice from one argument, e.g. a receive size of 512 prints as
            // RxSize(512, 0x200); the command count is cast to Byte, so an array of 300 entries
            // would print as 44.
            return String.Format("Class({0}), Mode({1}), RxSize({2:d}, 0x{2:x}), TxSize({3:d}, 0x{3:x}), Version({4}), SupportedCommands.Len({5:d})",
                ((ModelClass)this.InstrumentModelClass).ToString(), ((OperatingMode)this.OperatingMode).ToString(), (UInt16)this.MaximumReceiveSize,
                (UInt16)this.MaximumTransmitSize, (string)this.VersionString, ((Byte)this.SupportedCommands.Data.Length));
        }
    }
}
