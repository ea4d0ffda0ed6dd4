// Namespaces that the service's files import and that hold none of the types they use: declared
// empty so that the imports resolve.
namespace MireZa.Common
{
}
namespace MireZa.Svif
{
}
namespace MireZa.UserManagement
{
}
namespace MireZa.RM.Client
{
}
namespace MireZa.Performance.Utility
{
}
namespace MireZaAgent.Performance
{
}
