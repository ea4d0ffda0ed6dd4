// Namespaces of the suite that 022's files name in `using` lines only and take nothing from: the
// old encryption and library namespaces (the stored accounts decode through ZenvoNor.Encoding), the
// configuration DB's process namespace, the module activator, and the core (ZenvoNor.Core), which the
// providers' files name without taking anything from it.
namespace ZenvoNor.Encrypt { }
namespace ZenvoNor.Library { }
namespace ZenvoNor.ConfigurationManagement.Process { }
namespace ZenvoNor.ModuleActivator { }
namespace ZenvoNor.Core { }
