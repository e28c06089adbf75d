namespace Discovery
{
    /// <summary>
    /// Values encoded in the flags byte of a request or response.
    /// </summary>
    public enum Flag : byte
    {
        /// <summary>
        /// Values 0 to 3 are result codes, while 16 and 32 are single bits that can be combined
        /// with a result in the same flags byte.
        /// </summary>
        Accepted = 0,
        NotSupported = 1,
        Parameter = 2,
        InternalFailure = 3,
        IsResponse = 16,
        IsSetterCommand = 32
    }
}
