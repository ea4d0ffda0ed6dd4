// Namespaces of the suite that 009's files name in `using` lines only and take nothing from: the
// server's container (ZenvoNor.Container) and the model's operation namespace (ZenvoNor.Model.Operation,
// named by the agent-wait interfaces and the VM CMDB helpers; the model's Operation class stands beside it).
namespace ZenvoNor.Container { }
namespace ZenvoNor.Model.Operation { }
