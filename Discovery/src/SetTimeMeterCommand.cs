namespace Discovery
{
    /// <summary>
    /// Set the total time for a given time meter.
    /// </summary>
    public class SetTimeMeterCommand : SetCommand<TimeMeterPayload>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetTimeMeterCommand"/> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        /// <param name="tmIndex">Time meter indexer.</param>
        /// <param name="cntTenthsOfHour">Number of tenths of hour time meter should be.</param>
        public SetTimeMeterCommand(ITransport transport, TimeMeterTypes tmIndex, uint cntTenthsOfHour)
            : base(
                transport,
                new TimeMeterPayload
                {
                    TimeMeterType = (SerializableTimeMeterType)tmIndex,
                    TimeInTenthsOfHour = (SerializableUInt32)cntTenthsOfHour
                })
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // Writes the count in tenths of an hour; for example 125 sets 12.5 hours.
            get { return CommandType.TimeMeter; }
        }
    }
}
