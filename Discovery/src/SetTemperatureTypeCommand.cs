using System;

namespace Discovery
{
    /// <summary>
    /// Set temperature probe type.
    /// </summary>
    public class SetTemperatureTypeCommand : Enums<System.Enum>.SetEnumCommand<TemperatureTypes>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetTemperatureTypeCommand"/> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        /// <param name="enumValue">The temperature probe type.</param>
        public SetTemperatureTypeCommand(ITransport transport, Discovery.TemperatureTypes enumValue)
            : base(transport,
                   CommandType.TemperatureType,
                   new Enums<Enum>.EnumByteTypePayload<TemperatureTypes>(enumValue))
        {
        }
    }
}
