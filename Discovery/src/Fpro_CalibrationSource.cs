namespace Discovery
{
    /// <summary>
    /// FPRO calibration source returned from the instrument.
    /// </summary>
    public enum Fpro_CalibrationSource : byte
    {
        /// <summary>
        /// The numbering differs from PCA3_CalibrationSource, so the two enums are not
        /// interchangeable.
        /// </summary>
        CS_Default = 0,
        CS_Manual = 1,
        CS_BSmart = 2
    }
}
