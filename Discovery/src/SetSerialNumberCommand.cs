namespace Discovery
{
    /// <summary>
    /// Set the serial number.
    /// </summary>
    public class SetSerialNumberCommand : SetCommand<SerializableString>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetSerialNumberCommand"/> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        /// <param name="serialNum">The serial number.</param>
        public SetSerialNumberCommand(ITransport transport, string serialNum)
            : base(transport, new SerializableString(serialNum))
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // The serial number travels as a SerializableString payload under the shared command
            // type.
            get { return CommandType.SerialNumber; }
        }

        /// <summary>
        /// Gets the flags.
        /// </summary>
        /// <value>
        /// The flags.
        /// </value>
        public override byte Flags
        {
            // Repeats the SetCommand default of 0x20, the flag that marks a write.
            get { return COMMAND_PROCESSED; }
        }
    }
}
