namespace Discovery
{
    /// <summary>
    /// Retrieves the instrument's model class, operating mode, buffer sizes, version and supported
    /// commands.
    /// </summary>
    public class InstrumentTypeStatusCommand : GetCommand<InstrumentInformationPayload>
    {
        public InstrumentTypeStatusCommand(ITransport transport)
            : base(transport)
        {
        }

        public override CommandType CommandType { get { return CommandType.InstrumentTypeStatus; } }
    }
}
