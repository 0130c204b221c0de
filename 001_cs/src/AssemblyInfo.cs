using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("TelbeLio.Tests")]
