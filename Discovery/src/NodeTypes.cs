namespace Discovery
{
    /// <summary>
    /// Kinds of nodes in the instrument file system.
    /// </summary>
    public enum NodeTypes : int
    {
        /// <summary>
        /// Int codes used by the file system commands.
        /// </summary>
        FS_FOLDER = 0,
        FS_FILE = 1,
        FS_FILE_COMBUSTION = 2,
        FS_FILE_PRESSURE = 3,
        FS_FILE_TEMPERATURE = 4
    }
}
