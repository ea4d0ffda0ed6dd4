// Namespaces that ssc_perf's files import and that hold none of the types they use: declared
// empty so that the imports resolve.
namespace MireZa.Common
{
}
namespace MireZa.Utilities
{
}
