using System;

namespace Discovery
{
    /// <summary>
    /// Retrieve the zoom level.
    /// </summary>
    public class GetZoomLevelCommand : Enums<System.Enum>.GetEnumCommand<ZoomLevels>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetZoomLevelCommand" /> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        public GetZoomLevelCommand(ITransport transport) : base(transport, CommandType.ZoomLevel)
        {
        }
    }
}
