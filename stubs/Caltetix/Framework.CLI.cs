// Stand-in for the maker's library Caltetix.Framework.CLI, which no registry serves.
// ssc_perf (021, CommandShowPerfData.cs) names the namespace in a `using` line only and calls
// nothing from it, so the stand-in is the namespace alone.
namespace Caltetix.Framework.CLI
{
}
