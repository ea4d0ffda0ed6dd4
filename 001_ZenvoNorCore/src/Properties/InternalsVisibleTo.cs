// The core's modules are internal classes that the management server finds and drives; its tests
// drive them the same way.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ZenvoNor.Core.Tests")]
