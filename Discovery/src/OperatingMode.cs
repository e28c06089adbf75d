namespace Discovery
{
    /// <summary>
    /// An enumeration of operating modes an instrument can be in.
    /// </summary>
    /// <remarks>
    ///  Top 2 bits are used for internal purposes.  
    ///  DO NOT CHANGE unless both sides are prepared for change!!!!
    /// </remarks>
    public enum OperatingMode : byte
    {
        /// <summary>
        /// Only the low bits carry the mode, since the top 2 bits are reserved.
        /// </summary>
        Normal = 0x00, /**< Normal operation. */
        Boot = 0x01, /**< In boot/upgrade mode. */
        PowerDown = 0x02, /**< Transitioning to power down. */
        PowerUp = 0x03, /**< Transitioning to power up. */
        Disconnected = 0xFF, /**< Disconnected. */
        Switch = 0x04, /**< Switching from boot to the new application. */
        Final = 0x05 /**< Final step of an upgrade, after a power cycle. */
    }
}
