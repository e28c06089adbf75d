using System;

namespace Discovery
{
    /// <summary>
    /// Retrieve list for various settings.
    /// </summary>
    public class GetSettingListCommand : Command<SerializableUInt32, SerializableByteCntZeroTermStringArray>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetSettingListCommand" /> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        /// <param name="setting">The setting.</param>
        public GetSettingListCommand(ITransport transport, SettingCountList setting)
            : base(
                  transport,
                  new SerializableUInt32((uint)setting),
                  new RequestResponseFactory<SerializableByteCntZeroTermStringArray>())
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // The request is the 32-bit setting selector; the reply is an array of strings whose
            // count is held in a byte, each string zero-terminated.
            get { return CommandType.SettingList; }
        }

        /// <summary>
        /// Gets the flags.
        /// </summary>
        /// <value>
        /// The flags.
        /// </value>
        public override byte Flags
        {
            // Zero flags make this a read of the list for the selected setting.
            get { return REQUIRED_FLAGS; }
        }

        /// <summary>
        /// Gets a value indicating whether to deserialize if response is not accepted or response type is nACK.
        /// </summary>
        public override bool DeserializeIfResponseNotAccepted
        {
            get
            {
                // A rejected reply is not parsed, so the string array stays empty rather than
                // partly filled.
                return false;
            }
        }
    }
}
