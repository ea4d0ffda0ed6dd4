// Namespaces that 006's files name in `using` lines only and take nothing from: the core
// (ZenvoNor.Core) and the provider's settings (the timeouts are read from the registry through
// HyperVOperation.GetTimeout).
namespace ZenvoNor.Core { }
namespace ZenvoNor.Provider.VM.HyperV.Settings { }
