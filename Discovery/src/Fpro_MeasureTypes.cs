namespace Discovery
{
    /// <summary>
    /// FPRO measure type returned from the instrument.
    /// </summary>
    public enum  Fpro_MeasureTypes : byte
    {
        /// <summary>
        /// Implicit values start at 0 and follow declaration order, so reordering changes the wire
        /// codes.
        /// </summary>
        M_COnA,
        M_CO,
        M_O2,
        M_PRESSURE,
        M_T_COMP,
        M_T_STACK,
        M_T_AIR,
        M_VBATT
    }
}
