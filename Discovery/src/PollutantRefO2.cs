namespace Discovery
{
    /// <summary>
    /// Pollutant types that can be used to calculate pollutant levels based on a given O2 level.
    /// </summary>
    /// <seealso cref="CommandType.O2Reference"/>
    public enum PollutantRefO2 : byte
    {
        /// <summary>
        /// Byte codes that select the pollutant corrected to the O2 reference.
        /// </summary>
        CO = 0x00, /**< For calculating CO (ppm) at the specified O2 level. */
        NOx = 0x01, /**< For calculating NOx (ppm) at the specified O2 level. */
        SO2 = 0x02, /**< For calculating SO2 (ppm) at the specified O2 level. */
    }
}
