namespace Discovery
{
    /// <summary>
    /// Properties of a node in the instrument file system.
    /// </summary>
    /// <seealso cref="CommandType.FSNodeProperties"/>
    public enum FilePropertyTypes : int
    {
        /// <summary>
        /// Int codes that select which node property is read or written.
        /// </summary>
        FOLDER_NAME = 0,
        FOLDER_ADDRESS = 1,
        FOLDER_NOTES = 2,
        FILE_NAME = 3
    }
}
