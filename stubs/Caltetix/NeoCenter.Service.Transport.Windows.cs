// Stand-in for the maker's library Caltetix.NeoCenter.Service.Transport.Windows, which no registry
// serves. The resource monitor service (017, EventMessenger.cs) names the namespace in a `using`
// line only and calls nothing from it, so the stand-in is the namespace alone.
namespace Caltetix.NeoCenter.Service.Transport.Windows
{
}
