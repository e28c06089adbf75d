using System.Reflection;

[assembly: AssemblyTitle("BrivaZa")]
[assembly: AssemblyVersion(Versioning.VersionInfo.Version)]
[assembly: AssemblyFileVersion(Versioning.VersionInfo.Version)]
