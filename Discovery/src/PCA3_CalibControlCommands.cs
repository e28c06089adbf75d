namespace Discovery
{
    #region Frame Definitions
    /// <summary>
    /// Frame details for the <seealso cref="CommandType.PCA3CalibControl"/> command.
    /// </summary>
    /// <remarks>
    /// Only applicable for the Get response message.
    /// </remarks>
    public enum PCA3_CalibControlCommands : byte
    {
        /// <summary>
        /// Values 0 to 11 are step codes reported in the PCA3 calibration Get response.
        /// </summary>
        CCD_DEFAULT_GAIN_PCA3 = 0,
        CCD_ZERO_ONLY_PCA3 = 1,
        CCD_SPAN_ONLY_PCA3 = 2,
        CCD_ZS_FIRST_POINT_PCA3 = 3,
        CCD_ZS_SECOND_POINT_PCA3 = 4,
        CCD_COLO_FIRST_POINT_PCA3 = 5,
        CCD_COLO_SECOND_POINT_PCA3 = 6,
        CCD_COLO_SECOND_SKIP_PCA3 = 7,
        CCD_WU_START_PCA3 = 8,
        CCD_WU_COMPLETE_PCA3 = 9,
        CCD_ZERO_PRESSURE_PCA3 = 10,
        CCD_SET_NO_TEMP_GAIN = 11
    }

    #endregion
}
