using System.Reflection;
using System.Runtime.CompilerServices;

// ApplicationConstants reads the version of this assembly: GalbeRaVersion (Major.Minor) is written into and compared with project files,
// and names the preferences and usage statistics files.
[assembly: AssemblyTitle("SD.GalbeRa.ApplicationCore")]
[assembly: AssemblyVersion("5.0.0.0")]
[assembly: AssemblyFileVersion("5.0.0.0")]
// The designer calls the internal members of the core (the per-context singleton switches, the license state).
[assembly: InternalsVisibleTo("GalbeRa")]
