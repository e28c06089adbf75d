namespace Discovery
{
    /// <summary>
    /// Data chunk container class.
    /// </summary>
    public sealed class DataChunk
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DataChunk()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public DataChunk(uint lenData)
        {
            // The array is zero filled; the parameterless constructor leaves it null.
            DataChunkArray = new byte[lenData];
        }

        // **************************
        // ******** PROPERTIES
        // **************************

        #region Properties

        /// <summary>
        /// Chunk data.
        /// </summary>
        public byte[] DataChunkArray { get; set; }

        #endregion Properties

    }
}
