// Stand-in for the maker's library Caltetix.ExpressWeb.Communication, which no registry serves.
// The resource monitor service (017, PvmGatheringInstance.cs) names the namespace in a `using`
// line only and calls nothing from it, so the stand-in is the namespace alone.
namespace Caltetix.ExpressWeb.Communication
{
}
