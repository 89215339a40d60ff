using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Snomtastic Tray")]
[assembly: AssemblyDescription("Desk phone password and calls")]
[assembly: AssemblyCompany("SOLNETRO")]
[assembly: AssemblyProduct("Snomtastic")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
