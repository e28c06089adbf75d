namespace Discovery
{
    /// <summary>
    /// Get the total time in tenths of an hour for a given timer meter.
    /// </summary>
    public class GetTimeMeterCommand : SettingCommand<TimeMeterPayload>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetTimeMeterCommand"/> class.
        /// </summary>
        /// <param name="transport">The transport.</param>
        /// <param name="tmIndex">Index (0...n).</param>
        public GetTimeMeterCommand(ITransport transport, TimeMeterTypes tmIndex)
            : base(
                transport,
                new TimeMeterPayload
                {
                    TimeMeterType = (SerializableTimeMeterType)tmIndex,
                    TimeInTenthsOfHour = (SerializableUInt32)0
                })
        {
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public override CommandType CommandType
        {
            // The meter type picks the timer; the time placeholder of 0 is replaced by the reply.
            get { return CommandType.TimeMeter; }
        }

        /// <summary>
        /// Gets the flags.
        /// </summary>
        /// <value>
        /// The flags.
        /// </value>
        public override byte Flags
        {
            // Zero flags read the meter; the value is in tenths of an hour, so 15 means 1.5 hours.
            get { return REQUIRED_FLAGS; }
        }
    }
}
