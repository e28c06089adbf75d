namespace Discovery
{
    /// <summary>
    /// Kinds of delete operations on the instrument file system.
    /// </summary>
    /// <seealso cref="CommandType.DeleteFileFolder"/>
    public enum FileDeleteTypes : int
    {
        /// <summary>
        /// Stored as int rather than byte like the other code enums; the values are codes sent to
        /// the instrument.
        /// </summary>
        FOLDER_DELETE = 0,
        FILE_LIST_DELETE = 1,
        FILE_ALL_DELETE = 2
    }
}
