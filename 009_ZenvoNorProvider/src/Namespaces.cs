// Namespaces of the suite that 009's files name in `using` lines only and take nothing from: the
// server's container (ZenvoNor.Container) and the model's operation namespace (ZenvoNor.Model.Operation,
// named by the agent-wait interfaces and the VM CMDB helpers; the model's Operation class stands beside it).
namespace ZenvoNor.Container { }
namespace ZenvoNor.Model.Operation { }
// The VM CMDB helpers also name the log namespace ZenvoNor.Common.Log, the package namespace
// ZenvoNor.Package, the model's status namespace ZenvoNor.Model.Status and the configuration DB's
// access control ZenvoNor.ConfigurationManagement.AccessControl; they take nothing from them.
namespace ZenvoNor.Common.Log { }
namespace ZenvoNor.Package { }
namespace ZenvoNor.Model.Status { }
namespace ZenvoNor.ConfigurationManagement.AccessControl { }
