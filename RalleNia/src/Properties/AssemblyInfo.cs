using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("RalleNia")]
[assembly: AssemblyProduct("RalleNia")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: ComVisible(false)]
[assembly: Guid("3f6b2a0e-8c1d-4e57-9a2b-6d0c1e4f7a93")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("RalleNia.Tests")]
