using System;

namespace Discovery
{
    /// <summary>
    /// This command is used to reset the analyzer into different modes (Measure, Peak Hold, etc...) or setup mode.
    /// </summary>
    /// <remarks>
    /// This command does not have a reply.
    /// </remarks>
    public class SetResetAndChangeModeCommand : Enums<System.Enum>.SetEnumCommand<OperatingMode>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetResetAndChangeModeCommand"/> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        /// <param name="unit">The new mode to enter.</param>
        public SetResetAndChangeModeCommand(ITransport transport, OperatingMode unit)
            : base(transport,
                   CommandType.ResetAndChangeMode,
                   new Enums<Enum>.EnumByteTypePayload<OperatingMode>(unit))
        {
        }
    }
}
