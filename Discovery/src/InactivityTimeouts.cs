namespace Discovery
{
    /// <summary>
    /// Inactivity timeout enum
    /// </summary>
    public enum InactivityTimeouts : byte
    {
        /// <summary>
        /// Byte codes for the timeout, not a number of minutes.
        /// </summary>
        None = 0x00,
        HalfHour = 0x01,
        Hour = 0x02
    }
}
