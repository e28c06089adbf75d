namespace Discovery
{
    /// <summary>
    /// Retrieve the serial number.
    /// </summary>
    public class GetSerialNumberCommand : GetCommand<SerializableString>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetSerialNumberCommand" /> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        public GetSerialNumberCommand(ITransport transport)
            : base(transport)
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // Same command type as SetSerialNumberCommand; zero flags select the read.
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
            // 0x00 marks a read; SetSerialNumberCommand sends 0x20 with the same command type.
            get { return REQUIRED_FLAGS; }
        }
    }
}
