namespace Versioning
{
  /// <summary>
  /// Defines the version of the currently running assembly.
  /// </summary>
  public static class VersionInfo
  {
    /// <summary>
    /// Defines the version number of the currently running assembly.
    /// </summary>
    public const string Version = "1.1.1.4589";
  }
}
