namespace Discovery
{
    /// <summary>
    /// Flash program image data container class.
    /// </summary>
    public sealed class FlashProgramData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlashProgramData"/> class.
        /// </summary>
        public FlashProgramData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlashProgramData"/> class.
        /// </summary>
        public FlashProgramData(uint lenData)
        {
            // Zero filled; with the parameterless constructor FlashPgmData stays null.
            FlashPgmData = new byte[lenData];
        }

        /// <summary>
        /// Gets or sets the flash program data.
        /// </summary>
        public byte[] FlashPgmData { get; set; }
    }
}
