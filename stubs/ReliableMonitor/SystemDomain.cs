// Stand-in for the library ReliableMonitor.SystemDomain, which no registry serves. The resource
// monitor service (017, TIPerformanceInformationDeleting.cs) names these namespaces in `using`
// lines only and calls nothing from them, so the stand-in is the namespaces alone.
namespace ReliableMonitor.SystemDomain.DataAccesses.Objects
{
}
namespace ReliableMonitor.SystemDomain.Operates
{
}
namespace ReliableMonitor.SystemDomain.Results
{
}
namespace ReliableMonitor.SystemDomain.Helpers
{
}
namespace ReliableMonitor.SystemDomain.Hypervisors.VmWare.VmWareExceptions
{
}
