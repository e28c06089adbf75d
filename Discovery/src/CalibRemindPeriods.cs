namespace Discovery
{
    /// <summary>
    /// Represents the time periods (in months) before instrument shows a reminder to calibrate.
    /// </summary>
    /// <seealso cref="CommandType.CalibRemindPeriod"/>
    public enum CalibRemindPeriods : byte
    {
        /// <summary>
        /// Zero turns the reminder off; the other values are codes sent to the instrument, not
        /// month counts.
        /// </summary>
        Never = 0x00, /**< No reminder is shown. */
        SixMonths = 0x01, /**< Period before receiving reminder is 6 months.  */
        EightMonths = 0x02, /**< Period before receiving reminder is 8 months.  */
        TenMonths = 0x03, /**< Period before receiving reminder is 10 months.  */
        TwelveMonths = 0x04, /**< Period before receiving reminder is 12 months.  */
        FifteenMonths = 0x05, /**< Period before receiving reminder is 15 months.  */
    }
}
