// Stand-in for the maker's library Caltetix.RemoteMonitor.CommDataBase, which no registry serves.
// The data tool (015) names the namespace in `using` lines only and calls nothing from it, so the
// stand-in is the namespace alone.
namespace Caltetix.RemoteMonitor.CommDataBase
{
}
