// The plug-in base library's namespace, which the trap formatter names in a `using` line only and
// takes nothing from.
namespace PlugInBase { }
