// The provider base's logger is internal to the providers' assembly; its tests reach it.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ZenvoNor.Provider.Tests")]
