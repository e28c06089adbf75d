namespace Discovery
{
    /// <summary>
    /// Set temperature measurement units.
    /// </summary>
    public class SetTemperatureUnitsCommand : Enums<System.Enum>.SetEnumCommand<TemperatureUnits>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetTemperatureUnitsCommand"/> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        /// <param name="unit">The unit.</param>
        public SetTemperatureUnitsCommand(ITransport transport, Discovery.TemperatureUnits unit)
            : base(transport,
                   CommandType.TemperatureUnits,
                   new Enums<System.Enum>.EnumByteTypePayload<TemperatureUnits>(unit))
        {
        }
    }
}
