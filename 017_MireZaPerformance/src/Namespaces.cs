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
namespace MireZa.ApplicationLog.Log
{
}
namespace MireZa.Backup
{
}
namespace MireZa.Client
{
}
namespace MireZa.Computation
{
}
namespace MireZa.Data.BuiltinPerformanceData
{
}
namespace MireZa.Data.Client
{
}
namespace MireZa.DataStore
{
}
namespace MireZa.JobManagement
{
}
namespace MireZa.LOD
{
}
namespace MireZa.Library
{
}
namespace MireZa.LogUtil
{
}
namespace MireZa.Loggers
{
}
namespace MireZa.Logging
{
}
namespace MireZa.Management
{
}
namespace MireZa.Peculiar
{
}
namespace MireZa.Performance.Collect
{
}
namespace MireZa.Performance.DataProvider
{
}
namespace MireZa.Performance.NormalNotice
{
}
namespace MireZa.Performance.Xml
{
}
namespace MireZa.PerformanceManagement
{
}
namespace MireZa.ProcessManagement
{
}
namespace MireZa.ReflectSetting
{
}
namespace MireZa.Reflection
{
}
namespace MireZa._resource
{
}
namespace Svfis
{
}
namespace rm_svif
{
}
