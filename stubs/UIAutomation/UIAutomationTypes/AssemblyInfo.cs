// Stand-in for the assembly identity of the UIAutomationTypes assembly, which Mono does not ship.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]
