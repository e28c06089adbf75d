/*
 * Sets the zoom level by sending the chosen ZoomLevels value, wrapped in an EnumByteTypePayload,
 * under the ZoomLevel command type.
 */
using System;

namespace Discovery
{
    public class SetZoomLevelCommand : Enums<System.Enum>.SetEnumCommand<ZoomLevels>
    {
        public SetZoomLevelCommand(ITransport transport, Discovery.ZoomLevels unit)
            : base(transport,
                   CommandType.ZoomLevel,
                   new Enums<Enum>.EnumByteTypePayload<ZoomLevels>(unit))
        {
        }
    }
}
