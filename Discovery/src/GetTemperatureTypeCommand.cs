using System;

namespace Discovery
{
    /// <summary>
    /// Retrieve temperature probe type.
    /// </summary>
    public class GetTemperatureTypeCommand : Enums<System.Enum>.GetEnumCommand<TemperatureTypes>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetTemperatureTypeCommand" /> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        public GetTemperatureTypeCommand(ITransport transport) : base(transport, CommandType.TemperatureType)
        {
        }
    }
}
