using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("ZenvoNor.Gui.VncConsole.Tests")]
