// Stand-in for the maker's log wrapper library PvmLogWrapper, which no registry serves. The provider
// base (009) names the namespace in `using` lines only; the debug log it writes through is the
// suite's own ZenvoNor.DebugLog. The NetApp provider (022) names the library's log types, which it
// casts to the debug log's levels (SystemProvisioning.DLevel, of the same values).
namespace PvmLogWrapper
{
    public enum PvmLogType
    {
        INFO = 2,
        TRACE = 3,
        DETAIL = 4,
    }
}
