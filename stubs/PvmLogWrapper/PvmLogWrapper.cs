// Stand-in for the maker's log wrapper library PvmLogWrapper, which no registry serves. The provider
// base (009) names the namespace in `using` lines only; the debug log it writes through is the
// suite's own ZenvoNor.DebugLog, so the stand-in is the namespace alone.
namespace PvmLogWrapper
{
}
