[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ZenvoNor.WebConnector.Tests")]
