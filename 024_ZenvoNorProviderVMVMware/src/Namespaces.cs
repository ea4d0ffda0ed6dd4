// Namespaces of the suite that 024's files name in `using` lines only and take nothing from: the
// plug-in, annotation and interface namespaces and the core (ZenvoNor.Core).
namespace ZenvoNor.Plugin { }
namespace ZenvoNor.Annotation { }
namespace ZenvoNor.Interface { }
namespace ZenvoNor.Core { }
namespace ZenvoNor.Provider.Ovf { }
namespace ResourceControl { }
namespace ZenvoNor.Bean { }
