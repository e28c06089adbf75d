using System;

namespace Discovery
{
    /// <summary>
    /// Retrieve count for various settings.
    /// </summary>
    public class GetSettingCountCommand : SettingCommand<SerializableUInt32>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetSettingCountCommand" /> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        /// <param name="setting">The setting.</param>
        public GetSettingCountCommand(ITransport transport, SettingCountList setting)
            : base(transport, new SerializableUInt32((uint)setting))
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // The setting selector is sent as a 32-bit value and the count comes back in the same
            // payload type.
            get { return CommandType.SettingCount; }
        }

        /// <summary>
        /// Gets the flags.
        /// </summary>
        /// <value>
        /// The flags.
        /// </value>
        public override byte Flags
        {
            // Zero flags make this a read; the count replaces the selector in the reply.
            get { return REQUIRED_FLAGS; }
        }
    }
}
