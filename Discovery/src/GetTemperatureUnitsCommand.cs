using System;

namespace Discovery
{
    /// <summary>
    /// Retrieve temperature measurement units.
    /// </summary>
    public class GetTemperatureUnitsCommand : Enums<System.Enum>.GetEnumCommand<TemperatureUnits>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetTemperatureUnitsCommand" /> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        public GetTemperatureUnitsCommand(ITransport transport) : base(transport, CommandType.TemperatureUnits)
        {
        }
    }
}
