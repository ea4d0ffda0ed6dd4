[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ZenvoNor.ReportDocument.Tests")]
