namespace Discovery
{
    /// <summary>
    /// Retrieves the name of the fuel at an index.
    /// </summary>
    public class GetFuelNameCommand : Command<SerializableByte, SerializableString>
    {
        public GetFuelNameCommand(ITransport transport, byte index)
            : base(transport, new SerializableByte(index), new RequestResponseFactory<SerializableString>())
        {
        }

        public override CommandType CommandType { get { return CommandType.FuelName; } }

        public override byte Flags { get { return REQUIRED_FLAGS; } }
    }
}
