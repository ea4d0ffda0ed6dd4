// Stand-in for the plug-in base library PlugInBase, which no registry serves. The core's SNMP trap
// formatter (019, TrapResourceEventPropertyFormatter.cs) names the namespace in a `using` line only
// and calls nothing from it, so the stand-in is the namespace alone.
namespace PlugInBase
{
}
