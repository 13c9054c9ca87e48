using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("SimplePacking.Tests")]
