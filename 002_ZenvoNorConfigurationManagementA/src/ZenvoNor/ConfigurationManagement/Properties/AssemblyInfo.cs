using System.Runtime.CompilerServices;

// The tests reach the condition data access, which the assembly keeps internal.
[assembly: InternalsVisibleTo("ZenvoNor.ConfigurationManagement.Tests")]
