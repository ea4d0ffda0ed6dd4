using System.Runtime.CompilerServices;

// The dispatcher and the commands are internal; their tests call them directly.
[assembly: InternalsVisibleTo("ssc.Tests")]
