namespace Discovery
{
    /// <summary>
    /// Response codes issued by instrument while attempting to upgrade the instrument firmware.
    /// </summary>
    /// <seealso cref="CommandType.ProgVerify"/>
    public enum FlashingResponseCode : byte
    {
        /// <summary>
        /// Codes the instrument returns during an upgrade.
        /// </summary>
        Success = 0x00,
        Failure = 0x01,
        NoPrepare = 0x02,
        InternalError = 0x03,
        PrepareTwice = 0x04,
        AddressOutOfRange = 0x05,
        BadSize = 0x06,
        IncompatiblePkg = 0x07,
        IncompatibleCPU = 0x08,
        EraseFailed = 0x09,
        CannotProgram = 0x0A,
        CommFailed = 0x0B,
        ModeChangeFailed = 0x0C,

        /// <summary>
        /// 0xED is never sent by the instrument and lies far from the numbered codes, so it cannot
        /// collide with them.
        /// </summary>
        Invalid = 0xED, /**< Internal use only. */

        /// <summary>
        /// The package file's CRC does not match its contents. Found by the PC and never sent, so it
        /// too lies far from the numbered codes.
        /// </summary>
        InvalidPackage = 0xEE
    }
}
