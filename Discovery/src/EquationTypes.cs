namespace Discovery
{
    /// <summary>
    /// Represents theoretical 02 equations that can be read and set.
    /// </summary>
    /// <seealso cref="CommandType.EquationType"/>
    public enum EquationTypes : byte
    {
        /// <summary>
        /// Byte codes that select the equation on the instrument.
        /// </summary>
        Jalnolix = 0x00, /**< For setting the equation for Jalnolix sensors. */
        Siegert = 0x01 /**< For setting the equation for Siegert sensors. */
    }
}
