// Stand-in for the maker's library Caltetix.PVM.AppMsg.Exchange, which no registry serves. The
// provider base (009, Logger.cs and ProviderCommon.cs) names the namespace in `using` lines only and
// calls nothing from it, so the stand-in is the namespace alone.
namespace Caltetix.PVM.AppMsg.Exchange
{
}
