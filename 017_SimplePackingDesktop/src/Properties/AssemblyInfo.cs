using System.Runtime.CompilerServices;

// The operator tests drive the marking pages through the program's own internal settings.
[assembly: InternalsVisibleTo("SimplePacking.Tests")]
