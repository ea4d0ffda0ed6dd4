// The WMI layer's caches are internal to the provider; its tests reach them.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ZenvoNor.Provider.VM.HyperV.Tests")]
