namespace Discovery
{
    /// <summary>
    /// Flow unit enum
    /// </summary>
    public enum FlowUnits : byte
    {
        /// <summary>
        /// Byte codes sent to the instrument.
        /// </summary>
        CubicCmPerMinute = 0,
        LitersPerMinute = 1
    }  
}
