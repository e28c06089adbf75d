namespace Discovery
{
    /// <summary>
    /// Defines an interface for creating a new IRoundtrip object.
    /// </summary>
    public interface IRoundtripFactory
    {
        /// <summary>
        /// Creates a new IRoundtrip object.
        /// </summary>
        /// <returns>The newly created IRoundtrip object.</returns>
        IRoundtrip CreateRoundtrip(IRoundtripInfo roundtripInfo);
    }
}
