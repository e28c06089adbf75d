namespace Discovery
{
    /// <summary>
    /// Calibration status information returned from the instrument.
    /// </summary>
    /// <seealso cref="CommandType.CalibControl"/>
    public enum CalibrationStatus : byte
    {
        MCS_GOOD = 0,
        MCS_UNCAL = 1,
        MCS_LOW = 2,
        MCS_BAD = 3,
        MCS_ZEROERR = 4,
        MCS_TBD = 5,
        MCS_UNKNOWN = 6
    }
}
