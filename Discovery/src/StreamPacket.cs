namespace Discovery
{
    /// <summary>
    /// Holds stream data.
    /// </summary>
    public sealed class StreamPacket
    {
        /// <summary>
        /// Gets or sets the analyzer timestamp in ms.
        /// </summary>
        public uint Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the samples.
        /// </summary>
        /// <remarks>
        /// GUI will honor that configured gas units match expected configured gas units,
        /// otherwise the samples will be zero.
        /// </remarks>
        public float[] Samples { get; set; }
    }
}
