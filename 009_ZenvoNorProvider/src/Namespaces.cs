// Namespaces that 009's files name in `using` lines only and take nothing from: the maker's log
// wrapper library (PvmLogWrapper; the debug log itself is ZenvoNor.DebugLog), its message
// exchange library (Caltetix.PVM.AppMsg.Exchange) and the server's container (ZenvoNor.Container).
namespace PvmLogWrapper { }
namespace Caltetix.PVM.AppMsg.Exchange { }
namespace ZenvoNor.Container { }
// The operation namespace of the model, named by the agent-wait interfaces and the VM CMDB
// helpers in `using` lines only (the model's Operation class stands beside it).
namespace ZenvoNor.Model.Operation { }
